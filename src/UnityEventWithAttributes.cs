/*
 * Coroutine host for delayed AttrsUnityEvent calls. It registers itself as the shared instance
 * while enabled, waits the delay, then invokes the event with its attributes unless the required
 * object has become inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class UnityEventWithAttributes : MonoBehaviour
{
    public static UnityEventWithAttributes instance;

    private void OnEnable()
    {
        instance = this;
    }
    void OnDisable()
    {
        instance = null;
    }
    public IEnumerator invokeUnityEventWithDelay(AttrsUnityEvent _ev, Attributes _attrs, float _delay, GameObject _reqAlive = null)
    {
        yield return new WaitForSeconds(_delay);
        if (_reqAlive != null)
            if (!_reqAlive.activeInHierarchy)
                yield break;
        _ev.Invoke(_attrs);
    }
}

/*
 * Runs EventDelegate calls after a delay through a shared UIEventsMono coroutine host, created on
 * first use and registered by its OnEnable. UIEvents holds a list of such calls with display
 * names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

[System.Serializable]
public class UIEventGOBased
{
    public UIEventDelegate.EventDelegate ev;
    public float delay;
    public GameObject reqActiveGO;

    public void Invoke()
    {
        if (UIEventsMono.instance == null)
        {
            var uieventMonoGO = new GameObject("UIEventsMonoInstance", typeof(UIEventsMono));
            var uieventMono = uieventMonoGO.GetComponent<UIEventsMono>();
            uieventMono.StartCoroutine(uieventMono.invokeUIEventWithDelay(ev, delay, reqActiveGO));
        }
        else
        {
            UIEventsMono.instance.StartCoroutine(UIEventsMono.instance.invokeUIEventWithDelay(ev, delay, reqActiveGO));
        }
    }
}
public class UIEventsMono : MonoBehaviour
{
    public static UIEventsMono instance;

	private void OnEnable()
	{
        instance = this;
	}
    void OnDisable()
    {
        instance = null;
    }
    public IEnumerator invokeUIEventWithDelay(UIEventDelegate.EventDelegate _ev, float _delay, GameObject _reqAlive = null)
    {
        // Even a zero delay yields once, so Execute never runs inside the Invoke call itself.
        yield return new WaitForSeconds(_delay);
        // The required object is checked when the delay ends, not when the call is scheduled, so
        // deactivating it in the meantime cancels the call; null means no check.
        if (_reqAlive != null)
            if (!_reqAlive.activeInHierarchy)
                yield break;
        _ev.Execute();
    }
}

/// <summary>
/// A list of UI events; UpdateNames labels each one "target.method" so the list reads well.
/// </summary>
[System.Serializable]
public class UIEvents
{
    public List<UIEventGOBased> events = new List<UIEventGOBased>();
    public List<string> names = new List<string>();

    public void UpdateNames()
    {
        // names is rebuilt to match events index for index, so name i always labels event i.
        names.Clear();
        for (int i = 0; i < events.Count; i++)
        {
            names.Add(events[i].ev.target.name + "." + events[i].ev.methodName);
        }
    }
}

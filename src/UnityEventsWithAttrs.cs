/*
 * Invokes a list of attribute-carrying UnityEvents, each with its own Attributes argument and
 * delay. Undelayed entries are called at once. Delayed ones go to the shared
 * UnityEventWithAttributes host, which is created if none is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class AttrsUnityEvent : UnityEvent<Attributes>
{

}

[System.Serializable]
public class UnityEventsWithAttrs
{
    [System.Serializable]
    public class UnityEventWithAttrs
    {
        public AttrsUnityEvent ev;
        public Attributes attrs;
        public float delay;
        public bool invokeOnlyIfActive = true;
    }

    public UnityEventWithAttrs[] unityEventsWithAttrs;

    public void Invoke(GameObject reqActiveGameObject)
    {
        for (int i = 0; i < unityEventsWithAttrs.Length; i++)
        {
            // Entries without an event are skipped.
            if (unityEventsWithAttrs[i].ev != null)
            {
                // Only a delay of exactly 0 runs synchronously, and this path skips the active
                // check on reqActiveGameObject. Any other delay, even 0.01, goes through the
                // coroutine and its check.
                if (unityEventsWithAttrs[i].delay == 0)
                {
                    unityEventsWithAttrs[i].ev.Invoke(unityEventsWithAttrs[i].attrs);
                }
                else
                {
                    if (UnityEventWithAttributes.instance == null)
                    {
                        // The new component's OnEnable registers it as the instance, so later
                        // delayed entries, even in this same loop, reuse it.
                        var unityEventGO = new GameObject("UnityEventWithAttributesInstance", typeof(UnityEventWithAttributes));
                        var unityEventComp = unityEventGO.GetComponent<UnityEventWithAttributes>();
                        unityEventComp.StartCoroutine(unityEventComp.invokeUnityEventWithDelay(unityEventsWithAttrs[i].ev, unityEventsWithAttrs[i].attrs, unityEventsWithAttrs[i].delay, reqActiveGameObject));
                    }
                    else
                    {
                        UnityEventWithAttributes.instance.StartCoroutine(UnityEventWithAttributes.instance.invokeUnityEventWithDelay(unityEventsWithAttrs[i].ev, unityEventsWithAttrs[i].attrs, unityEventsWithAttrs[i].delay, reqActiveGameObject));
                    }
                }
            }
        }
    }
}

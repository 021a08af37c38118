/*
 * Ties the valley Cleopatra to the event: start passes trigger set 1 and makes her appear, and
 * reset hides her and passes a one-element array holding 0.
 */
using UnityEngine;

public class event_cleoChela : MonoBehaviour
{
    public GameEvent baseEvent;

    public cleopatra m_cleo;

    public void setupStart()
    {

    }

    public void start()
    {
        baseEvent.activeTriggers(new int[] { 1 });
        m_cleo.appearInValley();
    }

    public void setupFinish()
    {

    }

    public void finish()
    {
        baseEvent.activeTriggers();
    }

    public void reset()
    {
        m_cleo.disappearInValley();
        baseEvent.activeTriggers(new int[1]);
    }

}

/*
 * Runs the hide-from-Anubis event. setupStart shows the anibus and passes trigger set 1, and start
 * makes it wander. finish closes the door, hides the anibus, unlocks the diamond and logs
 * completion. On load, a saved picked dia_anu diamond lowers the ground gate straight away.
 */
using UnityEngine;
using System.Collections;

public class event_hideFromAnibus : MonoBehaviour
{
    public GameEvent baseEvent;

    public anibus theAnibus;
    public diamondC2 diamond;
    public VerticalDoor door;

    public Transform gGate;
    public Transform gateTrigger;

    IEnumerator Start()
    {
        // Resumes on the next frame, after the Start calls of the first frame.
        yield return 0;

        for (int i = 0; i < DataManager.persistentData.diamondsInfo.Count; i++)
        {
            if (DataManager.persistentData.diamondsInfo[i].key.Equals("dia_anu") && DataManager.persistentData.diamondsInfo[i].picked)
            {
                breakTheGround();
            }
        }
    }

    public void setupStart()
    {
        theAnibus.elements.gameObject.SetActive(true);

        baseEvent.activeTriggers(new int[] { 1 });
    }

    public void start()
    {
        Root.ins.notifier.stick(Localizer.getString("HeadsUpAnubisC2"));
        theAnibus.wander();
    }

    public void setupFinish()
    {

    }

    public void finish()
    {
        door.close();
        theAnibus.elements.gameObject.SetActive(false);

        diamond.unlock();
        baseEvent.activeTriggers();
        AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter2, AnalyticsBridge.ev_Chapter2Anubis, string.Empty, 1, AnalyticsBridge.Progression.Completed);
    }

    public void reset()
    {
        gateTrigger.gameObject.SetActive(false);

        baseEvent.activeTriggers(new int[1]);

        theAnibus.reset();
    }

    public void breakTheGround()
    {
        gateTrigger.gameObject.SetActive(false);
        StartCoroutine("btg_c");
    }

    IEnumerator btg_c()
    {
        float l = 90;

        // 90 steps of 0.05 lower the gate 4.5 units over about 1.8 s. The moves are relative, so a
        // second call sinks it another 4.5.
        for (int i = 0; i < l; i++)
        {
            gGate.position -= new Vector3(0, 0.05f, 0);

            yield return new WaitForSeconds(0.02f);
        }
    }
}

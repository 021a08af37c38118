/*
 * Runs the closing event. start hides the diamonds and the anibus object, opens the two gates and
 * posts a heads-up. Setting the diamond turns on reflector 5, and the reflector chain reports back
 * to advance the event. finish starts wrapUp, which after a pause hands over to FinishPatch to
 * unlock chapter 3.
 */
using UnityEngine;
using System.Collections;

public class event_final : MonoBehaviour
{
    public GameEvent baseEvent;

    public GameObject shortcutDoor;
    public GameObject anibus;
    public GameObject diamonds;

    /// <summary>
    /// ir is the closed pose; each gate lerps from it to its own fixed rotation.
    /// </summary>
    Quaternion ir = new Quaternion(0, 0, 0, 1f);
    Quaternion fr1 = new Quaternion(0, 0.4f, 0, 0.9f);
    Quaternion fr2 = new Quaternion(0, -0.4f, 0, 0.9f);

    public reflectorKC[] reflectors;

    public Light explosion;

    public AudioSource gateAudComp;

    public FinishPatch fPatch;
    public Transform gate1Pivot;
    public Transform gate2Pivot;


    public void setupStart()
    {

    }

    public void start()
    {
        diamonds.SetActive(false);

        StartCoroutine("openGate");
        anibus.SetActive(false);

        baseEvent.activeTriggers();
        Root.ins.notifier.stick(Localizer.getString("OsirisHeadsUp"));
        baseEvent.activeTriggers(new int[] { 1 });
    }

    public void diamondset()
    {
        diamonds.SetActive(true);
        reflectors[5].isOn = true;

        // Casting from 5 needs 4 to be lit, and castRay still checks every reflector from 5 down
        // to 0.
        if (reflectors[4].isOn)
        {
            reflectors[5].castRay();
        }
    }

    public void setupFinish()
    {
        shortcutDoor.SetActive(false);
    }

    public void finish()
    {
        StartCoroutine("wrapUp");

        shortcutDoor.SetActive(false);

        AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter2, AnalyticsBridge.ev_Chapter2Osiris, string.Empty, 1, AnalyticsBridge.Progression.Completed);
    }

    public void reset()
    {
        baseEvent.activeTriggers(new int[1]);
    }

    /// <summary>
    /// Started by name both here and from FinishPatch. 100 steps of 0.02 s take about 2 s.
    /// </summary>
    IEnumerator openGate()
    {
        float l = 100;

        gateAudComp.Play();

        for (int i = 0; i < l; i++)
        {
            gate1Pivot.rotation = Quaternion.Lerp(ir, fr1, i / l);

            gate2Pivot.rotation = Quaternion.Lerp(ir, fr2, i / l);

            yield return new WaitForSeconds(0.02f);
        }
    }

    IEnumerator wrapUp()
    {
        anibus.SetActive(true);
        yield return new WaitForSeconds(2.5f);

        // Hides the first child of the anibus object 2.5 s after showing it.
        anibus.transform.GetChild(0).gameObject.SetActive(false);

        Root.ins.notifier.notify("Congrats! You've finished the game.", 2f);
        fPatch.Patch();
    }
}

/*
 * Runs the anaconda chamber. start shows the snake and its invoker, and dropBox lets each of two
 * boxes fall once. The later drop fails the chamber if the anaconda is still alive when it lands.
 * finish unlocks the diamond and logs completion, while reset restores the snake, both boxes and
 * their death triggers so the chamber can be replayed.
 */
using UnityEngine;
using System.Collections;

public class event_anaconda : MonoBehaviour
{
    public GameEvent baseEvent;

    public anaconda theAnaconda;

    public diamondC2 diamond;

    public GameObject snakeInvoker;

    public Transform[] Boxes;
    public GameObject[] BoxDeathTriggers;

    public float heightUp;
    public float heightDropped;

    public bool[] droppedBox;
    public tk2dSpriteAnimator[] anims;
    public AudioSource[] splashes;

    /// <summary>
    /// Step count for a drop; being a float, it makes i / l a fractional blend.
    /// </summary>
    float l = 30;

    public void setupStart()
    {

    }

    public void start()
    {
        snakeInvoker.SetActive(true);
        theAnaconda.appear();

        baseEvent.activeTriggers(new int[] {1});
    }

    public void setupFinish()
    {

    }

    public void finish()
    {
        diamond.unlock();
        snakeInvoker.SetActive(false);

        baseEvent.activeTriggers();
        baseEvent.activeTriggers();

        AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter2, AnalyticsBridge.ev_Chapter2Snake, string.Empty, 1, AnalyticsBridge.Progression.Completed);
    }

    public void dropBox(int _index)
    {
        // Each box drops only once until reset clears its flag.
        if (droppedBox[_index])
        {
            return;
        }

        droppedBox[_index] = true;

        StartCoroutine(dropbox_c(_index));
    }

    IEnumerator dropbox_c(int ind)
    {
        Transform box = Boxes[ind];
        // Both are set already only for the later of the two drops.
        bool later = droppedBox[0] && droppedBox[1];

        Vector3 ip = new Vector3(box.localPosition.x, heightUp, box.localPosition.z);
        Vector3 fp = new Vector3(box.localPosition.x, heightDropped, box.localPosition.z);

        // The death trigger is live from the very start of the fall.
        BoxDeathTriggers[ind].SetActive(true);

        // Thirty steps of 0.02 s: at i = 15 the box is halfway (15/30), and at i = 30 it sits
        // exactly at heightDropped.
        for (int i = 1; i < l + 1; i++)
        {
            box.localPosition = Vector3.Lerp(ip, fp, i / l);

            yield return new WaitForSeconds(0.02f);

            // The animation and splash start two thirds of the way down.
            if (i == 20)
            {
                anims[ind].Play();
                splashes[ind].Play();
            }
        }

        // Checked after the later drop ends, so only it can fail the chamber.
        if (later && droppedBox[0] && droppedBox[1])
        {
            if (!theAnaconda.dead)
            {
                yield return new WaitForSeconds(1f);
                baseEvent.event_reset();
                Root.ins.gameC2.failed(Localizer.getString("YouFailed"), Localizer.getString("AnacondaSpared"), Localizer.getString("TryAgain"), chamberBookmark.Key.snake);
            }
        }
    }


    public void reset()
    {
        theAnaconda.reset();

        droppedBox[0] = false;
        droppedBox[1] = false;

        // Only the height is restored; x and z stay as they are, matching how dropbox_c keeps
        // them.
        Boxes[0].localPosition = new Vector3(Boxes[0].localPosition.x, heightUp, Boxes[0].localPosition.z);
        Boxes[1].localPosition = new Vector3(Boxes[1].localPosition.x, heightUp, Boxes[1].localPosition.z);

        BoxDeathTriggers[0].SetActive(false);
        BoxDeathTriggers[1].SetActive(false);

        snakeInvoker.SetActive(false);

        // new int[1] is an array holding the single value 0, in place of the 1 that start passes.
        baseEvent.activeTriggers(new int[1]);
    }

}

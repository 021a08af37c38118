/*
 * Drives six crusher blocks while the event runs. start switches the machine on and starts a
 * single cycle coroutine, which staggers pairs of blocks sliding toward the left and right points
 * and back. reset only clears machineOn, so the cycle stops at its next loop check and then clears
 * its handle.
 */
using UnityEngine;
using System.Collections;

public class event_crushers : MonoBehaviour
{
    public GameEvent baseEvent;

    public Transform[] blocks;

    public Transform leftPoint;
    public Transform rightPoint;

    public AudioSource audComp;
    public AudioClip hitSound;

    /// <summary>
    /// Read at the start of each pass; clearing it ends the cycle after the current six-second
    /// pass.
    /// </summary>
    bool machineOn;

    /// <summary>
    /// Non-null while a cycle runs, so a second start keeps the running cycle instead of adding
    /// another.
    /// </summary>
    Coroutine cm_r;

    public void setupStart()
    {

    }

    public void start()
    {
        machineOn = true;

        startCrushers();

        baseEvent.activeTriggers(new int[] { 1 });

    }

    public void setupFinish()
    {

    }

    public void finish()
    {

    }

    public void reset()
    {
        baseEvent.activeTriggers(new int[1]);
        machineOn = false;
    }

    void startCrushers()
    {
        if (cm_r != null)
        {
            return;
        }

        if (cm_r == null)
        {
            cm_r = StartCoroutine("crushMachine");
        }
    }

    IEnumerator crushMachine()
    {
        // One pass lasts 6 s: blocks 0 and 3 move together, 1 s later 1 and 4, 3 s after that 2
        // and 5, then a 2 s pause. Blocks 3 to 5 head right and 0 to 2 head left, so at least six
        // blocks are needed.
        while (machineOn)
        {
            StartCoroutine(blockMovement(blocks[0]));
            StartCoroutine(blockMovement(blocks[3], true));
            yield return new WaitForSeconds(1f);
            StartCoroutine(blockMovement(blocks[1]));
            StartCoroutine(blockMovement(blocks[4], true));
            yield return new WaitForSeconds(3f);
            StartCoroutine(blockMovement(blocks[2]));
            StartCoroutine(blockMovement(blocks[5], true));
            yield return new WaitForSeconds(2f);
        }

        cm_r = null;
    }

    IEnumerator blockMovement(Transform block, bool towardRight = false)
    {
        Transform tp = leftPoint;

        if (towardRight)
        {
            tp = rightPoint;
        }

        Vector3 ip = block.position;

        // Only x changes; the block keeps its own height and depth.
        Vector3 fp = new Vector3(tp.position.x, block.position.y, block.position.z);

        // 50 steps of 0.02 s: about 1 s out, 2 s held, about 1 s back.
        float l = 50f;

        for (int i = 1; i < l + 1; i++)
        {
            block.position = Vector3.Lerp(ip, fp, i / l);

            yield return new WaitForSeconds(0.02f);
        }

        yield return new WaitForSeconds(2);

        for (int i = 1; i < l + 1; i++)
        {
            block.position = Vector3.Lerp(fp, ip, i / l);

            yield return new WaitForSeconds(0.02f);
        }

        // The hit sound plays once the block is back at its start position.
        audComp.PlayOneShot(hitSound);
    }

    public void crushJon()
    {
        print("crushed");
        Root.ins.character.affectHealth(-100);
    }
}

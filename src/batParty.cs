/*
 * Runs a bat swarm effect. setupStart shows the leader. start plays its animation and sound, then
 * keeps every bat in bats jittering around the leader until finish or a nine-second timer moves
 * the event forward. getBats fills bats from the leader's direct children, so it has to run before
 * start for the list to match the hierarchy.
 */
using UnityEngine;
using System.Collections;

public class batParty : MonoBehaviour
{
    public GameEvent baseEvent;

    public Transform leaderTransform;
    public Animation leaderAnimComp;
    public Transform[] bats;

    public AudioSource sound;

    /// <summary>
    /// Half-width of the jitter cube: each axis offset is drawn from -0.5 to 0.5.
    /// </summary>
    float r = 0.5f;

    public void setupStart()
    {
        leaderTransform.gameObject.SetActive(true);
    }

    public void start()
    {
        // Bats and the timer of an earlier start stop first.
        StopAllCoroutines();
        leaderAnimComp.Play();

        sound.Play(1);

        for (int i = 0; i < bats.Length; i++)
        {
            StartCoroutine(batMovement(bats[i]));
        }

        StartCoroutine("autoFinish");
    }

    IEnumerator batMovement(Transform bat)
    {
        Vector3 offset = Vector3.zero;

        // Loops until stopped. Every 0.1 s the bat is placed afresh at the leader position plus a
        // new offset, so it never drifts away.
        while (true)
        {
            offset = new Vector3(Random.Range(-r, r), Random.Range(-r, r), Random.Range(-r, r));
            bat.position = leaderTransform.position + offset;

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator autoFinish()
    {
        // After 9 s the event advances by itself, unless finish has stopped this coroutine first.
        yield return new WaitForSeconds(9f);
        baseEvent.event_forward();
    }

    public void setupfinish()
    {
        baseEvent.activeTriggers();
        leaderTransform.gameObject.SetActive(false);
    }

    public void finish()
    {
        // Stops the bat loops and the pending timer, which setupfinish leaves running.
        StopAllCoroutines();
        baseEvent.activeTriggers();
        leaderTransform.gameObject.SetActive(false);
    }

    public void getBats()
    {
        bats = new Transform[leaderTransform.childCount];

        for (int i = 0; i < leaderTransform.childCount; i++)
        {
            bats[i] = leaderTransform.GetChild(i);
        }
    }

}

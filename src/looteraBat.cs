/*
 * Runs the bat that snatches a diamond. scareJon() flies the bat from spawnPoint to kissPoint and
 * hands it the diamond, then sends it along one of two paths. On the trapped path a shoot target
 * appears, and two bullets kill the bat, which drops the diamond and advances the event. On the
 * other path the bat escapes; after 7 s the event resets and the game reports a failure for the
 * bat chamber.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class looteraBat : MonoBehaviour
{
    public event_looteraBat baseEventExt;

    public PointBasedMover pbm;
    public PointForMover pfm_t;
    public PointForMover pfm_f;
    public Animation animComp;
    public Transform movingTransform;

    public int health = 100;
    public Transform spawnPoint;
    public Transform kissPoint;
    public Transform parent;
    public Transform diamondPoint;
    public GameObject shootTarget;
    public diamondC2 diamond;

    bool amITrapped;

    public AudioSource sound;
    public AudioClip screamSound;

    public void scareJon(bool _amITrapped)
    {
        shootTarget.SetActive(false);
        amITrapped = _amITrapped;
        animComp.Play("fly");
        StartCoroutine("kissOfLove");
    }

    IEnumerator kissOfLove()
    {
        float l = 30f;
        parent = movingTransform.parent;

        sound.PlayOneShot(screamSound);

        // 30 steps of 0.02 s. t stops at 29/30, so the bat ends just short of kissPoint before the
        // grab.
        for (int i = 0; i < l; i++)
        {
            movingTransform.position = Vector3.Lerp(
                spawnPoint.position, kissPoint.position,
                i / l);
            yield return new WaitForSeconds(0.02f);
        }

        diamond.grab(diamondPoint);

        if (amITrapped)
        {
            // The shoot target shows up 3 s after the bat heads for pfm_t.
            pbm.moveToPont(pfm_t, true);
            yield return new WaitForSeconds(3f);
            shootTarget.SetActive(true);
        }
        else
        {
            pbm.moveToPont(pfm_f, false);
            yield return new WaitForSeconds(7f);
            baseEventExt.baseEvent.event_reset();
            Root.ins.gameC2.failed(
                Localizer.getString("YouFailed"),
                Localizer.getString("BatFlewC2"),
                Localizer.getString("TryAgain"),
                chamberBookmark.Key.bat);
        }
    }

    public void takeBullet()
    {
        if(health <= 0)
        {
            return;
        }
        // From 100, the second hit brings health to 0, and later hits return at the top.
        health -= 50;
        if (health <= 0)
        {
            health = 0;
            die();
        }
    }

    public void die()
    {
        sound.Stop();
        sound.PlayOneShot(screamSound);
        
        shootTarget.SetActive(false);
        pbm.stopMoving();
        // drop() also unlocks the diamond and saves it.
        diamond.drop();
        animComp.Play("death");
        baseEventExt.baseEvent.event_forward();
    }

    IEnumerator deadDrop()
    {
        animComp.Play("death");
        yield break;
    }

    public void reset()
    {
        shootTarget.SetActive(false);
        // Only the bat's local position, health, target and animation are restored here.
        movingTransform.localPosition = Vector3.zero;
        health = 100;
        animComp.Play("fly");
    }
}

/*
 * Runs a corridor mummy. Two trigger calls arm it in order: the first marks the approach, and the
 * second opens the coffin and plays the sound. The next act() disarms it and, one time in three,
 * walks the mummy out of the grave, after which the trigger comes back. attack(), damage() and
 * runAway() form a separate sequence: approach, roar and strike, which damage breaks off, followed
 * by a retreat to initPos. ip and fp are shared by these coroutines and set again at the start of
 * each leg.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mummyCorridor : MonoBehaviour
{
    public Transform mummyTransform;
    public Animation animComp;
    public Animation animCompCoffin;
    public AudioSource audComp;
    public GameObject trigger;
    public lookAt lookAtComp;
    public Transform targetPos;
    bool firstTriggerHit;
    bool readyToAct;
    public Transform gInPos;
    public Transform gOutPos;

    public Transform initPos;
    public Transform midPos;
    public Transform endPos;

    Vector3 ip;
    Vector3 fp;

    public void triggerHit(bool first)
    {
        if (first)
        {
            firstTriggerHit = true;
        }
        else
        {
            // A second hit without the first does nothing.
            if (firstTriggerHit)
            {
                readyToAct = true;
                animCompCoffin.Play();
                audComp.Play(1);
            }
        }
    }

    public void act()
    {
        if (!readyToAct)
        {
            return;
        }
        firstTriggerHit = false;
        readyToAct = false;
        trigger.SetActive(false);

        // Random.Range(0, 3) returns 0, 1 or 2, so only r == 2 walks. On 0 or 1 the trigger stays
        // off.
        int r = Random.Range(0, 3);

        if (r == 2)
        {
            StartCoroutine("walkOutOfGrave");
        }
    }

    IEnumerator walkOutOfGrave()
    {
        mummyTransform.gameObject.SetActive(true);
        animComp.Play("walk");
        float l = 200f;

        // 200 steps of 0.02 s take about 4 s.
        for (int i = 0; i < l; i++)
        {
            mummyTransform.position = Vector3.Lerp(
                gInPos.position,
                gOutPos.position,
                i / l);
            yield return new WaitForSeconds(0.02f);
        }

        mummyTransform.gameObject.SetActive(false);
        trigger.SetActive(true);
    }

    IEnumerator attack()
    {
        mummyTransform.gameObject.SetActive(true);
        lookAtComp.target = midPos;
        animComp.Play("walk");
        audComp.Play();
        ip = initPos.position;
        fp = midPos.position;
        float l = 150f;
        for (int i = 0; i < l; i++)
        {
            mummyTransform.position = Vector3.Lerp(ip, fp, i / l);
            yield return new WaitForSeconds(0.02f);
        }

        // Turns to face the character for the 1 s roar before closing in on targetPos.
        lookAtComp.target = Root.ins.character.transform;
        animComp.Play("roar");
        yield return new WaitForSeconds(1f);
        animComp.Play("walk");

        ip = midPos.position;
        fp = targetPos.position;
        float l2 = 150f;
        for (int i = 0; i < l2; i++)
        {
            mummyTransform.position = Vector3.Lerp(ip, fp, i / l2);
            yield return new WaitForSeconds(0.02f);
        }

        animComp.Play("attack");
        StartCoroutine("runAway");
    }

    /// <summary>
    /// Stops the approach and retreats after 2s; a runAway already running, from an attack that
    /// reached targetPos or an earlier damage, starts over.
    /// </summary>
    public void damage()
    {
        StopCoroutine("attack");
        animComp.Play("attack");
        // Every call takes 50 health and shakes the camera, even while the mummy is already
        // retreating.
        Root.ins.character.affectHealth(-50);
        Root.ins.character.camShake.gunShake(3f);
        StopCoroutine("runAway");
        StartCoroutine("runAway");
    }

    IEnumerator runAway()
    {
        yield return new WaitForSeconds(2f);
        animComp.Play("walk");
        // Starts from wherever the mummy stopped, so a strike broken off early still returns
        // through midPos.
        ip = mummyTransform.position;
        fp = midPos.position;
        lookAtComp.target = midPos;
        float l = 150f;
        for (int i = 0; i < l; i++)
        {
            mummyTransform.position = Vector3.Lerp(ip, fp, i / l);
            yield return new WaitForSeconds(0.02f);
        }

        ip = midPos.position;
        fp = initPos.position;
        lookAtComp.target = initPos;
        float l2 = 150f;
        for (int i = 0; i < l2; i++)
        {
            mummyTransform.position = Vector3.Lerp(ip, fp, i / l2);
            yield return new WaitForSeconds(0.02f);
        }
        // The mummy is hidden after the 2 s wait and two 3 s legs, about 8 s after runAway begins.
        mummyTransform.gameObject.SetActive(false);
    }
}

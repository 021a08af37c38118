/*
 * Moves cleo once from ip to fp, but only after unlock() has been called; appear() does nothing
 * before that. At the end cleo is hidden and the trigger object is turned off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cleoInCorridor : MonoBehaviour
{
    public Transform cleo;
    public Transform ip;
    public Transform fp;
    public GameObject trigger;
    public bool unlocked;

    public void unlock()
    {
        unlocked = true;
    }

    public void appear()
    {
        if (unlocked)
        {
            StartCoroutine("appear_c");
        }
    }

    IEnumerator appear_c()
    {
        float l = 200f;
        cleo.gameObject.SetActive(true);
        // i runs from 0 to 200 inclusive, so the last step lands exactly on fp after about 4 s.
        for (int i = 0; i <= l; i++)
        {
            cleo.position = Vector3.Lerp(ip.position, fp.position, (i / l));
            yield return new WaitForSeconds(0.02f);
        }
        cleo.gameObject.SetActive(false);
        trigger.SetActive(false);
    }
}

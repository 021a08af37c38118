/*
 * Toggles a lever. Each pull() swings the handle to the other end over 50 steps, with the sound
 * playing while it moves. When the swing ends, it fires pulled or pulledBack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class lever : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent pulled;
    public UnityEngine.Events.UnityEvent pulledBack;
    public Transform handle;
    public AudioSource audSource;

    bool pulledAlready;
    float l = 50f;
    Quaternion initRot = new Quaternion(0, 0, 0, 1);
    Quaternion finRot = new Quaternion(-0.6f, 0, 0, 0.8f);
    /// <summary>
    /// pulledAlready flips only when a swing finishes, so the direction follows the last completed
    /// swing.
    /// </summary>
    public void pull()
    {
        if (pulledAlready)
        {
            StartCoroutine("pullBack_c");
        }
        else
        {
            StartCoroutine("pull_c");
        }
    }

    IEnumerator pull_c()
    {
        audSource.Play();
        // i runs from 1 to 50, so the first step already moves and the last lands exactly on
        // finRot. 50 × 0.03 s is about 1.5 s.
        for (int i = 1; i < l + 1; i++)
        {
            handle.localRotation = Quaternion.Lerp(initRot, finRot, i / l);
            yield return new WaitForSeconds(0.03f);
        }
        // The flag and event come after the motion, so listeners see the handle at rest.
        pulledAlready = true;
        pulled.Invoke();
        audSource.Stop();
    }

    IEnumerator pullBack_c()
    {
        audSource.Play();
        for (int i = 1; i < l + 1; i++)
        {
            handle.localRotation = Quaternion.Lerp(finRot, initRot, i / l);
            yield return new WaitForSeconds(0.03f);
        }
        pulledAlready = false;
        pulledBack.Invoke();
        audSource.Stop();
    }

    public void fff()
    {
        print(transform.localRotation);
    }
}

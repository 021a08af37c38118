/*
 * Plays a sound and a dust burst when throwJon() is called. turnOff() deactivates the whole
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cleoThatThrows : MonoBehaviour
{
    public ParticleSystem dust;
    public AudioSource audComp;

    public void throwJon()
    {
        StartCoroutine("thow_c");
    }

    IEnumerator thow_c()
    {
        audComp.Play();
        dust.Play();
        yield return new WaitForSeconds(4f);
    }

    public void turnOff()
    {
        this.gameObject.SetActive(false);
    }
}

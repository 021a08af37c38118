/*
 * Plays short scripted sightings of Anubis. act() hides trigger for 300 seconds, turning it back
 * on afterwards only while once is false, and starts one coroutine picked at random by name from
 * acts. fade walks the figure from fRoarPos to fFadePos over 200 steps; fade2 plays the sound and
 * walks it from f2startPos to f2FadePos over 150 steps; both hide the figure at the end.
 */
using UnityEngine;
using System.Collections;

public class anubisShadow : MonoBehaviour {

    public Transform anibusTransform;
    public Animation animComp;
    public AudioSource audComp;
    public GameObject trigger;

    public string[] acts;

    public string[] randomAnims;
    public AudioClip[] associatedSounds;
    public AudioClip roar;

    public bool once=false;

    public void act(){
        StartCoroutine("takeRestTrigger");
        // StartCoroutine takes a string here, so every entry in acts has to match a coroutine
        // method name in this class.
        StartCoroutine(acts[Random.Range(0,acts.Length)]);
    }

    private IEnumerator takeRestTrigger(){
        trigger.SetActive(false);
        yield return new WaitForSeconds(300f);
        if(!once)
            trigger.SetActive(true);
    }

    public Transform fRoarPos;
    public Transform fFadePos;

    private IEnumerator fade()
    {
        
        anibusTransform.rotation=fRoarPos.rotation;
        
        yield return new WaitForSeconds(1f);
        anibusTransform.gameObject.SetActive(true);

        Vector3 ip = fRoarPos.position;
        Vector3 fp = fFadePos.position;
        animComp.Play("walk");

        // 200 steps at 0.02 s, about 4 seconds, ending one step short of fFadePos before the
        // figure is hidden.
        float until = 200;
        for (int i = 0; i < until; i++)
        {
            anibusTransform.position = Vector3.Lerp(ip, fp, i / until);
            yield return new WaitForSeconds(0.02f);
        }

        anibusTransform.gameObject.SetActive(false);
    }

    public Transform f2startPos;
    public Transform f2FadePos;

    private IEnumerator fade2()
    {
        // Unlike fade, the figure is shown at once and only placed and rotated at its start point
        // 1.5 seconds later.
        anibusTransform.gameObject.SetActive(true);
        audComp.Play();
        yield return new WaitForSeconds(1.5f);
        
        anibusTransform.rotation = f2startPos.rotation;


        Vector3 ip = f2startPos.position;
        Vector3 fp = f2FadePos.position;
        animComp.Play("walk");

        float until = 150;
        for (int i = 0; i < until; i++)
        {
            anibusTransform.position = Vector3.Lerp(ip, fp, i / until);
            yield return new WaitForSeconds(0.02f);
        }

        anibusTransform.gameObject.SetActive(false);
    }

}

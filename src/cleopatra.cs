/*
 * Drives two cleopatra appearances. The first is a singing walk along the bridge that ends by
 * itself. The second is a rise in the valley that lasts until disappearInValley(), which also
 * starts and stops the chela mummy's act. Coroutines are started and stopped by name, so each stop
 * call ends the matching run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cleopatra : MonoBehaviour
{
    public Transform cleopatra_t;
    public Transform bridgeStartPos;
    public Transform bridgeEndPos;
    public Transform bridgeFollowTarget;
    public Transform valleyDownPos;
    public Transform valleyUpPos;
    public Transform valleyLeftPos;
    public Transform valleyRightPos;

    public AudioSource audSource;
    public AudioClip singingClip;
    public mummyValley chela;

    public void followOnBridge()
    {
        
        cleopatra_t.gameObject.SetActive(true);

        audSource.clip = singingClip;
        audSource.Play();

        StartCoroutine("followAlongTheBridge");
    }

    IEnumerator followAlongTheBridge()
    {
        float l = 250f;

        // 250 steps of 0.02 s take about 5 s. t stops at 249/250, so the last position is just
        // short of bridgeEndPos before the figure is hidden.
        for (int i = 0; i < l; i++)
        {
            cleopatra_t.position = Vector3.Lerp(
                bridgeStartPos.position,
                bridgeEndPos.position,
                (i / l));
            yield return new WaitForSeconds(0.02f);
        }
        
        stopFollowingOnBridge();
    }

    public void stopFollowingOnBridge()
    {
        audSource.clip = singingClip;
        audSource.Stop();
        
        StopCoroutine("followAlongTheBridge");
        cleopatra_t.gameObject.SetActive(false);
    }

    public void appearInValley()
    {
        cleopatra_t.gameObject.SetActive(true);
        // No clip is assigned here, so whatever clip the source last held plays.
        audSource.Play();

        StartCoroutine("valleyAppearance");
        chela.readyToAct();
    }

    IEnumerator valleyAppearance()
    {
        float l = 100f;

        // Rises from valleyDownPos toward valleyUpPos over 100 steps, about 2 s, and then stays
        // there.
        for (int i = 0; i < l; i++)
        {
            cleopatra_t.position = Vector3.Lerp(
                valleyDownPos.position,
                valleyUpPos.position,
                (i / l));
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void disappearInValley()
    {
        audSource.Stop();
        StopCoroutine("valleyAppearance");
        cleopatra_t.gameObject.SetActive(false);
        chela.stopAct();
    }
}

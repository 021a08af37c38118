/*
 * One reflector in the light-beam puzzle of event_final. rotate steps through four rotations, and
 * the reflector counts as lit only at onOnRotation. castRay lights the beam only when this
 * reflector and all earlier ones in the event's array are lit, then passes it on to the next
 * reflector. The last reflector in the row advances the event.
 */
using UnityEngine;
using System.Collections;

public class reflectorKC : MonoBehaviour
{
    public event_final baseEventExt;

    public Transform elements;

    public reflectorKC prevRef;
    public reflectorKC nxtRef;

    public AudioSource audComp;

    public Quaternion[] rotations;

    /// <summary>
    /// Must match this reflector's position in baseEventExt.reflectors, since castRay counts down
    /// from it.
    /// </summary>
    public int index;

    public int currentRotation;
    public int onOnRotation;

    public bool isOn;

    public int rayLength;
    public int waitTime;
    public tk2dSlicedSprite ray;

    public bool lastInRow;

    public void rotate()
    {
        StartCoroutine("rotate_c");
    }

    IEnumerator rotate_c()
    {
        // Rotations cycle 0, 1, 2, 3, 0, so rotations needs four entries.
        int nxtR = currentRotation + 1;
        if (nxtR > 3)
        {
            nxtR = 0;
        }

        // Leaving the lit rotation turns the beam off at once, before the turn animates.
        if (nxtR != onOnRotation)
        {
            isOn = false;
            castRay();
        }

        float l = 100;
        audComp.Play();

        Quaternion ir = rotations[currentRotation];
        Quaternion fr = rotations[nxtR];

        // 101 steps, from 0 to 100, reach fr exactly in about 2 s.
        for (int i = 0; i < l + 1; i++)
        {
            elements.localRotation = Quaternion.Lerp(ir, fr, i / l);
            yield return new WaitForSeconds(0.02f);
        }

        audComp.Stop();

        currentRotation = nxtR;

        if (currentRotation == onOnRotation)
        {
            isOn = true;
            castRay();
        }
    }

    public void castRay()
    {
        bool allOn = true;

        for (int i = index; i >= 0; i--)
        {
            if (!baseEventExt.reflectors[i].isOn)
            {
                allOn = false;
            }
        }

        if (allOn)
        {
            StartCoroutine("cr_c");
        }
        else
        {
            ray.gameObject.SetActive(false);

            // The next reflector is marked off only while its castRay runs, so its beam and every
            // later one go out; it is then marked on again so it relights when this one does. For
            // example, with 0 to 5 lit and 2 turning away, 3, 4 and 5 each hide their beams.
            if (nxtRef != null && nxtRef.isOn)
            {
                nxtRef.isOn = false;
                nxtRef.castRay();
                nxtRef.isOn = true;
            }

            StopCoroutine("cr_c");
        }


    }

    IEnumerator cr_c()
    {
        ray.gameObject.SetActive(true);

        ray.dimensions = new Vector2(0, 0);

        // The beam passes to the next reflector only after waitTime seconds.
        yield return new WaitForSeconds(waitTime);

        if (nxtRef != null && nxtRef.isOn)
        {
            nxtRef.castRay();
        }

        if (lastInRow)
        {
            baseEventExt.baseEvent.event_forward();
        }
    }

}

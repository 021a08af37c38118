/*
 * Toggles the bridge between two fixed local rotations each time rotate is called, and state2
 * records which end it reached last.
 */
using UnityEngine;
using System.Collections;

public class rotatingBridge : MonoBehaviour
{
    public Transform bridgeTransform;

    Quaternion state1rot = new Quaternion(-0.7f, 0, 0, 0.7f);
    Quaternion state2rot = new Quaternion(-0.5f, -0.5f, -0.5f, 0.5f);

    bool state2;

    public AudioSource audComp;

    public void rotate()
    {
        StartCoroutine("rotate_c");
    }

    float l = 150;

    IEnumerator rotate_c()
    {
        audComp.Play();

        Quaternion initRot = state1rot;
        Quaternion finRot = state2rot;

        if (state2)
        {
            initRot = state2rot;
            finRot = state1rot;
        }

        // Starts from the fixed rotation, not the current one; 150 steps of 0.03 s take about 4.5
        // s.
        for (int i = 1; i < l + 1; i++)
        {
            bridgeTransform.localRotation = Quaternion.Lerp(initRot, finRot, i / l);
            yield return new WaitForSeconds(0.03f);
        }

        // Flipped only at the end, so the next call runs the reverse turn.
        state2 = !state2;

        audComp.Stop();
    }
}

/*
 * surprise shakes the camera, shows the cavity at spriteScale, and slides the hand from initLocalX
 * to finLocalX and back. It then shrinks the cavity and hides it.
 */
using UnityEngine;
using System.Collections;

public class wallHand : MonoBehaviour
{
    public Transform hand;
    public tk2dSprite cavity;
    public AudioSource audComp;

    public void surprise()
    {
        StartCoroutine("surprise_c");
    }

    public float initLocalX;
    public float finLocalX;

    public float spriteScale;

    IEnumerator surprise_c()
    {
        Root.ins.character.camShake.gunShake(3f);

        audComp.Play();
        cavity.gameObject.SetActive(true);
        cavity.scale = new Vector3(spriteScale, spriteScale, 1);


        float l = 10;

        // Only local x is animated; y and z keep the hand's current values.
        Vector3 initPos = new Vector3(initLocalX, hand.localPosition.y, hand.localPosition.z);
        Vector3 finPos = new Vector3(finLocalX, hand.localPosition.y, hand.localPosition.z);

        // i runs 0 to 10 inclusive, so the hand reaches finPos exactly after 11 steps.
        for (int i = 0; i <= l; i++)
        {
            hand.localPosition = Vector3.Lerp(initPos, finPos, i / l);
            yield return new WaitForSeconds(0.02f);
        }

        yield return new WaitForSeconds(0.5f);

        l = 20;

        // The return uses 20 steps, twice as slow as the reveal.
        for (int i = 0; i <= l; i++)
        {
            hand.localPosition = Vector3.Lerp(finPos, initPos, i / l);
            yield return new WaitForSeconds(0.02f);
        }

        for (int i = 0; i <= l; i++)
        {
            // Lerps from the current scale on each step, so the shrink speeds up: at i = 10 half
            // the remaining scale is cut, and at i = 20 it reaches zero.
            cavity.scale = Vector3.Lerp(cavity.scale, Vector3.zero, i / l);
            yield return new WaitForSeconds(0.02f);
        }

        cavity.gameObject.SetActive(false);
    }
}

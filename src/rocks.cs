/*
 * fall runs once per instance. First come sand dust and its sound; after 1 s the rock animation,
 * dust cloud and impact sound follow, then a 0.8 s camera shake and a landing shake.
 */
using UnityEngine;
using System.Collections;

public class rocks : MonoBehaviour
{
    public Animation animComp;

    public AudioSource audComp;
    public AudioSource audCompSand;

    public ParticleSystem fallingDust;
    public ParticleSystem dustCloud;

    /// <summary>
    /// Never cleared, so later calls to fall do nothing.
    /// </summary>
    bool fallen;

    public void fall()
    {
        if (fallen)
        {
            return;
        }

        fallen = true;
        StartCoroutine("fall_c");
    }

    IEnumerator fall_c()
    {
        fallingDust.Play();
        audCompSand.Play();
        yield return new WaitForSeconds(1);

        animComp.Play();
        dustCloud.Play();

        audComp.Play();

        Root.ins.character.camShake.start(0.8f);
        yield return new WaitForSeconds(0.8f);
        Root.ins.character.camShake.charLandShake(1);
    }



}

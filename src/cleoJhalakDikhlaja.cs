/*
 * Gives a brief glimpse of the cleo sprite on some calls. Particles play while the sprite fades in
 * and out and drifts away from the character. After a 3 s pause it snaps back to where it started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cleoJhalakDikhlaja : MonoBehaviour
{
    public tk2dSprite cleoSprite;
    public ParticleSystem machhar;
    public AudioSource audComp;

    bool dikhlaRahiAbhi;
    public float targetOpacity = 1f;
    public int showUp = 1;

    public void chalDikhlaja()
    {
        // Random.Range(0,3) yields 0, 1 or 2. Whether a call is accepted or rejected, the next one
        // plays with a one-in-three chance.
        if(showUp != 1)
        {
            showUp = UnityEngine.Random.Range(0,3);
            return;
        }

        // Calls made during a running glimpse, including its 3 s tail, are dropped without
        // rerolling.
        if (dikhlaRahiAbhi) 
        {
            return;
        }

        StartCoroutine("jhalak");
        showUp = UnityEngine.Random.Range(0,3);
    }

    IEnumerator jhalak()
    {
        dikhlaRahiAbhi = true;
        machhar.Play();
        Vector3 initPos = cleoSprite.transform.position;
        
        // dir points from the character to the sprite. 32 steps of 0.005·dir move the sprite
        // 0.16·dir away in total.
        Vector3 dir = cleoSprite.transform.position - Root.ins.character.transform.position;

        for (int i = 0; i < 11; i++)
        {
            cleoSprite.color = new Color(1f, 1f, 1f, i * 0.1f * targetOpacity);
            cleoSprite.transform.position += (dir * 0.005f);
            yield return new WaitForSeconds(0.02f);
        }
        
        for (int i = 0; i < 21; i++)
        {
            // At i = 20 the alpha reaches targetOpacity − targetOpacity = 0.
            cleoSprite.color = new Color(1f, 1f, 1f, targetOpacity - (i * 0.05f * targetOpacity));
            cleoSprite.transform.position += (dir * 0.005f);
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(3f);
        cleoSprite.transform.position = initPos;

        dikhlaRahiAbhi = false;
    }
}

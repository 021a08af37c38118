/*
 * rain plays the dust particles and their sound together.
 */
using UnityEngine;

public class rainingDust : MonoBehaviour
{
    public ParticleSystem dust;
    public AudioSource audComp;

    public void rain()
    {
        audComp.Play();
        dust.Play();
    }
}

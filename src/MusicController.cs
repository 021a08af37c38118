/*
 * Plays game audio through three AudioSources for alerts, a swappable background track and ambient
 * sound, with one call that stops everything.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

    public AudioSource alertSounds;
    public AudioSource backgroundMusic;
    public AudioSource ambientSounds;

    public Audio_Randomiser randomBG;

    public void alert(AudioClip clip){
        // PlayOneShot lets alerts overlap instead of cutting each other off.
        alertSounds.PlayOneShot(clip);
    }

    public void changeMusic(AudioClip clip){
        backgroundMusic.Stop();
        backgroundMusic.clip = clip;
        backgroundMusic.Play();
    }

    public void stopMusic() {
        backgroundMusic.Stop();
    }

    public void stopAllSounds() {
        alertSounds.Stop();
        backgroundMusic.Stop();
        ambientSounds.Stop();
        randomBG.end();
    }
}

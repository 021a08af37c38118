/*
 * Plays a randomly chosen clip from a list, each clip with its own volume and delay, through a
 * coroutine host. Sounds uses the enabled Sound component, or creates a GameObject with Sound and
 * an AudioSource on first use. The new component's OnEnable registers it, so later calls reuse it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Sounds
{
    public AudioSource source;
    public List<SoundClip> soundClips = new List<SoundClip>();

    [System.Serializable]
    public class SoundClip
    {
        public AudioClip soundClip;
        public float volume = 1f;
        public float delay = 0f;
    }

    public void PlaySound()
    {
        // An empty list plays nothing.
        if (soundClips.Count > 0)
        {
            var randomSoundClip = soundClips[Random.Range(0, soundClips.Count)];
            if (Sound.instance == null)
            {
                var soundObject = new GameObject("SoundInstance", typeof(Sound), typeof(AudioSource));
                var soundComp = soundObject.GetComponent<Sound>();
                soundComp.StartCoroutine(soundComp.PlaySoundWithDelay(randomSoundClip.soundClip, source, randomSoundClip.volume, randomSoundClip.delay));
            }
            else
            {
                Sound.instance.StartCoroutine(Sound.instance.PlaySoundWithDelay(randomSoundClip.soundClip, source, randomSoundClip.volume, randomSoundClip.delay));
            }
        }
    }
}

public class Sound : MonoBehaviour
{
    public static Sound instance;
    void OnEnable()
    {
        instance = this;
    }
    void OnDisable()
    {
        instance = null;
    }
    public IEnumerator PlaySoundWithDelay(AudioClip clip, AudioSource source, float volume, float delay)
    {
        // With no source given, the clip plays on the host's own AudioSource; PlayOneShot lets
        // overlapping clips play on it at once.
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        source.PlayOneShot(clip, volume);
    }
}

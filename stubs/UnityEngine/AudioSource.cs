// Stand-in for Unity's AudioSource, state only: what plays, since when, its volume; one-shots are
// kept in a list. Nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public AudioRolloffMode rolloffMode;
        double startedAt = -1;
        internal readonly List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>From Play until the clip's length has passed, unless it loops.</summary>
        public bool isPlaying
        {
            get
            {
                if (startedAt < 0 || clip == null)
                    return false;
                return loop || Time.timeAsDouble - startedAt < clip.length;
            }
        }

        public void Play()
        {
            startedAt = Time.timeAsDouble;
        }

        public void Play(ulong delay)
        {
            startedAt = Time.timeAsDouble;
        }

        public void Stop()
        {
            startedAt = -1;
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShots.Add(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            oneShots.Add(clip);
        }

        /// <summary>The stand-in's record of every PlayOneShot clip, oldest first.</summary>
        public IReadOnlyList<AudioClip> OneShots { get { return oneShots; } }
    }
}

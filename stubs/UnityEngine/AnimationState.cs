// Stand-in for Unity's AnimationState: a clip's speed, time and length within an Animation.
namespace UnityEngine
{
    public class AnimationState
    {
        internal AnimationClip clip;
        internal double playStart = -1;
        float startTime;
        public float speed = 1f;

        public string name { get { return clip.name; } }

        public float length { get { return clip.length; } }

        /// <summary>Where in the clip it is; a time set before Play is where Play starts.</summary>
        public float time
        {
            get { return playStart < 0 ? startTime : startTime + (float)(Time.timeAsDouble - playStart) * speed; }
            set
            {
                startTime = value;
                if (playStart >= 0)
                    playStart = Time.timeAsDouble;
            }
        }

        internal bool playing
        {
            get
            {
                if (playStart < 0)
                    return false;
                float t = time;
                return speed > 0f ? t < length : speed < 0f ? t > 0f : true;
            }
        }

        internal void Play()
        {
            playStart = Time.timeAsDouble;
        }

        internal void Stop()
        {
            playStart = -1;
            startTime = 0f;
        }
    }
}

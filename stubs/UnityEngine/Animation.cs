// Stand-in for Unity's Animation, state only: named clips with lengths; a clip plays from Play
// until its length has passed at its speed. Nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        AnimationState State(string name)
        {
            AnimationState s;
            if (states.TryGetValue(name, out s))
                return s;
            AnimationClip c = GetClip(name);
            if (c == null)
                return null;
            s = new AnimationState { clip = c };
            states[name] = s;
            return s;
        }

        public AnimationState this[string name] { get { return State(name); } }

        public AnimationClip GetClip(string name)
        {
            foreach (AnimationClip c in clips)
                if (c != null && c.name == name)
                    return c;
            return clip != null && clip.name == name ? clip : null;
        }

        /// <summary>Plays the clip by name, stopping the others; false when there is no such clip.</summary>
        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            if (s == null)
            {
                Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in states.Values)
                if (other != s)
                    other.Stop();
            if (s.playing)
                return true;
            if (s.playStart >= 0)
                s.Stop();
            s.Play();
            return true;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        /// <summary>
        /// fadeLength is ignored and the clip starts at once as with Play, while Unity's CrossFade
        /// blends into it over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in states.Values)
                s.Stop();
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = State(name);
            return s != null && s.playing;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states.Values)
                    if (IsPlaying(s.name))
                        return true;
                return false;
            }
        }
    }
}

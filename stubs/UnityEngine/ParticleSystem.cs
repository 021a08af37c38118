// Stand-in for Unity's ParticleSystem, state only: playing or not, and the start size.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startSize = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

// Stand-in for Unity's Rigidbody: marks an object that takes part in trigger and collision
// messages; no forces are simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
    }
}

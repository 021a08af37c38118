// Stand-in for Unity's CharacterController: a capsule collider taken as its box, moved by
// SimpleMove with gravity; it stands on solid colliders and walls stop it.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float height = 2f;
        public float radius = 0.5f;
        public float stepOffset = 0.3f;
        float fallSpeed;

        public bool isGrounded { get; private set; }

        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            c = center;
            half = new Vector3(radius, height * 0.5f, radius);
        }

        /// <summary>Moves by the horizontal speed for this step, then falls under gravity.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            float dt = Time.deltaTime;
            Vector3 before = transform.position;
            transform.position = before + new Vector3(speed.x, 0f, speed.z) * dt;
            if (Physics.Blocked(this, stepOffset))
                transform.position = before;
            fallSpeed += 9.81f * dt;
            Vector3 min, max;
            WorldBounds(out min, out max);
            float drop = fallSpeed * dt;
            float floor;
            if (Physics.FloorBelow(this, min, max, drop, out floor))
            {
                transform.position += new Vector3(0f, floor - min.y, 0f);
                fallSpeed = 0f;
                isGrounded = true;
            }
            else
            {
                transform.position += new Vector3(0f, -drop, 0f);
                isGrounded = false;
            }
            return isGrounded;
        }
    }
}

// Stand-in for Unity's Ray: an origin and a normalized direction.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 rayOrigin;
        Vector3 rayDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            rayOrigin = origin;
            rayDirection = Vector3.Normalize(direction);
        }

        public Vector3 origin { get { return rayOrigin; } set { rayOrigin = value; } }

        public Vector3 direction { get { return rayDirection; } set { rayDirection = Vector3.Normalize(value); } }

        public Vector3 GetPoint(float distance) { return rayOrigin + rayDirection * distance; }
    }
}

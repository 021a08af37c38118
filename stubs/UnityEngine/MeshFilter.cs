// Stand-in for Unity's MeshFilter: the mesh a renderer draws.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}

// Stand-in for UnityEngine.MeshFilter: holds an object's mesh.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }
}

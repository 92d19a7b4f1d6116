// Stand-in for UnityEngine.Mesh: a mesh's values (its bounds, vertices and triangles); nothing is drawn.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; }

        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];
    }
}

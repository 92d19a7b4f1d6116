// Stand-in for UnityEngine.Mesh: a mesh's values (its bounds); no geometry is kept.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }
}

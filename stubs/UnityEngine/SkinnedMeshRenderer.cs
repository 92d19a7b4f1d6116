// Stand-in for UnityEngine.SkinnedMeshRenderer (values only).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }
}

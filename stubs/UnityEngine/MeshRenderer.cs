// Stand-in for UnityEngine.MeshRenderer (values only).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}

// Stand-in for UnityEngine.ParticleSystemRenderer (values only).
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}

/// <summary>
/// Enumerates three shader kinds with explicit codes 0, 1 and 2.
/// </summary>
public enum ShaderType
{
    BuildShader = 0,
    OcclusionShader = 1,
    ActorUI = 2,
}

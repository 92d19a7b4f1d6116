/// <summary>
/// Transformation state as HeroModel.GetTransformation returns it; 0 is no transformation (HeroModel
/// checks GetTransformation() != 0).
/// </summary>
public static class JumpType
{
    public const int Noraml = 0;
}

/// <summary>
/// Static holder for one int constant: Stage, which is 0.
/// </summary>
public static class BModule
{
    public const int Stage = 0;
}

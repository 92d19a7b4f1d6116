/// <summary>
/// A single int constant, CSNpc, equal to zero.
/// </summary>
public static class TypeNpcList
{
    public const int CSNpc = 0;
}

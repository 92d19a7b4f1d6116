/// <summary>
/// Holds one integer constant, BornPoint, whose value is 0.
/// </summary>
public static class MapReliveMode
{
    public const int BornPoint = 0;
}

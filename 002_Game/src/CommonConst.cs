/// <summary>
/// A shared integer constant, read as CommonConst.SECONDS_IN_DAY.
/// </summary>
public static class CommonConst
{
    public const int SECONDS_IN_DAY = 0;
}

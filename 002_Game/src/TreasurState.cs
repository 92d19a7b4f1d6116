/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public static class TreasurState
{
    public const int LoadState = 0;
    public const int Open = 1;
    public const int OpenedState = 2;
    public const int LockState = 3;
    public const int Wait = 4;
    public const int GetReward = 5;
}

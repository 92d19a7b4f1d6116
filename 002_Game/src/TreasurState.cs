/// <summary>
/// Box state as TreasureBoxModule.GetBoxState returns it. TreasureBoxTab uses the value as the boxState
/// controller page, so the order must match those pages; no code or table fixes it, so the names follow
/// the order the code first uses them.
/// </summary>
public static class TreasurState
{
    public const int LoadState = 0;
    public const int Open = 1;
    public const int OpenedState = 2;
    public const int LockState = 3;
    public const int Wait = 4;
    public const int GetReward = 5;
    public const int NotOpen = 6;
}

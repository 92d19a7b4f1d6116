/// <summary>
/// Box state as TreasureBoxModule.GetBoxState returns it (0不可用 1可用 2正在开启 3完成 4开启中 5加速完成).
/// TreasureBoxTab uses the value as the boxState controller page and shows per state: the lock tip (0), the
/// unlock cost (1), the empty slot that takes a box (2), a queued box with its cancel (3), the loading box with
/// its progress (4), the finished box it claims (5). The empty slot is the one the box picker fills (NotOpen).
/// </summary>
public static class TreasurState
{
    public const int LockState = 0;
    public const int Wait = 1;
    public const int OpenedState = 2;
    public const int NotOpen = 2;
    public const int Open = 3;
    public const int LoadState = 4;
    public const int GetReward = 5;
}

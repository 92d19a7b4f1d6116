/// <summary>
/// Guild dungeon states: WaitForSummon is 0, the default, and AvaterArrived is 1.
/// </summary>
public enum EnumGuildDupState
{
    WaitForSummon = 0,
    AvaterArrived = 1,
}

/// <summary>
/// Event states numbered 0–6; None is 0, and Open comes last at 6.
/// </summary>
public enum EnumEventState
{
    None = 0,
    During = 1,
    Next = 2,
    Tomorrow = 3,
    Close = 4,
    UnOpen = 5,
    Open = 6,
}

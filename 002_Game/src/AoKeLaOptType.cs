/// <summary>
/// Three operation codes: LeaveMap is 0, EnterMap is 1 and Seltment is 2.
/// </summary>
public enum AoKeLaOptType
{
    LeaveMap = 0,
    EnterMap = 1,
    Seltment = 2,
}

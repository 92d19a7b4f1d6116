/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum AoKeLaOptType
{
    LeaveMap = 0,
    EnterMap = 1,
    Seltment = 2,
}

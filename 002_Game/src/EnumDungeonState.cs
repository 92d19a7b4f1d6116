/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumDungeonState
{
    None = 0,
    Battle = 1,
    OverWin = 2,
    OverLose = 3,
    Init = 4,
}

/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumDungeonEndType
{
    Exit = 0,
    ExitOrNext = 1,
    ExitOrAgain = 2,
}

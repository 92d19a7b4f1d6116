/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumTdOptType
{
    Quit = 0,
    TakeTax = 1,
    Enter = 2,
    Open = 3,
}

/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumTreasorOp
{
    Speed = 0,
    InsertItem = 1,
    OpenBoxOk = 2,
}

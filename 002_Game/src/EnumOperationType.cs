/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumOperationType
{
    Auto = 0,
    Transfer = 1,
    TransferThenWalk = 2,
}

/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public static class EnumTreasorOp
{
    public const int Speed = 0;
    public const int InsertItem = 1;
    public const int OpenBoxOk = 2;
}

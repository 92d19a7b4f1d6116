/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public static class TreasurOp
{
    public const int LingQu = 0;
    public const int Cancel = 1;
    public const int OpenNow = 2;
    public const int Open = 3;
}

/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public static class EnumTreasureType
{
    public const int Material = 0;
    public const int Gift = 1;
    public const int GiftBox = 2;
}

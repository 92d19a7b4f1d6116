/// <summary>
/// Int constants rather than an enum, so callers compare plain ints 0–2.
/// </summary>
public static class EnumTreasureType
{
    public const int Material = 0;
    public const int Gift = 1;
    public const int GiftBox = 2;
}

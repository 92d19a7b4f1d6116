/// <summary>
/// Two values, 7 and 1, are declared out of numeric order, and 0 has no member.
/// </summary>
public enum ItemType
{
    TreasureWorkShop = 7,
    LifeCountBox = 1,
}

public enum ItemType
{
    TreasureWorkShop = 0,
    LifeCountBox = 1,
}

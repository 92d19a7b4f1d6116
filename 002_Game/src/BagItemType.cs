public enum BagItemType
{
    Zeny = 0,
}

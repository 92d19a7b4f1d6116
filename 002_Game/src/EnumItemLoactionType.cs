public enum EnumItemLoactionType
{
    BAG = 0,
    EQUIP = 1,
}

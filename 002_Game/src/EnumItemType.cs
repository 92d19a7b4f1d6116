public enum EnumItemType
{
    Sliver = 0,
}

public enum EnumItemMgr
{
    DIAMOND = 0,
}

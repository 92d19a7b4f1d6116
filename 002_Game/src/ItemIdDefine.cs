public enum ItemIdDefine
{
    MONEY_COPPER = 0,
}

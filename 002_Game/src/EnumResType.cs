public enum EnumResType
{
    Gold = 0,
}

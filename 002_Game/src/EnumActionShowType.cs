public enum EnumActionShowType
{
    Dragon = 0,
}

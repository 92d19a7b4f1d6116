public enum EnumCollectType
{
    Fishing = 0,
    Transmit = 1,
    Fish = 2,
}

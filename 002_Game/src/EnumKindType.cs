public enum EnumKindType
{
    BingoSale = 0,
}

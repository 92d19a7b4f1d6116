/// <summary>
/// MarketShopKindDB kinds with a shop of their own, which MarketView leaves out (99, 98, 97): QksBoxModel reads 99
/// and 97, the lucky bingo shop the remaining 98.
/// </summary>
public enum EnumKindType
{
    BingoSale = 98,
}

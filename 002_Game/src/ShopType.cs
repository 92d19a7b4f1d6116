/// <summary>
/// Market is 0, so an unset ShopType reads as Market, not as "no shop".
/// </summary>
public enum ShopType
{
    Market = 0,
    NpcShop = 1,
    GuildStore = 2,
    SeasonStore = 3,
    Store = 4,
    CandyHouse = 5,
    SystemShop = Market, // the market's system shop (MarketShopDB, MarketModule): same code as Market
    MarketShop = Market, // same code as Market
    Npc = NpcShop, // same code as NpcShop
}

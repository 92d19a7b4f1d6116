/*
 * Holds one market shop goods row: shop and market ids, tag, purchase and currency strings, and
 * the purchase limit type and count, all copied from JSON by Init.
 */
using LitJson;

public class MarketShopMeta : IMeta
{
    public int ShopID { get; private set; }

    public int Tag { get; private set; }
    public string BuyItem { get; private set; }
    public string Currency { get; private set; }
    // 限制购买类型 1:每日限购 2:每周限购 3:每月限购
    public EnumLimitBuyType LimitType { get; private set; }
    public int LimitNumber { get; private set; }
    public string OpenAwakeLevel { get; private set; }
    public int Marketid { get; private set; }

    public void Init(JsonData jsonData)
    {
        this.ShopID = (int)jsonData["ShopID"];
        this.Tag = (int)jsonData["Tag"];
        this.BuyItem = (string)jsonData["BuyItem"];
        this.Currency = (string)jsonData["Currency"];
        // The stored integer is cast to EnumLimitBuyType with no range check, so an unknown number
        // is kept as an unnamed enum value.
        this.LimitType = (EnumLimitBuyType)((int)jsonData["LimitType"]);
        this.LimitNumber = (int)jsonData["LimitNumber"];
        this.OpenAwakeLevel = (string)jsonData["OpenAwakeLevel"];
        this.Marketid = (int)jsonData["Marketid"];
    }
}

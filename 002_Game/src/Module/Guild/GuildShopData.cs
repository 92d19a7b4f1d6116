using Proto;

namespace Module.Guild
{
    public class ShopBuyInfo
    {
        //现存据点大本营购买物品记录
        public int shopId;//购买物品id
        public int hasBuyNum;//已购买数量
    }
    /// <summary>
    /// Combines the purchase limit (limitType, maxNum) with the selected item's shop, price and
    /// goods details.
    /// </summary>
    public class ItemBuyInfo
    {
        //物品购买信息
        public EnumLimitBuyType limitType;//购买限制类型
        public int maxNum;//最大购买数量
        public ShopType shopType;//商店类型
        public int tag;//分页tag
        
        //二级界面选中物品信息
        public int shopId;//物品商店id
        public int currencyId;//商店货币类型 -1为公会资金
        public int price;//商店的价格
        public int goodsItemId;//物品道具id
        public int goodsItemCount;//物品道具数量

        public int hasBuyNum;//已购买数量
    }
    
    /// <summary>
    /// Prices here are in guild money (CostGuildMoney) rather than a currencyId.
    /// </summary>
    public class GuildShopData
    {
        //物品信息
        public int Idx;
        public EnumLimitBuyType Type;
        public int Count;
        public int CostGuildMoney;
        public int TagIndex;
        public bool isLocked;
        public int Num;
    }
}

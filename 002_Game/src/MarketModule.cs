/*
 * Caches how many times each system shop entry has been bought, as reported by the server. A limit
 * reply replaces the whole cache and a successful purchase reply overwrites one entry.
 * GetHasBuyNum reads the cache. SendSystemShopBuy only sends the request and leaves all updates to
 * those replies.
 */
using System.Collections.Generic;
using Google.Protobuf;
using Module.Guild;

public class MarketModule : Singleton<MarketModule>
{
    /// <summary>
    /// Lookups return the first entry whose shopId matches.
    /// </summary>
    private List<ShopBuyInfo> _buyInfos = new List<ShopBuyInfo>();

    public override void Dispose()
    {
    }

    public override void Init()
    {
        //系统商店限购次数询问回复
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DAILYSHOP_BUY_NUMBER,
            OnShopLimitBuyRes);
        //系统商店购买回复
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BUY_DAILY_SHOP_ITEM_ACK,
            OnSystemShopBuyRes);
    }

    private void OnShopLimitBuyRes(IMessage message)
    {
        // The cache is cleared before the null check, so a reply that does not cast leaves it
        // empty rather than stale.
        _buyInfos.Clear();
        var buyInfo = message as NetCmd.MallBuyNumberInfo;
        if (buyInfo == null) return;
        foreach (var shopInfo in buyInfo.BuyShopInfo)
        {
            UpdateShopBuyInfo(shopInfo.ShopID, shopInfo.Num);
        }
    }

    private void OnSystemShopBuyRes(IMessage message)
    {
        var proto = message as NetCmd.BuyDailyShopItem;
        // A tip is shown for every result code, success included, under a language id built from
        // the code; for example, Res 3 gives "NpcShopBuyError_3".
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"NpcShopBuyError_{proto.Res}");
        if (proto.Res == 0)
        {
            // Limitbuy replaces the stored bought count rather than adding to it.
            UpdateShopBuyInfo(proto.Id, proto.Limitbuy);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnBuyShopRet);
        }
    }

    private void UpdateShopBuyInfo(int shopId, int buyNum)
    {
        bool isUpdate = false;
        // There is no break, so every entry with this id is overwritten. A new entry is appended
        // only when none matches.
        foreach (var data in _buyInfos)
        {
            if (data.shopId == shopId)
            {
                data.hasBuyNum = buyNum;
                isUpdate = true;
            }
        }

        if (!isUpdate)
        {
            var item = new ShopBuyInfo();
            item.shopId = shopId;
            item.hasBuyNum = buyNum;
            _buyInfos.Add(item);
        }
    }

    public void SendSystemShopBuy(int shopId, int buyNum)
    {
        var req = new NetCmd.BuyDailyShopItem();
        req.Id = shopId;
        req.Num = buyNum;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_BUY_DAILY_SHOP_ITEM, req);
    }

    public int GetHasBuyNum(int shopId)
    {
        foreach (var data in _buyInfos)
        {
            if (data.shopId == shopId)
            {
                return data.hasBuyNum;
            }
        }

        // Unknown ids count as zero purchases, including before any limit reply has arrived.
        return 0;
    }
}

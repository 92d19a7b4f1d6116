/*
 * Connects the mysterious-merchant shop to the game server. It sends buy and turntable requests
 * through one command whose OptType field picks the action. On reply, a nonzero RetCode shows a
 * localized error. On success, the reply is routed by OptType to the matching PddShopModel update.
 * The full merchant data message is passed to the model without any check.
 */
using System.Collections.Generic;
using Google.Protobuf;

public class PddShopModule : Singleton<PddShopModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MYSTERIOUS_MERCHANT_DATA, OnMysteriousMerchantData);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MYSTERIOUS_MERCHANT_OPT_RESP, OnMysteriousMerchantOptResp);
    }
    
    private void OnMysteriousMerchantOptResp(IMessage message)
    {
        NetCmd.MysteriousMerchantOpt msg = message as NetCmd.MysteriousMerchantOpt;
        if (msg.RetCode!=0)
        {
            // The language key is built from the code, e.g. RetCode 3 looks up "PddShopErr_3".
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"PddShopErr_{msg.RetCode}");
            return;
        }

        // OptType 1 is a purchase, as set by SendBuyGoods, and only its ChangeData is forwarded;
        // any other value besides 2 is ignored.
        if (msg.OptType==1)
        {
            Singleton<PddShopModel>.Instance.OnMysteriousMerchantUpdate(msg.ChangeData);
        }
        else if (msg.OptType==2)//转盘
        {
            // The turntable update receives the whole reply rather than one field.
            Singleton<PddShopModel>.Instance.OnTurntableUpdate(msg);
        }
    }
    
    private void OnMysteriousMerchantData(IMessage msg)
    {
        var data= msg as NetCmd.MysteriousMerchantData;
        Singleton<PddShopModel>.Instance.OnMysteriousMerchantData(data);
    }

    public void SendBuyGoods(List<SelectedGoodsInfo> selectedGoodsList,uint couponId)
    {
        NetCmd.MysteriousMerchantOpt msg=new NetCmd.MysteriousMerchantOpt();
        msg.OptType=1;//购买
        // Each selected item becomes one entry; its int id and count are cast to uint, so negative
        // values wrap.
        for (var index = 0; index < selectedGoodsList.Count; index++)
        {
            var goodsInfo = selectedGoodsList[index];
            NetCmd.MysteriousMerchantGoodsData goodsData = new NetCmd.MysteriousMerchantGoodsData()
            {
                GoodsId = (uint)goodsInfo.goodsId,
                Count = (uint)goodsInfo.selectedNum,
            };
            msg.BuyGoodsList.Add(goodsData);
        }
        // The coupon id is sent with every purchase; the server interprets its value.
        msg.CouponId = couponId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_MYSTERIOUS_MERCHANT_OPT, msg);
    }

    public void SendTurntable()
    {
        NetCmd.MysteriousMerchantOpt msg=new NetCmd.MysteriousMerchantOpt();
        // No other fields are set; the server result comes back through
        // OnMysteriousMerchantOptResp.
        msg.OptType=2;//转盘
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_MYSTERIOUS_MERCHANT_OPT, msg);
    }
}

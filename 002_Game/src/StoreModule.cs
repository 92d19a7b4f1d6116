/*
 * Tracks how many times each shop item has been bought and sends purchase requests. Init routes
 * full count pushes to OnMallDataBack and purchase results to OnBuyMallItem. OnMallDataBack
 * replaces the whole table, while a successful purchase adds to one entry. Both paths broadcast
 * OnMallBuyShopAck so the UI can re-read GetLimitBuyCount.
 */
using Google.Protobuf;
using NetCmd;
using System;
using System.Collections.Generic;

public class StoreModule : Singleton<StoreModule>
{
    /// <summary>
    /// Maps ShopID to the number of times bought; a missing id reads as 0.
    /// </summary>
    Dictionary<int, int> _dicStoreBuyCount = new();
    public override void Init()
    {
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_MALL_BUY_SHOP, OnBuyMallItem);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_SHOP_BUY_NUMBER, OnMallDataBack);
        InitData();
    }

    /// <summary>
    /// 初始化 - 商城相关
    /// </summary>
    public void InitData()
    {
        _dicStoreBuyCount.Clear();
    }
    /// <summary>
    /// UI请求购买列表
    /// </summary>
    public void SendMallList()
    {
        // Sends an empty request; the reply arrives as S_SHOP_BUY_NUMBER and is handled by
        // OnMallDataBack.
        MallBuyNumberInfo msg = new MallBuyNumberInfo();
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SHOP_BUY_NUMBER, msg);
    }
    /// <summary>
    /// 获取商城列表
    /// </summary>
    /// <param name="obj"></param>
    private void OnMallDataBack(IMessage obj)
    {
        MallBuyNumberInfo msg = obj as MallBuyNumberInfo;
        if (msg != null)
        {
            // The table is rebuilt from scratch; a ShopID repeated in the push keeps its last Num.
            _dicStoreBuyCount.Clear();
            foreach (var item in msg.BuyShopInfo)
            {
                if (_dicStoreBuyCount.ContainsKey(item.ShopID))
                {
                    _dicStoreBuyCount[item.ShopID] = item.Num;
                }
                else
                {
                    _dicStoreBuyCount.Add(item.ShopID, item.Num);
                }
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnMallBuyShopAck);
        }
    }
    /// <summary>
    /// 购买商城道具
    /// </summary>
    /// <param name="shopId"></param>
    /// <param name="buyCount"></param>
    /// <param name="moneyType"></param>
    public void SendBuyMallItem(int shopId, int buyCount, int moneyType, int correspondingId, bool isCheckItemCount = true)
    {
        MallBuyShop req = new MallBuyShop();
        req.ShopID = shopId;
        req.BuyNum = buyCount;
        req.MoneyType = moneyType;
        req.CorrespondingId = correspondingId;

        if (isCheckItemCount)
        {
            //获取填写的商品数量
            ShoppingMeta data = Singleton<DaoManager>.Instance.Query(DBName.ShoppingDB, shopId) as ShoppingMeta;
            // The total is the second ':' field of Cost times buyCount, so "a:50" bought 3 times
            // gives 150. The request is sent from the callback passed to CheckItemCount.
            int money = int.Parse(data.Cost.Split(":")[1]) * buyCount;
            Singleton<ItemModel>.Instance.CheckItemCount(moneyType, money, () => { MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_MALL_BUY_SHOP, req); });
        }
        else
        {
            // Skips the local currency check and sends immediately.
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_MALL_BUY_SHOP, req);
        }
        
    }
    /// <summary>
    /// 返回道具购买结果
    /// </summary>
    /// <param name="obj"></param>
    private void OnBuyMallItem(IMessage obj)
    {
        MallBuyShop msg = obj as MallBuyShop;
        if (msg != null)
        {
            //0购买成功
            if (msg.Ret == 0)
            {
                // Only this success branch updates the count. Any other Ret shows the tip key
                // "StoreBuyErr_" plus Ret, so Ret 2 gives "StoreBuyErr_2".
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Store_2");
                // 0 购买成功  1  钱不够 2 没有次数  3 普通商会次数不足   4 探索商会次数不足  5精英商会次数不足です  6 英雄商会次数不足  7 称号不符合需求   8 行会科技不满足要求
                if (_dicStoreBuyCount.ContainsKey(msg.ShopID))
                {
                    // Adds BuyNum on top of the count from the last full push.
                    _dicStoreBuyCount[msg.ShopID] = _dicStoreBuyCount[msg.ShopID] + msg.BuyNum;
                }
                else
                {
                    _dicStoreBuyCount.Add(msg.ShopID, msg.BuyNum);
                }
                // The flag is always true here because this branch runs only when Ret is 0.
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnMallBuyShopAck, msg.Ret == 0);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("StoreBuyErr_" + msg.Ret.ToString());
            }
        }
    }
    /// <summary>
    /// 获得商品已购买次数
    /// </summary>
    /// <param name="shopId"></param>
    /// <returns></returns>
    public int GetLimitBuyCount(int shopId)
    {
        if (_dicStoreBuyCount.ContainsKey(shopId))
        {
            return _dicStoreBuyCount[shopId];
        }
        return 0;
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    public void Clear()
    {   
        _dicStoreBuyCount.Clear();
    }

    public override void Dispose()
    {
    }
}

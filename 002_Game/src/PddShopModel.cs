/*
 * Holds the client state of a discount shop activity. This covers which activity and shop are
 * running, the remaining turntable spins, owned coupons, per-goods purchase counts and purchase
 * limits. IsOpen picks the active activity from config and server time and stores its ids. Server
 * messages then either replace the coupon, purchase and limit data in full or merge changes into
 * it. Helpers price purchases from owned coupons and read counts, and red point 119 shows while
 * spins remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using NetCmd;


public class PddShopModel : Singleton<PddShopModel>
{
    /// <summary>
    /// Set by IsOpen from the first active PDDDB row and left unchanged when none is active.
    /// </summary>
    private int _shopId;
    private int _actId;
    private int _actEndTime;
    private uint _remainTurnNum;
    /// <summary>
    /// Keyed by coupon id; the values are changed in place by partial updates.
    /// </summary>
    private Dictionary<uint, CouponInfo> _couponInfos = new Dictionary<uint, CouponInfo>();
    private Dictionary<uint, PddShopBuyInfo> _buyInfos=new Dictionary<uint, PddShopBuyInfo>();
    private Dictionary<uint, uint> _limitInfo = new Dictionary<uint, uint>();

    public override void Dispose()
    {
    }

    public override void Init()
    {
        // Registers red point 119 for this function, with HasRed as its check.
        RedManager.Instance.AddRedPointFun(119, HasRed, EnumFunctionId.PddShop);
    }

    public void Clear()
    {
        _shopId = 0;
        _actId = 0;
        _actEndTime = 0;
        _remainTurnNum = 0;
        _couponInfos.Clear();
        _buyInfos.Clear();
        _limitInfo.Clear();
    }

    private bool HasRed()
    {
        return RemainTurnNum != 0;
    }

    /// <summary>
    /// Scans PDDDB rows in order and considers only rows whose open date is not before the server
    /// open day. The first row whose window contains server time (start inclusive, end exclusive)
    /// sets the ids and end time and returns true.
    /// </summary>
    public bool IsOpen()
    {
        var metas = DaoManager.Instance.QueryAll(DBName.PDDDB);
        var serverOpenTime = TimeManager.Instance.GetServerOpenDayTime();
        var starttime = 0;
        var endtime = 0;
        var ServerTime = TimeManager.Instance.ServerTimeSecInt;
        for (var j = 0; j < metas.Count; j++)
        {
            var meta = metas[j] as PDDMeta;
            var StartTimevalue = TimeManager.Instance.ConvertDateStrToStamp(meta.OpenTimevalue);
            if (serverOpenTime <= StartTimevalue)
            {
                TimeManager.Instance.CheckActivityIsOpen(meta.timetype, meta.timevalue);
                TimeManager.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref starttime, ref endtime);
                if (starttime <= ServerTime && endtime > ServerTime)
                {
                    _shopId = meta.ShopId;
                    _actId = meta.ID;
                    _actEndTime = endtime;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Other shop types get an empty string.
    /// </summary>
    public string GetMoneyName(PddShopType shopType)
    {
        switch (shopType)
        {
            case PddShopType.Voucher:
                return ToolManager.Instance.GetItemNameById(2);
            case PddShopType.BindVoucher:
                return ToolManager.Instance.GetItemNameById(1);
        }

        return "";
    }

    /// <summary>
    /// Lists one entry per owned copy, so a coupon with count 3 appears three times. Copies that
    /// meet curPrice are appended first, then the whole list is sorted by Order. With the default
    /// of 0, only coupons with QualifyPrice 0 or less count as usable.
    /// </summary>
    public List<PDDCouponMeta> GetCouponInfos(int curPrice = 0)
    {
        List<PDDCouponMeta> toUseReduce = new List<PDDCouponMeta>();
        List<PDDCouponMeta> canNotUseReduce = new List<PDDCouponMeta>();
        foreach (var info in _couponInfos.Values)
        {
            var meta = DaoManager.Instance.Query(DBName.PDDCouponDB, (int)info.couponId, true) as PDDCouponMeta;
            bool canUseReduce = curPrice >= meta.QualifyPrice;
            if (info.count >= 1)
            {
                for (int i = 0; i < info.count; i++)
                {
                    if (canUseReduce)
                    {
                        toUseReduce.Add(meta);
                    }
                    else
                    {
                        canNotUseReduce.Add(meta);
                    }
                }
            }
        }

        toUseReduce.AddRange(canNotUseReduce);
        toUseReduce.Sort((a, b) => a.Order.CompareTo(b.Order));
        
        return toUseReduce;
    }

    public long GetTodayRechargeNum()
    {
        return HeroModel.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
    }

    public int ShopId => _shopId;

    public int ActId => _actId;

    public int ActEndTime => _actEndTime;

    public uint RemainTurnNum => _remainTurnNum;

    /// <summary>
    /// Replaces the spin count, coupons, purchases and limits in full. Ids must be unique within
    /// each list, since Dictionary.Add throws on a repeated key. Zero-count coupons are kept here.
    /// </summary>
    public void OnMysteriousMerchantData(MysteriousMerchantData data)
    {
        _remainTurnNum = data.RemainTurnNum;
        _couponInfos.Clear();
        foreach (var couponData in data.CouponData)
        {
            _couponInfos.Add(couponData.CouponId, new CouponInfo()
            {
                couponId = couponData.CouponId, 
                count = couponData.Count
            });
        }

        _buyInfos.Clear();
        foreach (var goodsData in data.GoodsData)
        {
            _buyInfos.Add(goodsData.GoodsId,new PddShopBuyInfo()
            {
                goodsId = goodsData.GoodsId,
                hasBuyCount = goodsData.Count
            });
        }

        _limitInfo.Clear();
        foreach (var limitData in data.LimitData)
        {
            _limitInfo.Add(limitData.GoodsId, limitData.Count);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPddShopInfoUpdate);
        RedManager.Instance.UpdateRedType(119);
    }

    /// <summary>
    /// Partial update: coupons merge through UpdateCouponInfos and purchase counts are set or added
    /// per goods id. The spin count and limits stay as they were, and the red point is not
    /// refreshed.
    /// </summary>
    public void OnMysteriousMerchantUpdate(MysteriousMerchantData data)
    {
        UpdateCouponInfos(data);
        for (int i = 0; i < data.GoodsData.Count; i++)
        {
            var goodsData = data.GoodsData[i];
            if (_buyInfos.TryGetValue(goodsData.GoodsId,out var info))
            {
                info.hasBuyCount = goodsData.Count;
            }
            else
            {
                _buyInfos.Add(goodsData.GoodsId,new PddShopBuyInfo()
                {
                    goodsId = goodsData.GoodsId,
                    hasBuyCount = goodsData.Count
                });
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPddShopInfoUpdate);
    }

    /// <summary>
    /// Applies a spin result: stores the new spin count, merges coupon changes and sends the won
    /// coupon id with the event.
    /// </summary>
    public void OnTurntableUpdate(MysteriousMerchantOpt data)
    {
        _remainTurnNum = data.ChangeData.RemainTurnNum;
        UpdateCouponInfos(data.ChangeData);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPddTurnTableUpdate, data.CouponId);
        RedManager.Instance.UpdateRedType(119);
    }

    /// <summary>
    /// Counts are absolute, not deltas. A count of 0 removes a known coupon, a positive count
    /// replaces or adds one, and 0 for an unknown coupon is ignored.
    /// </summary>
    private void UpdateCouponInfos(NetCmd.MysteriousMerchantData data)
    {
        for (int i = 0; i < data.CouponData.Count; i++)
        {
            var couponData = data.CouponData[i];
            if (_couponInfos.TryGetValue(couponData.CouponId, out var info))
            {
                if (couponData.Count == 0)
                {
                    _couponInfos.Remove(couponData.CouponId);
                }
                else
                {
                    info.count = couponData.Count;
                }
            }
            else if(couponData.Count > 0)
            {
                _couponInfos.Add(couponData.CouponId,new CouponInfo()
                {
                    couponId = couponData.CouponId,
                    count = couponData.Count
                });
            }
        }
    }

    /// <summary>
    /// Gives the best single discount for a price: the largest RebatePrice among owned coupons
    /// whose QualifyPrice is at most curPrice. With price 100 and coupons (qualify 50, rebate 10)
    /// and (qualify 120, rebate 30), it returns 10. With no eligible coupon it returns 0.
    /// </summary>
    public int GetCouPonMostReducePrice(int curPrice)
    {
        var reducePrice = 0;
        foreach (var info in _couponInfos.Values)
        {
            if (info.count > 0)
            {
                var meta = DaoManager.Instance.Query(DBName.PDDCouponDB, (int)info.couponId, true) as PDDCouponMeta;
                if (meta.QualifyPrice <= curPrice && reducePrice < meta.RebatePrice)
                {
                    reducePrice = meta.RebatePrice;
                }
            }
        }

        return reducePrice;
    }

    /// <summary>
    /// 0 when the goods has no purchase record.
    /// </summary>
    public int GetHasBuyNum(int goodsId)
    {
        if (_buyInfos.TryGetValue((uint)goodsId,out var info))
        {
            return (int)info.hasBuyCount;
        }

        return 0;
    }

    /// <summary>
    /// 0 when no limit was sent for the goods.
    /// </summary>
    public int GetLimitNum(int goodsId)
    {
        if (_limitInfo.TryGetValue((uint)goodsId,out var limit))
            return (int)limit;

        return 0;
    }
}

public class SelectedGoodsInfo
{
    public int selectedNum;
    public int price;
    public int goodsId;
    public int goodsNum;
    public int itemId;
};

/// <summary>
/// Bundles the chosen shop type with its selected goods; the list starts empty rather than null.
/// </summary>
public class PddShopSettleMentParam
{
    public PddShopType shopType;
    public List<SelectedGoodsInfo> selectedGoodsList = new List<SelectedGoodsInfo>();
}

/// <summary>
/// Owned copies of one coupon; UpdateCouponInfos overwrites count in place.
/// </summary>
public class CouponInfo
{
    public uint couponId;
    public uint count;
}

/// <summary>
/// Purchase count of one goods item; OnMysteriousMerchantUpdate overwrites it in place.
/// </summary>
public class PddShopBuyInfo
{
    public uint goodsId;
    public uint hasBuyCount;
}

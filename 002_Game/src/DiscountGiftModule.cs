/*
 * Tracks per-gift purchase counts for discount gifts and derives the open state and end time from
 * config rows. Each info message from the server replaces every stored count and broadcasts
 * DiscountGiftChange. Purchase requests go out through SendBuyDiscount, and the reply only shows a
 * tip. IsFunOpen and GetActEndTime read the rows that DiscountGiftDao reports as open, not the
 * stored counts.
 */
using Google.Protobuf;
using NetCmd;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DiscountGiftModule : Singleton<DiscountGiftModule>
{
    /// <summary>
    /// key 即对应meta里的objectId
    /// </summary>
    Dictionary<int, DiscountGiftData> _discountDatas = new Dictionary<int, DiscountGiftData>();

    public override void Dispose()
    {
        
    }

    public void Clear()
    {
        _discountDatas.Clear();
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DISCOUNT_GIFT_INFO, OnDiscountGiftInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_DISCOUNT_GIFT_ACK, OnDiscountGiftAck);
        // Registers red point id 58 for the DiscountGift function.
        Singleton<RedManager>.Instance.AddRedPointFun(58, HasRed, EnumFunctionId.DiscountGift);
    }

    public bool HasRed()
    {
        //当前禁用
        return false;
    }

    /// <summary>
    /// True only for a known gift with buyNum below maxNum. For example, 2 of 3 bought gives true
    /// and 3 of 3 gives false; unknown ids give false.
    /// </summary>
    private bool CheckDisountGift(int id)
    {
        DiscountGiftData discountGiftData;
        if (_discountDatas.TryGetValue(id, out discountGiftData))
        {
            if(discountGiftData.buyNum < discountGiftData.maxNum) return true;
        }
        return false;
    }

    public bool IsFunOpen()
    {
        // Open when at least one config row is reported open.
        return (Singleton<DaoManager>.Instance.GetDao(DBName.DiscountGiftDB) as DiscountGiftDao).QueryAllOpend().Count > 0;
    }

    private void OnDiscountGiftAck(IMessage message)
    {
        DiscountGiftBuyAck buyReply = message as DiscountGiftBuyAck;
        // Every reply, including success, shows a tip keyed "DiscountGift_Error_" + Ret, and
        // stored counts are not changed.
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DiscountGift_Error_" + buyReply.Ret.ToString());
    }

    private void OnDiscountGiftInfo(IMessage message)
    {
        // Clearing first means gifts missing from the message disappear. If an id repeats, the
        // indexer keeps the last entry.
        _discountDatas.Clear();
        DiscountGiftInfo discountGiftInfo = message as DiscountGiftInfo;
        for (int i = 0; i < discountGiftInfo.Giftslist.Count; i++)
        {
            SingleDiscountGift singleDiscountGift = discountGiftInfo.Giftslist[i];
            DiscountGiftData discountGiftData = new DiscountGiftData();
            discountGiftData.id = singleDiscountGift.Id;
            discountGiftData.buyNum = singleDiscountGift.Buynum;
            discountGiftData.maxNum = singleDiscountGift.Maxnum;
            _discountDatas[singleDiscountGift.Id] = discountGiftData;
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.DiscountGiftChange);
    }

    public void SendBuyDiscount(int id)
    {
        DiscountGiftBuyAck discountGiftBuyAck = new DiscountGiftBuyAck();
        discountGiftBuyAck.Id = id;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_BUY_DISCOUNT_GIFT, discountGiftBuyAck, 0);
    }

    public int GetDiscountBuyNum(int id)
    {
        DiscountGiftData discountGiftData;
        if (_discountDatas.TryGetValue(id, out discountGiftData))
        {
            // Unknown gifts report 0 purchases.
            return discountGiftData.buyNum;
        }
        return 0;
    }

    /// <summary>
    /// Uses only the first open row, and returns 0 when there is none. SeasonDay rows take the
    /// second value from ConvertActivityOpenTime. Other rows take the server open-day time plus
    /// OpendayEnd days of 86400 seconds, so OpendayEnd 7 adds 604800. DateTime rows then keep the
    /// earlier of that sum and their converted second value.
    /// </summary>
    public int GetActEndTime()
    {
        int endTimestamp = 0;

        int closeTimestamp = 0;

        List<DiscountGiftMeta> metaList = (Singleton<DaoManager>.Instance.GetDao(DBName.DiscountGiftDB) as DiscountGiftDao).QueryAllOpend();

        if (metaList.Count > 0)
        {
            DiscountGiftMeta meta = metaList[0];

            if (meta.timetype == EnumTimeType.SeasonDay)
            {
                int remainingTime1 = 0;
                int remainingTime2 = 0;

                Singleton<TimeManager>.Instance.ConvertActivityOpenTime(
                            meta.timetype, meta.timevalue, ref remainingTime1, ref remainingTime2);

                closeTimestamp = remainingTime2;
            }
            else
            {
                closeTimestamp = Singleton<TimeManager>.Instance.GetServerOpenDayTime() + meta.OpendayEnd * 86400;

                if (meta.timetype == EnumTimeType.DateTime)
                {
                    int remainingTime1 = 0;
                    int remainingTime2 = 0;

                    Singleton<TimeManager>.Instance.ConvertActivityOpenTime(
                                meta.timetype, meta.timevalue, ref remainingTime1, ref remainingTime2);

                    closeTimestamp = Mathf.Min(closeTimestamp, remainingTime2);
                }
            }

            endTimestamp = closeTimestamp;
        }

        return endTimestamp;
    }
}

public class DiscountGiftData
{
    public int id;                       //Id
    public int buyNum;                      //今日已购买次数
    public int maxNum;                            //今日最大购买次数
}

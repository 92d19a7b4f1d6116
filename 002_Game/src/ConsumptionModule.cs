/*
 * Tracks which days of the limited special-gift activity have been claimed and whether the
 * activity window is open, using the SpecialGift table and the hero's Attr_SpecialGiftNum
 * property. The server's info message replaces the claimed set, and the reward reply adds one
 * claimed entry; both tell the UI to refresh. IsOpen also stores the window bounds, which
 * GetOpenTime, GetCloseTime and DurationTime then return, so it must run before those are read.
 * The red point is refreshed when the progress property changes and when the info message arrives.
 */
using Google.Protobuf;
using NetCmd;
using System.Collections.Generic;

public class ConsumptionModule : Singleton<ConsumptionModule>
{
    /// <summary>
    /// A key that is present and true means that day's reward has been claimed; absent keys count
    /// as unclaimed.
    /// </summary>
    Dictionary<int, bool> getPrizeDict;
    private int startTime;
    private int closeTime;

    public override void Dispose()
    {
    }

    public override void Init()
    {
        // The map must be created here before any handler runs, since the handlers and Clear use
        // it without a null check.
        getPrizeDict = new Dictionary<int, bool>();
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SPECIAL_GIFT_ACK, OnConsumptionAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SPECIAL_GIFT_INFO, OnConsumptionInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_SpecialGiftNum, UpdateRed);
    }

    public void Clear()
    {
        ClearData();
    }

    private void UpdateRed(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedType.LimitConsumption);
    }

    /// <summary>
    /// The window comes from the first config row's time type and value; the bounds are inclusive,
    /// so the activity is open at exactly startTime and closeTime.
    /// </summary>
    public bool IsOpen()
    {
        List<IMeta> metaList = GetAllCfgData();
        if (metaList.Count == 0)
        {
            return false;
        }
        SpecialGiftMeta smeta = metaList[0] as SpecialGiftMeta;
        if (smeta == null)
            return false;

        Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)smeta.TimeType, smeta.TimeValue, ref startTime, ref closeTime);
        int nowTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (nowTime < startTime || nowTime > closeTime)
        {
            return false;
        }
        return true;
    }

    public int GetOpenTime()
    {
        return startTime;
    }
    public int GetCloseTime()
    {
        return closeTime;
    }

    public List<IMeta> GetAllCfgData()
    {
        return Singleton<DaoManager>.Instance.QueryAll(DBName.SpecialGiftDB);
    }

    /// <summary>
    /// Claimable when the day is not yet claimed and the progress property has reached the row's
    /// Num.
    /// </summary>
    public bool CheckRecharge(SpecialGiftMeta giftMeta)
    {
        if (IsConsumptionGetPrize(giftMeta.Day))
        {
            return false;
        }
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SpecialGiftNum) >= giftMeta.Num;
    }

    private void ClearData()
    {
        getPrizeDict.Clear();
        startTime = 0;
        closeTime = 0;
    }

    public bool IsConsumptionGetPrize(int day)
    {
        if (!getPrizeDict.ContainsKey(day))
        {
            return false;
        }
        return getPrizeDict[day];
    }

    /// <summary>
    /// Returns true for an empty table too, since there is no day left to check.
    /// </summary>
    public bool IsGetAllPrize()
    {
        var list = GetAllCfgData();
        for (int i = 0; i < list.Count; i++)
        {
            if (!IsConsumptionGetPrize((list[i] as SpecialGiftMeta).Day))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Stays 0 until IsOpen has filled the window.
    /// </summary>
    public int DurationTime()
    {
        return closeTime - startTime;
    }

    public void SendGetPrize(int day)
    {
        SpecialGift giftReq = new SpecialGift();
        // The day is sent as the gift Id, which is why claimed state is keyed by day and by Id
        // alike.
        giftReq.Id = day;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SPECIAL_GIFT_REWRAD, giftReq);
    }

    private void OnConsumptionAck(Google.Protobuf.IMessage message)
    {
        SpecialGift gift = message as SpecialGift;
        // Only a zero result marks the gift as claimed; the tip and the UI refresh happen for any
        // result.
        if (gift.Ret == 0)
        {
            if (!getPrizeDict.ContainsKey(gift.Id))
            {
                getPrizeDict.Add(gift.Id, true);
            }
            else
            {
                getPrizeDict[gift.Id] = true;
            }
        }
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get(string.Format("Consumption_Error_{0}", gift.Ret)));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.LimitConsumption);
    }

    /// <summary>
    /// Every gift in the list counts as claimed; the map is cleared first so the list fully
    /// replaces the old state.
    /// </summary>
    private void OnConsumptionInfo(IMessage message)
    {
        getPrizeDict.Clear();
        SpecialGiftInfo info = message as SpecialGiftInfo;
        for (int i = 0; i < info.SpecialGiftlist.Count; i++)
        {
            SpecialGift gift = info.SpecialGiftlist[i];
            if (!getPrizeDict.ContainsKey(gift.Id))
            {
                getPrizeDict.Add(gift.Id, true);
            }
            else
            {
                getPrizeDict[gift.Id] = true;
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.LimitConsumption);
        Singleton<RedManager>.Instance.UpdateRedType(RedType.LimitConsumption);
    }
}

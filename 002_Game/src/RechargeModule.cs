/*
 * Client-side cache and message router for paid features: first charge, daily and time-limited
 * cumulative recharge rewards, growth funds, month and week cards, privilege packages, daily gifts
 * and a weekend lottery. Init registers server message handlers and property listeners. Each
 * handler casts the incoming protobuf message, replaces its cached list or dictionary, then asks
 * RedManager to recompute a red-dot type and broadcasts a UI event so open views refresh. The
 * Check and Is methods are polled by red-dot and UI code and combine those caches with DaoManager
 * config tables and HeroModel player properties. Send methods only build and send a request; the
 * result comes back later through the matching handler.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using NetCmd;
using UnityEngine;
using Debug = UnityEngine.Debug;
/// <summary>
/// The caches in this class are filled by the handlers that Init registers, so before Init runs and
/// the server replies, every query here sees empty lists and returns false, 0 or null.
/// </summary>
public class RechargeModule : Singleton<RechargeModule>
{
    /// <summary>
    /// Charge gear entries from the charge-gift notify. The whole list is replaced on each notify,
    /// and GearIsCharge searches it linearly.
    /// </summary>
    public List<ChargeGearID> Rechargelist = new List<ChargeGearID>();
    /// <summary>
    /// Month and week card details keyed by card Type. Only entries with Type &gt; 0 are stored.
    /// FuncCheckWeekCardDailyReward reads type 1 and FuncBigCardDailyReward reads type 2.
    /// </summary>
    public Dictionary<int, MonthCardListNotify.Types.Detail> MonthCardInfoDict = new Dictionary<int, MonthCardListNotify.Types.Detail>();
    /// <summary>
    /// Daily recharge rewards already claimed. Each Num is matched against a DailyChargeMeta.Reward
    /// threshold in CheckGetState to tell claimed tiers from open ones.
    /// </summary>
    private List<DailyRecharges> adduplist = new List<DailyRecharges>();
    /// <summary>
    /// Growth fund batches keyed by batch Type and rebuilt from scratch on each list response.
    /// Types inside one response must be unique, because Dictionary.Add throws on a repeated key.
    /// </summary>
    private Dictionary<int, GrowthFundBatch> GrowthFundList = new Dictionary<int, GrowthFundBatch>();

    /// <summary>
    /// Stays true until the first privilege list arrives. This keeps the initial full list sent
    /// after login from being taken as a fresh purchase.
    /// </summary>
    public bool isFirstReceiveInfo = true;
    /// <summary>
    /// Raw privilege entries from the server. Id indexes PrivilegeV3DB, and ExpiredTime is in
    /// server seconds, where 0 is treated as never expiring by InitPrivilege and IsCanBuyShopItem.
    /// </summary>
    public List<PrivilegeInfo> privilegeList = new List<PrivilegeInfo>();

    /// <summary>
    /// Holds the timer most recently returned by DelayDoByTime. Each entry with a future expiry
    /// schedules its own timer, and this field keeps only the last one.
    /// </summary>
    private Timer privilegeTimer;
    /// <summary>
    /// Latched red-dot flag set when OnPrivilegeList detects a newly added privilege. IsPrivileRed
    /// returns true while it is set, and no method in this class sets it back to false.
    /// </summary>
    public bool oncePrivilegeRed;

    /// <summary>
    /// Maps "playerId_rechargeId" to the server second at which that recharge option becomes usable
    /// again.
    /// </summary>
    private Dictionary<string, int> _dicRechargeTimestamp = new Dictionary<string, int>();
    /// <summary>
    /// Added to the current server time whenever a recharge is allowed. For example, at time 1000
    /// the key is blocked until 1060.
    /// </summary>
    private int _timestampCD = 60;//充值游戏币时间戳倒计时(秒)

    /// <summary>
    /// Per-name privilege totals summed over the active entries of privilegeList. The name differs
    /// from that list only by letter case.
    /// </summary>
    private Dictionary<string, int> PrivilegeList = new Dictionary<string, int>();

    /// <summary>
    /// 是否可以充值
    /// </summary>
    public bool IsCanRechargeForTimestap(int rechargeId, bool showTips = true)
    {
        // This is not a pure query, because returning true also starts or restarts the cooldown.
        // Trace: the first call at t=1000 stores 1060 and returns true; a call at 1030 finds 1060
        // > 1030, returns false and shows a 30-second tip; a call at 1060 is allowed again and
        // stores 1120.
        bool result = false;
        // Including the player ID keeps cooldowns of different accounts in one session from
        // colliding.
        string rechargeKey = $"{Singleton<HeroModel>.Instance.GetPlayerId()}_{rechargeId}";
        int time = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (_dicRechargeTimestamp.TryGetValue(rechargeKey, out int cdTime))
        {
            if (cdTime > time)
            {
                result = false;
            }
            else
            {
                _dicRechargeTimestamp[rechargeKey] = time + _timestampCD;
                result = true;
            }
        }
        else
        {
            _dicRechargeTimestamp.Add(rechargeKey, time + _timestampCD);
            result = true;
        }
        if (showTips && !result)
        {
            // result is false only on the branch where the key was found, so cdTime holds the
            // stored end time here, and cdTime - time is the remaining wait.
            string timeStr = Singleton<TimeManager>.Instance.FormatSecToTimeStr(cdTime - time);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Global_CDRecharge", timeStr));
        }

        return result;
    }


    public override void Init()
    {
        // The private handlers below are reached only through the registrations in this method.
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_FIRST_CHARGE_REWARD_STATE, OnFirstChargeNtf);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_FIRSTRECHARGE_ACK, OnFirstChargeAck);
        //充值礼包
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_CHARGE_GIFT, OnChargeGiftNtf);
        //月卡
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_MONTHCARD_GET_LIST_RES, OnMonthCardInfoNtf);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_MONTHCARD_GET_PRIZE_RES, OnMonthCardRewardAck);

        //微信渠道月卡和每日礼遇
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PRIVILEGE_GETPRIZE_ACK, OnPrivilegePrizeAck);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PRIVILEGE_GETBUFF_ACK, OnGetBuffAck);
        // IsPrivileRed becomes the evaluator for the privilege red dot, so every
        // UpdateRedType(RedType.Type_Privilege) call runs it.
        Singleton<RedManager>.Instance.AddRedPointFun((int)SubFuncType.ST_RechargePrivilege, IsPrivileRed, EnumFunctionId.Privilege);
        // A change to the claimed-prize property re-evaluates the privilege red dot, because
        // IsHaveGetPrivilegeRed depends on that property.
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_PrivilegeV3_GetPrize, NotifyPriviledRedUpdate);

        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_PRIVILEGE_LIST, OnPrivilegeList);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_GETFREEPRIVILEGE_ACK, OnGetFreeAck);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_PrivilegeV3_GotBuffNum,
            NotifyPriviledRedUpdate);

        // The FunctionUnlockDB row for Privilege must exist, since Level is read from the as-cast
        // result without a check. Its unlock level is registered so the red dot is recomputed when
        // the player reaches it.
        var openMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)EnumFunctionId.Privilege) as FunctionUnlockMeta;
        HashSet<int> necessaryParam = new HashSet<int>();
        necessaryParam.Add(openMeta.Level);

        Singleton<RedManager>.Instance.AddRedTypeUpdateLevels(RedType.Type_Privilege, necessaryParam);

        //充值礼包每日充值红点逻辑
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_DAILY_RECHARGE_INFO, OnAddUpInfo);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_DAILY_RECHARGE_ACK, OnAddUpAck);

        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_GROWTHFUND_GET_LIST_RES, GetGrowthFundListAck);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_GROWTHFUND_GET_PRIZE_RES, GetGrowthFundPrizeAck);

        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_DAILY_GIFT_INFO, OnDailyGiftInfo);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_DAILY_GIFT_ACK, OnDailyGiftReward);

        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_TIMELIMIT_RECHARGE_INFO, OnLimitAddUpInfo);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_TIMELIMIT_RECHARGE_ACK, OnLimitAddUpIAck);

        //狂欢周末
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_WEEKENDTURN_V2_ACKACK, WeekExtractBackV2);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_WEEKENDTURN_DRAWLIST_V2_ACK, WeekExtractAwardBack);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_WEEKEND_REWARD_V2_REQ, WeekExtractNodeAwardBack);
        // A change in total recharge re-runs the visibility check behind IsWeChatVipShow.
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_RechargeTotalRMB, OnRechargeTotalRMB);

    }

    #region 首充
    /// <summary>
    /// The first-charge state is not cached here; it is handed straight to FirstChargeModel.
    /// </summary>
    private void OnFirstChargeNtf(IMessage msg)
    {
        FirstChargeDirPurDate data = msg as FirstChargeDirPurDate;
        Singleton<FirstChargeModel>.Instance.SetData(data);
    }
    /// <summary>
    /// 领取首充奖励
    /// </summary>
    /// <param name="day">天数</param>
    public void SendGetFirstReward(int day)
    {
        // Gears carries the day index the caller passes in, and State marks the request as a
        // receive action.
        FirstChargeDirPur sendMsg = new FirstChargeDirPur();
        sendMsg.Gears = day;
        sendMsg.State = (int)FirstChargeState.Type_receive;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_FIRST_CHARGE_REWARD, sendMsg);
    }
    private void OnFirstChargeAck(IMessage message)
    {
        NetCmd.FirstChargeAck proto = message as NetCmd.FirstChargeAck;
        if (proto != null)
        {
            // On Ret 0 the function-open info for FirstCharge is refreshed, so its entry can
            // update its visibility after the claim. Any other Ret is formatted into the error
            // tip.
            if (proto.Ret == 0)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FirstCharge);
                Singleton<FunOpenManager>.Instance.UpdateFunOpenInfo(EnumFunctionId.FirstCharge, false, true);
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FirstRechargeError_0"));
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(string.Format(LanguageManager.Get("FirstRechargeError_1"), proto.Ret));
            }
        }
    }
    #endregion

    #region 微信渠道月卡 和 每日礼遇
    private void OnGetBuffAck(IMessage message)
    {
        // The result code picks the localization key PrivilegeProtoTips_{Res}, so each possible
        // Res needs a matching text entry.
        PriVilegeGetPrize proto = message as PriVilegeGetPrize;
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"PrivilegeProtoTips_{proto.Res}"));
    }

    private void OnGetFreeAck(IMessage message)
    {
    }

    /// <summary>
    /// Timer callback scheduled by OnPrivilegeList. Expired entries stay in privilegeList; only
    /// their contribution to the per-name totals drops. Views are then told to refresh.
    /// </summary>
    private void ClearExpiredPrivilege()
    {
        for (int i = 0; i < privilegeList.Count; i++)
        {
            // ExpiredTime 0 is skipped here, so permanent entries are never removed.
            if (privilegeList[i].ExpiredTime != 0 && privilegeList[i].ExpiredTime <= Singleton<TimeManager>.Instance.ServerTimeSecInt)
            {
                if (((PrivilegeV3Meta)Singleton<DaoManager>.Instance.Query(DBName.PrivilegeV3DB, privilegeList[i].Id)).Privilege
                    is Dictionary<string, int> prvDict)
                {
                    foreach (KeyValuePair<string, int> pair in prvDict)
                    {
                        if (PrivilegeList.ContainsKey(pair.Key))
                        {
                            PrivilegeList.Remove(pair.Key);
                        }
                    }
                }
            }
        }

        // Rebuild the sums from the entries that are still active.
        InitPrivilege();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.PrivilgeInfoUpdate);
    }

    /// <summary>
    /// Each message carries the full list, and the cached list is replaced, not merged.
    /// </summary>
    private void OnPrivilegeList(IMessage message)
    {
        PrivilegeList proto = message as PrivilegeList;
        // After the first list, a longer list means something was added. The config row at the new
        // count, clamped to the last row, is checked. Example: with 3 cached entries, 4 received
        // and 10 config rows, row index 4 is read, and its RechargeID decides the flag.
        if (proto.Lst.Count > privilegeList.Count && !isFirstReceiveInfo)
        {
            List<IMeta> privilegeRelateTD = Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB);
            int index = Math.Clamp(proto.Lst.Count, 0, privilegeRelateTD.Count - 1);
            var newAddPrivilege = privilegeRelateTD[index] as PrivilegeV3Meta;
            if (isNewPrivilege(newAddPrivilege.RechargeID))
            {
                oncePrivilegeRed = true;
            }
        }

        // This is cleared only after the growth check above, so the first list in a session can
        // never raise oncePrivilegeRed.
        isFirstReceiveInfo = false;
        privilegeList.Clear();
        foreach (PrivilegeInfo privilegeInfo in proto.Lst)
        {
            privilegeList.Add(privilegeInfo);
            // Entries that are permanent or already expired get no timer. Example: expiry 5000 at
            // server time 4700 schedules ClearExpiredPrivilege after 300 seconds.
            if (privilegeInfo.ExpiredTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
            {
                int leftTime = privilegeInfo.ExpiredTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
                privilegeTimer = Singleton<TimeManager>.Instance.DelayDoByTime(leftTime, ClearExpiredPrivilege);
            }
        }

        // The totals are rebuilt before the red dot, storage request and UI broadcast so that all
        // of them read the new values.
        InitPrivilege();
        NotifyPriviledRedUpdate(null);
        Singleton<WarehouseModule>.Instance.SendStorageInfo();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.PrivilgeInfoUpdate);
    }
    #endregion
    //清数据
    public void Clear()
    {
        // Only month cards, the time-limited recharge cache and the weekend lottery are reset
        // here. Growth funds, daily claims, privileges and charge gears keep their contents until
        // their next server message.
        MonthCardInfoDict.Clear();
        ClearAddUpLimit();
        ClearCrazyWeekend();
    }
    #region 每日礼包

    private void OnDailyGiftInfo(IMessage message)
    {
        DailyGiftInfo info = message as DailyGiftInfo;
        // The daily gift state is kept in DailyGiftModel, not in this class.
        Singleton<DailyGiftModel>.Instance.SetData(info);
    }

    public void SendBuyGift(int gears)
    {
        DailyGifts data = new DailyGifts();
        data.Gears = gears;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_DAILY_GIFT_REWARD, data);
    }

    private void OnDailyGiftReward(IMessage message)
    {
        DailyGifts proto = message as DailyGifts;
        // Ret 0 shows a success tip and updates the model. Ret 5 opens an OK-only dialog instead
        // of a line tip. Any other code shows the tip keyed DailyGift_Error_{Ret}.
        if (proto.Ret == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DailyGift_Error_0"));
            Singleton<DailyGiftModel>.Instance.OnDailyGiftReward(proto);
        }
        else if (proto.Ret == 5)
        {
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("DailyGift_Error_5"), null, null,
                UIParamTipCheck.CtType.OnlyOk);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"DailyGift_Error_{proto.Ret}"));
        }
    }

    #endregion

    #region 成长基金

    /// <summary>
    /// Stops at the first fund type with a claimable entry. TypeID comes from the first meta of
    /// each group, so every group returned by GrowthFundModel must be non-empty.
    /// </summary>
    public bool CheckGrowthFundRewardAll()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GrowthFund, false))
            return false;
        bool ret = false;
        var datas = Singleton<GrowthFundModel>.Instance.GetGrowthFundMetaListAllType();
        for (int i = 0; i < datas.Count; i++)
        {
            ret = CheckGrowthFundRewardForType(datas[i][0].TypeID);
            if (ret)
            {
                break;
            }
        }

        return ret;
    }

    public bool CheckGrowthFundRewardForType(int type)
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GrowthFund, false))
            return false;
        GrowthFundBatch data = GetGetGrowthFund(type);
        if (data != null)
        {
            // Both the batch and at least one of its entries must be in the CanGet state; the
            // batch status is checked first.
            if (data.Status == (int)GrowthFundView.GrowthStatus.CanGet)
            {
                for (int j = 0; j < data.Lists.Count; j++)
                {
                    //有一个没领取就SHOW红点
                    if (data.Lists[j].Status == (int)GrowthFundView.GrowthStatus.CanGet)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The request has no payload, and the answer arrives in GetGrowthFundListAck.
    /// </summary>
    public void SendGetGrowthFundList()
    {
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_GROWTHFUND_GET_LIST_REQ);
    }

    private void GetGrowthFundListAck(IMessage message)
    {
        // Clearing first drops batches that the new response no longer contains.
        GrowthFundList.Clear();
        GrowthFundInfo ack = message as GrowthFundInfo;
        for (int i = 0; i < ack.Batchs.Count; i++)
        {
            GrowthFundList.Add(ack.Batchs[i].Type, ack.Batchs[i]);
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.CHARGE_GROWTHFUND_REFRESH);
        Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_GrowthFund);
    }

    public void SendGetGrowthFundPrize(int type, int id)
    {
        // Non-positive type or id values are dropped without sending anything or notifying the
        // caller.
        if (type > 0 && id > 0)
        {
            GetGrowthFundPrize req = new GetGrowthFundPrize();
            req.Type = type;
            req.Id = id;
            HallConnector.Instance.SendGSMessage(ClientCmdDef.C_GROWTHFUND_GET_PRIZE_REQ, req);
        }
    }

    private void GetGrowthFundPrizeAck(IMessage message)
    {
    }

    /// <summary>
    /// Returns null when no batch of that type has been received yet, and callers such as
    /// CheckGrowthFundRewardForType treat that as nothing claimable.
    /// </summary>
    public GrowthFundBatch GetGetGrowthFund(int type)
    {
        if (!GrowthFundList.ContainsKey(type))
            return null;
        return GrowthFundList[type];
    }

    #endregion

    #region 每日充值钻石奖励
    /// <summary>
    /// Open simply means DailyChargeDB has at least one row. No time, level or unlock check is made
    /// here.
    /// </summary>
    public bool IsDailyRechargeOpen()
    {
        List<IMeta> list = Singleton<DaoManager>.Instance.QueryAll(DBName.DailyChargeDB);
        if (list.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 检查是否有可领取奖励状态，只要有可以领取，右边就会有红点
    /// </summary>
    /// <returns></returns>
    public bool CheckGetState()
    {
        // Example: with 120 recharged today, rows with Reward 60, 100 and 200, and 60 already
        // claimed, the 100 tier qualifies and is not in adduplist, so the method returns true.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.DailyRecharge, false)) return false;

        // Reward is a string in the config row and is parsed as an int for each comparison, so a
        // non-numeric value would throw here.
        int playerRechargeRMB = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
        List<IMeta> list = Singleton<DaoManager>.Instance.QueryAll(DBName.DailyChargeDB);
        for (int i = 0; i < list.Count; i++)
        {
            DailyChargeMeta d = (DailyChargeMeta)list[i];
            //玩家钻石满足表格配置值
            if (playerRechargeRMB >= int.Parse(d.Reward))
            {
                bool canDraw = true;
                for (int ii = 0; ii < adduplist.Count; ii++)
                {
                    //如果发现已领取列表里有表格配置的这个值，证明已领取过此奖励，则不能领
                    if (adduplist[ii].Num == int.Parse(d.Reward))
                    {
                        canDraw = false;
                    }
                }

                if (canDraw)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void SendAddUpReward(int num)
    {
        // A non-positive tier is ignored without a request.
        if (num > 0)
        {
            DailyRecharges addUpRecharge = new DailyRecharges();
            addUpRecharge.Num = num;
            HallConnector.Instance.SendGSMessage(ClientCmdDef.C_DAILY_RECHARGE_REWARD, addUpRecharge);
        }
    }

    private void OnAddUpAck(IMessage message)
    {
        DailyRecharges proto = message as DailyRecharges;
        // The tip key is RechargeDailyProto_ followed by Ret. The claimed list itself is refreshed
        // only by the next daily recharge info message.
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RechargeDailyProto_" + proto.Ret));
    }

    private void OnAddUpInfo(IMessage message)
    {
        DailyRechargeInfo t = message as DailyRechargeInfo;
        // The claimed list is replaced before the red dot is recomputed, so CheckGetState sees the
        // new state.
        adduplist.Clear();
        foreach (DailyRecharges item in t.DailyRechargelist)
        {
            adduplist.Add(item);
        }

        Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_DailyRecharge);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshDailyRechargePage);
    }

    /// <summary>
    /// Returns the live cached list, not a copy, so caller changes affect CheckGetState.
    /// </summary>
    public List<DailyRecharges> GetDailyAddupRewardList()
    {
        return adduplist;
    }
    #endregion
    #region 月卡和周卡
    //加载领取状态
    private void NotifyPriviledRedUpdate(PropertyData.Property property)
    {
        // The property argument is ignored. OnPrivilegeList calls this directly with null for that
        // reason.
        Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_Privilege);
    }
    /// <summary>
    /// The checks run in order: the function-unlock gate, then the latched new-privilege flag, then
    /// claimable paid prizes or daily buffs.
    /// </summary>
    private bool IsPrivileRed()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Privilege, false))
        {
            return false;
        }

        if (oncePrivilegeRed)
        {
            return true;
        }
        //微信渠道月卡红点
        return IsHaveGetPrivilegeRed() || IsCanGetBuff();
    }

    /// <summary>
    /// Returns null when the card type has not been reported.
    /// </summary>
    public MonthCardListNotify.Types.Detail GetMonthOrWeekCardInfo(int cardType)
    {
        if (MonthCardInfoDict != null)
        {
            if (MonthCardInfoDict.ContainsKey(cardType))
            {
                return MonthCardInfoDict[cardType];
            }
        }
        return null;
    }
    public bool FuncCheckWeekCardDailyReward()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.MonthCard, false))
        {
            return false;
        }
        // Card type 1 shows a red dot when Expire is positive and ValidToday is 0.
        var info = GetMonthOrWeekCardInfo(1);
        if (info != null)
        {
            if (info.Expire > 0)
            {
                //有可领取的数量： //可领取的时间不等于0 ,并且是今天
                if (info.ValidToday == 0)
                {
                    return true;
                }
            }
        }
        return false;

    }

    public bool FuncBigCardDailyReward()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.BigMonthCard, false))
        {
            return false;
        }
        // Same rule as the week-card check, but for card type 2 and gated on BigMonthCard.
        var info = GetMonthOrWeekCardInfo(2);
        if (info != null)
        {
            if (info.Expire > 0)
            {
                //有可领取的数量： //可领取的时间不等于0 ,并且是今天
                if (info.ValidToday == 0)
                {
                    return true;
                }
            }
        }
        return false;

    }
    #endregion
    #region 充值礼包
    public void OnChargeGiftNtf(IMessage message)
    {
        // The list is cleared before the cast, so a message that is not a ChargeGiftList leaves it
        // empty and still triggers a refresh.
        Rechargelist.Clear();
        ChargeGiftList info = message as ChargeGiftList;
        if (info != null)
        {
            for (int i = 0; i < info.List.Count; i++)
            {
                Rechargelist.Add(info.List[i]);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_RECHARGE_DATA);
    }

    /// <summary>
    /// True when the gear appears in the last charge-gift list.
    /// </summary>
    public bool GearIsCharge(int gear)
    {
        for (int i = 0; i < Rechargelist.Count; ++i)
        {
            if (gear == Rechargelist[i].GearId)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region 月卡周卡
    /// <summary>
    /// 请求周卡，月卡信息
    /// </summary>
    public void SendMonthCardInfoReq()
    {
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_MONTHCARD_GET_LIST_REQ);

    }
    /// <summary>
    /// 月卡周卡的信息
    /// </summary>
    public void OnMonthCardInfoNtf(IMessage message)
    {
        Debug.Log("public void OnMonthCardInfoNtf");
        MonthCardListNotify info = message as MonthCardListNotify;
        if (info != null)
        {
            // An empty Details list leaves the previous cards and red dots untouched. A repeated
            // Type within one message would throw from Add.
            if (info.Details.Count > 0)
            {
                MonthCardInfoDict.Clear();
                for (int i = 0; i < info.Details.Count; ++i)
                {
                    if (info.Details[i].Type > 0)
                    {
                        MonthCardInfoDict.Add(info.Details[i].Type, info.Details[i]);
                    }
                }
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.CHARGE_MONTHCARD_REFRESH);

                // Both card red dots are recomputed, since one message can change either card.
                Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_Month);
                Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_BigMonth);
            }
        }

    }

    /// <summary>
    /// 请求领取每日奖励
    /// 服务器发送请求，传入 月卡类型
    /// </summary>
    /// <param name="cardType"></param>
    public void SendGetMonthCardReward(int cardType)
    {
        Debug.Log("public void SendGetMonthCardReward: " + cardType);
        GetMonthCardPrize req = new GetMonthCardPrize();
        req.Cardtype = cardType;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_MONTHCARD_GET_PRIZE_REQ, req);
    }

    /// <summary>
    /// 领取月卡周卡 每日奖励的信息返回
    /// </summary>
    /// <param name="message"></param>
    public void OnMonthCardRewardAck(IMessage message)
    {
        Debug.Log("public void OnMonthCardRewardAck(IMessage message)");
        GetMonthCardPrize ack = message as GetMonthCardPrize;
        if (ack != null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("MonthReward_" + ack.Res));
            // MonthCard maps to Type_Month and WeekCard to Type_BigMonth. Any other card type only
            // shows the tip.
            if (ack.Cardtype == (int)MonthCardType.MonthCard)
            {
                Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_Month);
            }
            else if (ack.Cardtype == (int)MonthCardType.WeekCard)
            {
                Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_BigMonth);
            }
        }
    }
    #endregion
    #region 微信渠道10月特权

    /// <summary>
    /// Sums each config row's Privilege dictionary over active entries. Example: an active entry
    /// with {"dailybuff":1,"x":5} plus one with {"dailybuff":2} gives dailybuff 3 and x 5. An
    /// expired entry adds nothing.
    /// </summary>
    private void InitPrivilege()
    {
        PrivilegeList.Clear();
        List<IMeta> privilageTd = Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB);
        foreach (PrivilegeInfo privilegeInfo in privilegeList)
        {
            //只有未过期的特权计算
            if (privilegeInfo.ExpiredTime == 0 || privilegeInfo.ExpiredTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
            {
                // The direct cast needs every entry Id to exist in PrivilegeV3DB. A null Privilege
                // fails the is-pattern and is skipped.
                if (((PrivilegeV3Meta)Singleton<DaoManager>.Instance.Query(DBName.PrivilegeV3DB, privilegeInfo.Id)).Privilege
                    is Dictionary<string, int> prvDict)
                {
                    foreach (KeyValuePair<string, int> pair in prvDict)
                    {
                        if (PrivilegeList.ContainsKey(pair.Key))
                        {
                            PrivilegeList[pair.Key] += pair.Value;
                        }
                        else
                        {
                            PrivilegeList.Add(pair.Key, pair.Value);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 both for an unknown name and for a total that is zero or negative.
    /// </summary>
    public int GetPrivilege(string enumPrivilege)
    {
        if (PrivilegeList.ContainsKey(enumPrivilege) && PrivilegeList[enumPrivilege] > 0)
        {
            return PrivilegeList[enumPrivilege];
        }

        return 0;
    }

    /// <summary>
    /// Returns the PrivilegeType of the first config row, in table order, whose Privilege contains
    /// addattrpointsolution, or 0 when no row does.
    /// </summary>
    public int GetAddattrpointsolutionLv()
    {
        List<IMeta> privilageTd = Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB);
        foreach (PrivilegeV3Meta priv in privilageTd)
        {
            if (priv.Privilege.ContainsKey("addattrpointsolution"))
            {
                return priv.PrivilegeType;
            }
        }

        return 0;
    }

    /// <summary>
    /// Uses the same search as GetAddattrpointsolutionLv but returns that row's Desc, or an empty
    /// string.
    /// </summary>
    public string GetAddattrpointsolutionLvDesc()
    {
        List<IMeta> privilageTd = Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB);
        foreach (PrivilegeV3Meta priv in privilageTd)
        {
            if (priv.Privilege.ContainsKey("addattrpointsolution"))
            {
                return priv.Desc;
            }
        }

        return "";
    }

    /// <summary>
    /// Same first-match search for any privilege name, returning its Desc.
    /// </summary>
    public string GetPrivilegeDesc(string name)
    {
        List<IMeta> privilageTd = Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB);
        foreach (PrivilegeV3Meta priv in privilageTd)
        {
            if (priv.Privilege.ContainsKey(name))
            {
                return priv.Desc;
            }
        }

        return "";
    }

    /// <summary>
    /// 获取特定name特权的位置
    /// </summary>
    public int GetPrivilegeIndex(string name)
    {
        // Counts the config rows before the first one containing name, skipping rows of
        // PrivilegeType 1 and 2. Example: types 1, 2, 3, 4, 5 with the name in the type-5 row
        // gives 2. When no row matches, the count of all non-skipped rows is returned.
        List<IMeta> privilageTd = Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB);
        int result = 0;
        foreach (PrivilegeV3Meta priv in privilageTd)
        {
            //月卡和种子礼包不算
            if (priv.PrivilegeType == 1 || priv.PrivilegeType == 2)
            {
                continue;
            }

            if (priv.Privilege.ContainsKey(name))
            {
                break;
            }

            result++;
        }

        return result;
    }

    /// <summary>
    /// Builds the list of currently displayed rows, then returns the position of the row with the
    /// given PrivilegeType. It returns 0 when that type is not displayed, which is the same as the
    /// first position.
    /// </summary>
    public int GetIndexShop(int privilegeType)
    {
        //快捷礼包配置下标索引要考虑到未展示部分
        List<PrivilegeV3Meta> displayTypeList = new List<PrivilegeV3Meta>();
        List<PrivilegeInfo> v3PrivilegeList = GetV3Privilege();
        List<IMeta> privilageTd = Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB);
        foreach (PrivilegeV3Meta priv in privilageTd)
        {
            //月卡和种子礼包不算
            if (priv.RechargeID == 1 || priv.RechargeID == 2)
            {
                continue;
            }
        
            // DisplayType 0 is always shown. Type 1 is shown once total recharge reaches
            // DisplayTypeNum. Type 2 is shown when the player owns any entry, expired ones
            // included, whose PrivilegeType equals DisplayTypeNum. Other values are never shown.
            if (priv.DisplayType == 0)
            {
                displayTypeList.Add(priv);
            }
            else if (priv.DisplayType == 1 && Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB) >= priv.DisplayTypeNum)
            {
                displayTypeList.Add(priv);
            }
            else if (priv.DisplayType == 2)
            {
                foreach (PrivilegeInfo privilegeInfo in v3PrivilegeList)
                {
                    if (((PrivilegeV3Meta)Singleton<DaoManager>.Instance.Query(DBName.PrivilegeV3DB, privilegeInfo.Id)).PrivilegeType == priv.DisplayTypeNum)
                    {
                        displayTypeList.Add(priv);
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < displayTypeList.Count; i++)
        {
            if (displayTypeList[i].PrivilegeType == privilegeType)
            {
                return i;
            }
        }

        return 0;
    }


    /// <summary>
    /// Finds the highest PrivilegeType among active entries. Example: level 3 active and level 5
    /// expired give a maximum of 3, so kind 7 with type 4 returns false and with type 3 returns
    /// true. Every other kind returns false.
    /// </summary>
    public bool IsCanBuyShopItem(int kind, int type)
    {
        int maxLvl = 0;
        foreach (PrivilegeInfo privilegeInfo in privilegeList)
        {
            PrivilegeV3Meta priv = ((PrivilegeV3Meta)Singleton<DaoManager>.Instance.Query(DBName.PrivilegeV3DB,
                privilegeInfo.Id));
            // Testing the level before the expiry gives the same maximum as the reverse order,
            // because both conditions must hold.
            if (priv.PrivilegeType > maxLvl)
            {
                if (privilegeInfo.ExpiredTime == 0 || privilegeInfo.ExpiredTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
                {
                    maxLvl = priv.PrivilegeType;
                }
            }
        }

        if (kind == 7 && maxLvl >= type)
        {
            return true;
        }

        return false;
    }

    //获取页面列表
    public List<PrivilegeInfo> GetV3Privilege()
    {
        // Returns the live cached list, not a copy. It includes expired entries.
        return privilegeList;
    }

    /// <summary>
    /// 付费礼包，领取状态
    /// </summary>
    /// <returns></returns>
    public List<string> GetV3PrivilegePrize()
    {
        // The property is a comma-separated string of claimed entries. For example "3,5" gives
        // ["3","5"], and a null or empty string gives an empty list.
        string prizeList = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_PrivilegeV3_GetPrize);
        List<string> res = new List<string>();
        if (!String.IsNullOrEmpty(prizeList))
        {
            string[] split = prizeList.Split(",");
            for (int i = 0; i < split.Length; i++)
            {
                res.Add(split[i]);
            }
        }

        return res;
    }

    /// <summary>
    /// 领取付费礼包
    /// </summary>
    public void SendGetPrivilegePrize(int index)
    {
        // The index chosen by the caller is sent as the prize Id.
        PriVilegeGetPrize data = new PriVilegeGetPrize();
        data.Id = index;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PRIVILEGE_GETPRIZE_REQ, data);
    }

    private void OnPrivilegePrizeAck(IMessage message)
    {
        PriVilegeGetPrize proto = message as PriVilegeGetPrize;
        // Only success shows a tip; failure codes are silent here.
        if (proto.Res == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PrivilegeView_6"));
        }
    }

    //请求每日领取奖励
    public void ReqGetPrivilegeBuff()
    {
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_PRIVILEGE_GETBUFF_REQ);
    }

    //是否存在快捷礼包可领取
    public bool IsHaveGetPrivilegeRed()
    {
        // True when fewer prizes are claimed than owned entries minus two, floored at 0. Example:
        // 5 owned and 2 claimed gives 2 < 3, so true. With two or fewer owned, the result is
        // always false.
        List<string> v3PrivilegePrizeList = GetV3PrivilegePrize();
        List<PrivilegeInfo> v3PrivilegeList = GetV3Privilege();
        if (v3PrivilegePrizeList.Count < Math.Max(v3PrivilegeList.Count - 2, 0))
        {
            return true;
        }
        return false;
    }

    //是否有可购买奖励
    public bool IsCanBuyPrivilege()
    {
        // True only while nothing has been claimed.
        return GetV3PrivilegePrize().Count <= 0;
    }

    //是否有可领奖励
    public bool IsCanGetBuff()
    {
        // Compares buffs taken today with the summed "dailybuff" total from InitPrivilege.
        // Example: 1 taken against a total of 3 returns true. Without any dailybuff privilege the
        // total is 0, so the result is false.
        int gotBuffNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PrivilegeV3_GotBuffNum);
        int maxGetNum = GetPrivilege("dailybuff");
        if (gotBuffNum < maxGetNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否是后新增的礼包
    /// </summary>
    public bool isNewPrivilege(int id)
    {
        // Any RechargeID of 2 or more counts as new. The value is read from the config row chosen
        // in OnPrivilegeList.
        return id >= 2;
    }

    #region Debug
    /// <summary>
    /// 购买后直接加入物品到背包，不用开启任务
    /// </summary>
    public void QuickFinishRollTask()
    {
        // Sent with no payload; the summary describes its effect.
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_ROLLTASKNEW_PRIVILEGEFINISH);
    }

    #endregion Debug
    public void ReqGetFreePrivilege(int rechargeId)
    {
        // The answer to this request is routed to OnGetFreeAck.
        GetFreePrivilege proto = new GetFreePrivilege();
        proto.Id = rechargeId;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_GETFREEPRIVILEGE_REQ, proto);
    }
    #endregion
    #region 限时累计充值

    /// <summary>
    /// Null until the first info message and after Clear. CheckLimitGetState treats null as having
    /// no data.
    /// </summary>
    private List<TimeLimitRecharges> _listLimitAddUp;
    /// <summary>
    /// Set as a side effect of LimitAddUpIsFunOpen and reset to 0 by Clear. GetlimitEndTime returns
    /// whatever the last check stored.
    /// </summary>
    private int _closeTime;
    private void ClearAddUpLimit()
    {
        _listLimitAddUp = null;
        _closeTime = 0;
    }

    private void OnLimitAddUpIAck(IMessage message)
    {
        TimeLimitRecharges proto = message as TimeLimitRecharges;
        // The language ID is built from Ret, and the tip is the only reaction. The claimed list
        // updates through the next info message.
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"AddUpLimit_errpr_{proto.Ret}");
    }

    private void OnLimitAddUpInfo(IMessage message)
    {
        // A fresh list is built each time, so a list handed out earlier is never changed
        // afterwards.
        _listLimitAddUp = new List<TimeLimitRecharges>();
        TimeLimitRechargeInfo t = message as TimeLimitRechargeInfo;
        if (t.TimeLimitRechargelist.Count > 0)
        {
            for (int i = 0; i < t.TimeLimitRechargelist.Count; i++)
            {
                _listLimitAddUp.Add(t.TimeLimitRechargelist[i]);
            }
        }

        Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_TimeLimit);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_LIMITADDUPRECHARGE_DATA);
    }

    public void SendLimitAddUpReward(int num)
    {
        // The claim request reuses the DailyRecharges message, with Num holding the tier amount.
        NetCmd.DailyRecharges addUpRecharge = new NetCmd.DailyRecharges();
        addUpRecharge.Num = num;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_TIME_RECHARGE_REWARD, addUpRecharge);
    }

    public int GetlimitEndTime()
    {
        return _closeTime;
    }
    /// <summary>
    /// Returns a copy so callers cannot change the cache. It is empty when no info has arrived.
    /// </summary>
    public List<TimeLimitRecharges> GetLimitAddUpList()
    {
        List<TimeLimitRecharges> list = new List<TimeLimitRecharges>();
        if (_listLimitAddUp != null)
        {
            for (int i = 0; i < _listLimitAddUp.Count; i++)
            {
                list.Add(_listLimitAddUp[i]);
            }
        }

        return list;
    }

    /// <summary>
    /// 判断充值活动是否开启
    /// 按表
    /// </summary>
    /// <returns></returns>
    public bool LimitAddUpIsFunOpen()
    {
        // Also updates _closeTime, which GetlimitEndTime and GetTimeLimitActCloseTime read.
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.LimitDailyChargeDB);
        if (metas.Count == 0)
        {
            return false;
        }
        // Rows are filtered to the player's current activity ID, and only the first filtered row
        // decides the time window.
        List<LimitDailyChargeMeta> mOpDays = GetLimitListByOpEdDays(metas);
        if (mOpDays.Count == 0) //没有活动
        {
            return false;
        }

        // Int32.MaxValue is a sentinel; each open branch lowers it to a real end time.
        _closeTime = Int32.MaxValue;
        var meta = mOpDays[0]; //活动实际上只有一个，有效期内

        if (meta.timetype == EnumTimeType.Open)
        {
            // In open-day mode the current server day count must lie within
            // OpendayStart..OpendayEnd. The close time is the server open time plus OpendayEnd
            // days of 86400 seconds. Example: an open time of 1,000,000 with OpendayEnd 7 gives
            // 1,604,800.
            int day = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
            if (day < meta.OpendayStart || day > meta.OpendayEnd)
            {
                return false;
            }

            _closeTime = Math.Min(_closeTime,
                Singleton<TimeManager>.Instance.GetServerOpenDayTime() + meta.OpendayEnd * 86400);
        }
        else
        {
            // In the other time modes, ConvertActivityOpenTime fills an absolute start and end,
            // and the window includes both ends.
            int startTime = 0;
            int endTime = 0;
            int serverTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref startTime, ref endTime);
            if (serverTime < startTime || serverTime > endTime)
            {
                return false;
            }

            _closeTime = Math.Min(_closeTime, endTime);
        }

        // True only when a branch has set a close time below the sentinel.
        if (_closeTime < Int32.MaxValue)
        {
            return true;
        }

        return false;
    }

    public long GetAddUpLimitRechargeNum()
    {
        // This reads Attr_RechargeNum, not the daily RMB property used by CheckGetState.
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeNum);
    }
    /// <summary>
    /// 检查是否有可 领奖状态
    /// </summary>
    /// <returns></returns>
    public bool CheckLimitGetState()
    {
        // Needs both received data and an open activity. LimitAddUpIsFunOpen runs on every call,
        // so _closeTime is refreshed as a side effect.
        if (_listLimitAddUp == null)
        {
            return false;
        }

        if (!LimitAddUpIsFunOpen()) return false;

        long playerRechargeRMB = GetAddUpLimitRechargeNum();
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.LimitDailyChargeDB);
        List<LimitDailyChargeMeta> mOpDays = GetLimitListByOpEdDays(metas);
        if (mOpDays.Count == 0) //没有活动
        {
            return false;
        }

        for (int i = 0; i < mOpDays.Count; i++)
        {
            LimitDailyChargeMeta d = mOpDays[i];

            // Example: 300 recharged, tiers 100, 300 and 500, and 100 already claimed make the 300
            // tier claimable, so the result is true.
            int num = d.Reward;
            //玩家钻石满足表格配置值
            if (playerRechargeRMB >= num)
            {
                bool canDraw = true;
                for (int ii = 0; ii < _listLimitAddUp.Count; ii++)
                {
                    //如果发现已领取列表里有表格配置的这个值，证明已领取过此奖励，则不能领
                    if (_listLimitAddUp[ii].Num == num)
                    {
                        canDraw = false;
                    }
                }

                if (canDraw)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Keeps only rows whose ActID equals the player's Attr_TimeLimitActID, preserving table order.
    /// </summary>
    public List<LimitDailyChargeMeta> GetLimitListByOpEdDays(List<IMeta> metas)
    {
        List<LimitDailyChargeMeta> list = new List<LimitDailyChargeMeta>();
        long actId = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TimeLimitActID);
        for (int i = 0; i < metas.Count; i++)
        {
            LimitDailyChargeMeta mt = metas[i] as LimitDailyChargeMeta;
            if (mt.ActID == actId)
            {
                list.Add(mt);
            }
        }

        return list;
    }
    #endregion
    #region 狂欢周末

    private int _extractNum = 0; //抽奖次数（当前的次数）
    private int _maxCount = 0; //上限次数
    private int _needItem = 0; //配置的道具ID
    /// <summary>
    /// Set only when a timed window matches in CheckGodMoonOpen. A Forever activity leaves the
    /// previous value in place.
    /// </summary>
    private int _godMoonCloseTime = 0;
    /// <summary>
    /// The mode found by the last successful CheckGodMoonOpen. The draw handlers use it to decide
    /// what _extractNum counts and which red dot to refresh.
    /// </summary>
    private CarnivalOpenType _openType = CarnivalOpenType.None;

    /// <summary>
    /// Results of the most recent draw, replaced by WeekExtractAwardBack.
    /// </summary>
    private List<WeedendTurnReq> weekExtractAwardList = new List<WeedendTurnReq>();
    private int _actIdItem = 0; //活动ID
    private int _actIdRecharge = 0; //活动ID  //充值活动id
    /// <summary>
    /// Set from GetCountType when a recharge-mode row is examined.
    /// </summary>
    private int _perDrawRecharge = 0;

    /// <summary>
    /// Puts the weekend lottery back to its initial state, so GetGodMoonActId and
    /// GetRechargeDrawActId look the activity up again.
    /// </summary>
    private void ClearCrazyWeekend()
    {
        _extractNum = 0; //抽奖次数（当前的次数）
        _maxCount = 0; //上限次数
        _needItem = 0; //配置的道具ID
        _godMoonCloseTime = 0;
        _openType = CarnivalOpenType.None;
        weekExtractAwardList.Clear();

        _actIdItem = 0; //活动ID
        _actIdRecharge = 0; //活动ID  //充值活动id
        _perDrawRecharge = 0;
    }
    /// <summary>
    /// 可以抽奖时需LUA 调用，设置要监听需求的道具
    /// </summary>
    /// <param name="itemId"></param>
    public void SetNeedItem(int itemId)
    {
        // The item is also registered with RedManager, so the weekend lottery red dot updates when
        // that item's count changes.
        _needItem = itemId;
        var itemIds = new HashSet<int>();
        itemIds.Add(itemId);
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(RedType.Type_WeekExtract, itemIds);
    }

    /// <summary>
    /// 打开狂欢周末
    /// </summary>
    /// <returns></returns>
    public CarnivalOpenType GetOpenType()
    {
        return _openType;
    }

    /// <summary>
    /// 刷新需求
    /// </summary>
    public void RefNeedItemNum()
    {
        // Only item mode with an item configured reads the bag count. In the other modes
        // _extractNum comes from server replies.
        if (_openType == CarnivalOpenType.Item && _needItem != 0)
        {
            _extractNum = (int)Singleton<ItemModel>.Instance.GetItemCount(_needItem);
        }
    }

    /// <summary>
    /// A cached ID of 0 triggers a fresh lookup. That lookup also sets the open type, maximum count
    /// and needed item as side effects.
    /// </summary>
    public int GetGodMoonActId()
    {
        if (_actIdItem > 0)
        {
            return _actIdItem;
        }

        //数据丢失重新拿
        CheckGodMoonOpen(CarnivalOpenType.Item);
        return _actIdItem;
    }

    /// <summary>
    /// 充值抽奖活动id
    /// </summary>
    /// <returns></returns>
    public int GetRechargeDrawActId()
    {
        if (_actIdRecharge > 0)
        {
            return _actIdRecharge;
        }

        //数据丢失重新拿
        CheckGodMoonOpen(CarnivalOpenType.Recharge);
        return _actIdRecharge;
    }

    /// <summary>
    /// Walks GodMoonDB and examines only the first row of each run of consecutive rows with the
    /// same ActID. For the first run matching the server and the requested mode, a Close type
    /// returns false at once, while Forever or a current timed window stores the activity state and
    /// returns true.
    /// </summary>
    public bool CheckGodMoonOpen(CarnivalOpenType openType)
    {
        int startTime = 0;
        int endTime = 0;
        int costItemForUI = 0; //配置消耗道具用于刷新显示
        List<IMeta> lsMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.GodMoonDB);
        int recordActId = 0;
        int openOpenTime = Singleton<TimeManager>.Instance.GetServerOpenDayTime();
        if (lsMeta.Count > 0)
        {
            for (int i = 0; i < lsMeta.Count; i++)
            {
                GodMoonMeta meta = lsMeta[i] as GodMoonMeta;
                // A repeated ActID that is not adjacent to its earlier rows is examined again,
                // since only the previous ID is remembered.
                if (recordActId != meta.ActID)
                {
                    recordActId = meta.ActID;
                    if (Singleton<ToolManager>.Instance.CheckActServerId(meta.ServerId) && meta.OpenType == openType)
                    {
                        if (!string.IsNullOrEmpty(meta.OpenTimevalue))
                        {
                            // The row is skipped when the server open time is later than the stamp
                            // converted from OpenTimevalue.
                            int id = Singleton<TimeManager>.Instance.ConvertDateStrToStamp(meta.OpenTimevalue);
                            if (openOpenTime > id)
                            {
                                continue; //已过抽奖截止日期
                            }
                            
                        }
                        if (meta.OpenType == CarnivalOpenType.Item)
                        {
                            // The part of GetCountType before the first colon is parsed as the
                            // item ID passed to SetNeedItem.
                            costItemForUI = int.Parse(meta.GetCountType.Split(":")[0]);
                        }
                        else if (meta.OpenType == CarnivalOpenType.Recharge)
                        {
                            _perDrawRecharge = Int32.Parse(meta.GetCountType);
                        }
                        EnumTimeType timeType = (EnumTimeType)meta.timetype;
                        // A Close row ends the search with false, so later activities of the same
                        // mode are not considered.
                        if (timeType == EnumTimeType.Close)
                        {
                            return false;
                        }

                        if (timeType == EnumTimeType.Forever)
                        {
                            _openType = meta.OpenType;
                            _maxCount = meta.Count;
                            if (costItemForUI > 0)
                            {
                                SetNeedItem(costItemForUI);
                            }

                            if (openType == CarnivalOpenType.Item)
                            {
                                _actIdItem = meta.ActID;
                            }
                            else if (openType == CarnivalOpenType.Recharge)
                            {
                                _actIdRecharge = meta.ActID;
                            }
                            return true;
                        }

                        // The window check below includes both the start and end seconds.
                        Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype,
                            meta.timevalue, ref startTime, ref endTime);
                        int time = Singleton<TimeManager>.Instance.ServerTimeSecInt;
                        if (time >= startTime && time <= endTime)
                        {
                            _openType = meta.OpenType;
                            _maxCount = meta.Count;
                            if (costItemForUI > 0)
                            {
                                SetNeedItem(costItemForUI);
                            }

                            _godMoonCloseTime = endTime;
                            if (openType == CarnivalOpenType.Item)
                            {
                                _actIdItem = meta.ActID;
                            }
                            else if (openType == CarnivalOpenType.Recharge)
                            {
                                _actIdRecharge = meta.ActID;
                            }
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    public int GetWeekExtractNum()
    {
        return _extractNum;
    }

    public List<WeedendTurnReq> GetWeekExtractAward()
    {
        return weekExtractAwardList;
    }

    public void SendWeekExtract(int type)
    {
        WeedendTurnReq req = new WeedendTurnReq();
        req.Req = type;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_WEEKENDTURN_V2, req);
    }

    public void SendNodeWeekExtract(int index)
    {
        WeedendTurnReward req = new WeedendTurnReward();
        req.Num = index;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_WEEKENDTURN_REWARD_V2, req);
    }

    /// <summary>
    /// Replies are ignored when the activity is no longer open in the current mode. Recharge and
    /// Consume modes take the count from proto.Reward, while item mode reads the bag count.
    /// </summary>
    private void WeekExtractBackV2(IMessage message)
    {
        if (!CheckGodMoonOpen(_openType))
        {
            return;
        }
        WeedendTurnReq proto = message as WeedendTurnReq;
        if (_openType == CarnivalOpenType.Recharge|| _openType == CarnivalOpenType.Consume)//仙玉兑换的
        {
            _extractNum = proto.Reward;//数量展示的是玩家的钻石数量
        }
        else if (_openType == CarnivalOpenType.Item)
        {
            _extractNum = (int)Singleton<ItemModel>.Instance.GetItemCount(_needItem);
        }
        if (proto.Req == 0)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.WEEK_EXTRACT_NOEDRED);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"Carnival_Error_{proto.Req}");
        }
        // Only item and recharge modes have a red dot to refresh.
        if(_openType == CarnivalOpenType.Item)
            Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_WeekExtract);
        else if (_openType == CarnivalOpenType.Recharge)
            Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_WeedddRech);
        
    }

    /// <summary>
    /// An empty draw list keeps the previous results and sends no broadcast.
    /// </summary>
    private void WeekExtractAwardBack(IMessage message)
    {
        WeedendTurnDrawList proto = message as WeedendTurnDrawList;
        List<WeedendTurnReq> pro = new List<WeedendTurnReq>();
        if (proto.Drawlist.Count > 0)
        {
            for (int i = 0; i < proto.Drawlist.Count; i++)
            {
                pro.Add(proto.Drawlist[i]);
            }

            weekExtractAwardList = pro;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.WEEK_EXTRACT_SUCCEEDBACK);
        }
    }

    /// <summary>
    /// The tip is shown for every Req, success included, with the key built from Req.
    /// </summary>
    private void WeekExtractNodeAwardBack(IMessage message)
    {
        WeedendTurnReward proto = message as WeedendTurnReward;
        if (proto.Req == 0)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.WEEK_EXTRACT_NOEDRED);
            Singleton<RedManager>.Instance.UpdateRedType(RedType.Type_WeekExtract);
        }
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"Carnival_Award_Error_{proto.Req}");
    }

    /// <summary>
    /// Returns 0 when the activity is closed or hero data is not loaded.
    /// </summary>
    public long GetWeekTurnTableDayTimes()
    {
        if (CheckGodMoonOpen(_openType) && Singleton<HeroModel>.Instance.heroData != null)
        {
            return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableDayTimesV2);
        }
        return 0;
    }

    public int GetWeekExtractCloseTime()
    {
        return _godMoonCloseTime;
    }

    /// <summary>
    /// 检查是否有可 领奖状态
    /// </summary>
    /// <returns></returns>
    public bool CheckGodMoonGetState()
    {
        // Example: with 25 total draws, milestones at 10, 20 and 30, and only the 10 milestone
        // claimed, the 20 milestone is claimable. Before that, the method returns true early if
        // draws remain and today's count is below the maximum.
        if (!CheckGodMoonOpen(CarnivalOpenType.Item)) return false;
        RefNeedItemNum();
        long perReward = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableDayTimesV2);
        if (_extractNum > 0 && _maxCount > perReward)
        {
            return true;
        }
        //活动已开启 ， 检查领奖状态
        string prop = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_TotalRewardInfoV2);
        var idHashSet = Singleton<ToolManager>.Instance.ConvertStringToHashSetInt(prop);
        List<IMeta> monthTotalRewards = Singleton<DaoManager>.Instance.QueryAll(DBName.GodMoonTotalDB);
        long total = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeekTurnTableTotalTimesV2);
        int actid = GetGodMoonActId();
        for (int i = 0; i < monthTotalRewards.Count; i++)
        {
            GodMoonTotalMeta meta = monthTotalRewards[i] as GodMoonTotalMeta;
            if (actid == meta.ActID && total >= meta.Count && !idHashSet.Contains(meta.ID))
            {
                return true;
            }
        }
        return false;
    }
    #endregion
    #region 新的连续充值
    /// <summary>
    /// Returns every row of the MengxinConChargeDB table, read through its typed dao.
    /// </summary>
    public List<IMeta> GetMengxinAllDatas()
    {
        var dao = Singleton<DaoManager>.Instance.GetDao<MengxinConChargeDao>(DBName.MengxinConChargeDB);
        return dao.QueryAll();
    }
    /// <summary>
    /// Delegates to SevenDayRechargeModel; this class keeps no state for consecutive recharge.
    /// </summary>
    public List<IMeta> GetNewTimetypeConChargeDatas()
    {
        return Singleton<SevenDayRechargeModel>.Instance.GetNewTimeTypeDaoList();
    }

    /// <summary>
    /// Delegates to SevenDayRechargeModel with the given day.
    /// </summary>
    public NewSevenDayRecharge GetNewSevenDayRecharge(int _day)
    {
        return Singleton<SevenDayRechargeModel>.Instance.GetNewSevenDayRecharge(_day);
    }
    #endregion
    private void OnRechargeTotalRMB(PropertyData.Property property)
    {
        CheckShowWeChatVipIon();
    }
    
    /// <summary>
    /// Refreshes the function-open state and notifies the UI, so the VIP entry can appear once the
    /// recharge total crosses its threshold.
    /// </summary>
    private void CheckShowWeChatVipIon()
    {
        Singleton<FunOpenManager>.Instance.UpdateFunOpenInfo(EnumFunctionId.WeChatChannelVip, false, true);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFunOpenChange, EnumFunctionId.WeChatChannelVip);
    }
    
    /// <summary>
    /// When GlobalVar.isChannelStoreLeidian is set, the fixed threshold 2500 is used; otherwise the
    /// VIPAmount from global config applies.
    /// </summary>
    public bool IsWeChatVipShow()
    {
        int totalCharge = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB);
        if (GlobalVar.isChannelStoreLeidian)
        {
            if (totalCharge >= 2500)
            {
                return true;
            }
        }
        else
        {
            if (totalCharge >= GlobalDao.GetGlobal().VIPAmount) 
            {
                return true;
            }
        }
        
        return false;
    }
    
    public override void Dispose()
    {
    }

    /// <summary>
    /// Returns the earliest end time among open sub-activities listed in the Subset of
    /// LimitTimeActivity. Sub-activities whose end is already past are skipped, and the result is 0
    /// when none remain.
    /// </summary>
    public int GetTimeLimitActCloseTime()
    {
        int resTime = 0;
        List<EnumFunctionId> lsActIds = ((FunctionUnlockMeta)Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)EnumFunctionId
            .LimitTimeActivity)).Subset;
        int endTimeTemp = 0;
        int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        for (int i = 0; i < lsActIds.Count; i++)
        {
            EnumFunctionId id = lsActIds[i];
            if (Singleton<FunOpenManager>.Instance.CheckFunOpen(id))
            {
                if (id == EnumFunctionId.ZeroBuy)
                {
                    endTimeTemp = Singleton<ZeroBuyModel>.Instance.GetActEndTime();
                    if (endTimeTemp - curTime <= 0)
                    {
                        continue;
                    }
                }

                if (id == EnumFunctionId.DiscountGift)
                {
                    endTimeTemp = Singleton<DiscountGiftModule>.Instance.GetActEndTime();
                    if (endTimeTemp - curTime <= 0)
                    {
                        continue;
                    }
                }

                if (id == EnumFunctionId.AddUpLimit)
                {
                    endTimeTemp = GetlimitEndTime();
                    if (endTimeTemp - curTime <= 0)
                    {
                        continue;
                    }
                }
                if (id == EnumFunctionId.GodMoon)
                {
                    endTimeTemp = GetWeekExtractCloseTime();
                    if (endTimeTemp - curTime <= 0)
                    {
                        continue;
                    }
                }
                if (id == EnumFunctionId.LimitConsumption)
                {
                    endTimeTemp = Singleton<ConsumptionModule>.Instance.GetCloseTime();
                    if (endTimeTemp - curTime <= 0)
                    {
                        continue;
                    }
                }

                if (id == EnumFunctionId.ContinuousRecharge)
                {
                    endTimeTemp = Singleton<SevenDayRechargeModel>.Instance.GetNewSevenDayCloseTime();
                    if (endTimeTemp - curTime <= 0)
                    {
                        continue;
                    }
                }
                // resTime 0 means no candidate yet. Example: ZeroBuy ending at 5000 and GodMoon
                // ending at 4000 at server time 3000 give 4000.
                if (resTime == 0 || resTime > endTimeTemp)
                {
                    resTime = endTimeTemp;
                }
            }
        }

        return resTime;
    }

    /// <summary>
    /// 充值有礼代金券兑换
    /// </summary>
    /// <param name="TuIdx"></param>
    public void SendVoucherRecharge(int TuIdx)
    {
        // The chosen index travels in Value1 of the generic Currency message.
        NetCmd.Currency data = new NetCmd.Currency();
        data.Value1 = TuIdx;
        HallConnector.Instance.SendGSMessage(ClientCmdDef.C_RECHAREG_VOUCHER, data);
    }

}

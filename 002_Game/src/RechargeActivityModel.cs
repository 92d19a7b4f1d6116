/*
 * Singleton for the recharge activity tabs. It maps function ids to their panels and loads the
 * permanent and limited-time tab sets from two FunctionUnlock rows. Init fills those sets first,
 * then registers red point checks and two property listeners. Each red point check goes through
 * CheckRedByFuncId, which asks the module that owns that activity. The property listeners refresh
 * the daily recharge and add-up red points when the hero's matching property changes.
 */
using System.Collections.Generic;

/// <summary>
/// 充值活动模块
/// </summary>
public class RechargeActivityModel : Singleton<RechargeActivityModel>
{
    /// <summary>
    /// 对应的活动界面
    /// </summary>
    public Dictionary<EnumFunctionId, UIPanelType> dictSubViewType = new Dictionary<EnumFunctionId, UIPanelType>()
    {
        {EnumFunctionId.MonthCard, UIDefine.MonthCardView},
        {EnumFunctionId.DailyRecharge, UIDefine.DailyRechargeView},
        {EnumFunctionId.GrowthFund, UIDefine.GrowthFundView},
        {EnumFunctionId.ZeroBuy, UIDefine.ZeroBuyView},
        {EnumFunctionId.DailyGift, UIDefine.DailyGiftView},
        {EnumFunctionId.BigMonthCard, UIDefine.MonthCardView},
        {EnumFunctionId.DiscountGift, UIDefine.DiscountGiftView},
        {EnumFunctionId.AddUpLimit, UIDefine.AddUpLimitView},
        {EnumFunctionId.GodMoon, UIDefine.GodMoonView},
        {EnumFunctionId.LimitConsumption, UIDefine.ConsumptionView},
        {EnumFunctionId.ContinuousRecharge,UIDefine.SevenDayRechargeView},
        {EnumFunctionId.MengXinRecharge,UIDefine.SevenDayRechargeView},
    };

    /// <summary>
    /// 永久页签枚举
    /// </summary>
    public HashSet<EnumFunctionId> hsNormalSubViewType = new HashSet<EnumFunctionId>();
    /// <summary>
    /// 限时页签枚举
    /// </summary>
    public HashSet<EnumFunctionId> hsLimitTimeSubViewType = new HashSet<EnumFunctionId>();

    public override void Dispose()
    {
    }

    /// <summary>
    /// InitData runs before the red point registrations, so the tab sets are filled first.
    /// </summary>
    public override void Init()
    {
        InitData();
        Singleton<RedManager>.Instance.AddRedPointFun((int)ActivityRedType.MonthCard, CheckMonthCardRed, EnumFunctionId.MonthCard);
        Singleton<RedManager>.Instance.AddRedPointFun((int)ActivityRedType.BigMonthCard, CheckBigMonthCardRed, EnumFunctionId.BigMonthCard);
        Singleton<RedManager>.Instance.AddRedPointFun((int)ActivityRedType.GrowthFund, CheckGrowthFundRed, EnumFunctionId.GrowthFund);
        Singleton<RedManager>.Instance.AddRedPointFun((int)ActivityRedType.DailyRecharge, CheckDailyRechargeRed, EnumFunctionId.DailyRecharge);
        // AddMineListener ties these refreshes to the hero's own Attr_DailyRechargeLunNum and
        // Attr_StageTotalReward changes.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_DailyRechargeLunNum, OnUpdateDailyRechargeRed);
        Singleton<RedManager>.Instance.AddRedPointFun((int)ActivityRedType.AddUpLimit, CheckAddUpLimitRed, EnumFunctionId.AddUpLimit);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_StageTotalReward, OnUpdateAddUpLimitRed);
        Singleton<RedManager>.Instance.AddRedPointFun((int)ActivityRedType.GodMoon, CheckGodMoonRed, EnumFunctionId.GodMoon);
        Singleton<RedManager>.Instance.AddRedPointFun((int)ActivityRedType.LimitConsumption, CheckAllRecharge, EnumFunctionId.LimitConsumption);
        Singleton<RedManager>.Instance.AddRedPointFun((int)ActivityRedType.SevenDayRecharge, CheckSevenDayRechargeRed, EnumFunctionId.ContinuousRecharge);
    }

    /// <summary>
    /// The Subset of the ZuanShiBag row fills the permanent set, and the Subset of the HotAct row
    /// fills the limited-time set. The HashSets drop repeated ids.
    /// </summary>
    private void InitData()
    {
        var funcMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)EnumFunctionId.ZuanShiBag) as FunctionUnlockMeta;
        for (int i = 0; i < funcMeta.Subset.Count; i++)
        {
            hsNormalSubViewType.Add(funcMeta.Subset[i]);
        }

        funcMeta = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)EnumFunctionId.HotAct) as FunctionUnlockMeta;
        for (int i = 0; i < funcMeta.Subset.Count; i++)
        {
            hsLimitTimeSubViewType.Add(funcMeta.Subset[i]);
        }
    }

    #region 红点

    private bool CheckMonthCardRed()
    {
        return this.CheckRedByFuncId(EnumFunctionId.MonthCard);
    }

    private bool CheckBigMonthCardRed()
    {
        return this.CheckRedByFuncId(EnumFunctionId.BigMonthCard);
    }

    private bool CheckGrowthFundRed()
    {
        return this.CheckRedByFuncId(EnumFunctionId.GrowthFund);
    }

    private bool CheckDailyRechargeRed()
    {
        return this.CheckRedByFuncId(EnumFunctionId.DailyRecharge);
    }
    private bool CheckSevenDayRechargeRed()
    {
        return this.CheckRedByFuncId(EnumFunctionId.ContinuousRecharge);
    }
    private bool CheckMagicBoxRed()
    {
        return this.CheckRedByFuncId(EnumFunctionId.MagicBox);
    }

    /// <summary>
    /// The changed property is not read; any change just asks RedManager to re-run the daily
    /// recharge check.
    /// </summary>
    private void OnUpdateDailyRechargeRed(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType((int)ActivityRedType.DailyRecharge);
    }

    private bool CheckAddUpLimitRed()
    {
        return this.CheckRedByFuncId(EnumFunctionId.AddUpLimit);
    }

    private void OnUpdateAddUpLimitRed(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType((int)ActivityRedType.AddUpLimit);
    }

    private bool CheckGodMoonRed()
    {
        return this.CheckRedByFuncId(EnumFunctionId.GodMoon);
    }

    /// <summary>
    /// Returns false unless the LimitConsumption function is unlocked and ConsumptionModule reports
    /// the activity open. Then it returns true if CheckRecharge is true for any configured
    /// SpecialGiftMeta.
    /// </summary>
    private bool CheckAllRecharge()
    {
        if(!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.LimitConsumption,false))
            return false;
        var isOpen = Singleton<ConsumptionModule>.Instance.IsOpen();
        if(!isOpen) return false;
        bool hasRed = false;
        var data = Singleton<ConsumptionModule>.Instance.GetAllCfgData();
        for (int i = 0; i < data.Count; i++)
        {
            var cfg = data[i] as SpecialGiftMeta;
            var recharge = Singleton<ConsumptionModule>.Instance.CheckRecharge(cfg);
            if (isOpen && !hasRed && recharge)
                hasRed = true;
        }

        return hasRed;
    }

    #endregion

    /// <summary>
    /// Sends each function id to the check of the module that owns it. Ids with no case return
    /// false.
    /// </summary>
    private bool CheckRedByFuncId(EnumFunctionId funcId)
    {
        switch (funcId)
        {
            case EnumFunctionId.MonthCard:
                return Singleton<RechargeModule>.Instance.FuncCheckWeekCardDailyReward();
            case EnumFunctionId.DailyRecharge:
                return Singleton<RechargeModule>.Instance.CheckGetState();
            case EnumFunctionId.GrowthFund:
                return Singleton<RechargeModule>.Instance.CheckGrowthFundRewardAll();
            case EnumFunctionId.ZeroBuy:
                return Singleton<ZeroBuyModel>.Instance.HasRed();
            case EnumFunctionId.DailyGift:
                return Singleton<DailyGiftModel>.Instance.CheckRed();
            case EnumFunctionId.BigMonthCard:
                return Singleton<RechargeModule>.Instance.FuncBigCardDailyReward();
            case EnumFunctionId.DiscountGift:
                return Singleton<DiscountGiftModule>.Instance.HasRed();
            case EnumFunctionId.AddUpLimit:
                return Singleton<RechargeModule>.Instance.CheckLimitGetState();
            case EnumFunctionId.GodMoon:
                return Singleton<RechargeModule>.Instance.CheckGodMoonGetState();
            // Leads back to CheckAllRecharge, so both paths give the same result.
            case EnumFunctionId.LimitConsumption:
                return CheckAllRecharge();
            case EnumFunctionId.ContinuousRecharge:
                return Singleton<SevenDayRechargeModel>.Instance.CheckNewSevenDayRedDot();
            case EnumFunctionId.MagicBox:
                return Singleton<MagicBoxModel>.Instance.CheckRedDot();
        }
        return false;
    }
}

/*
 * Coordinates the festival activity hub. Init first reads the Subset of FunctionUnlock row 100064
 * into the set of festival sub-functions, then registers one red point check per activity with
 * RedManager, each delegating to the owning model. GetEndTime takes the latest end time reported
 * by the individual activity models. CheckIfServerTimeIsReached is the server open day gate those
 * models apply to configured rows. dictSubViewType maps each sub-function id to the panel that
 * shows it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 节日活动
/// </summary>
public class FestivalActivityModel : Singleton<FestivalActivityModel>
{
    /// <summary>
    /// Filled by InitFunctionData; GetAllActivities hands out this same set, not a copy.
    /// </summary>
    private HashSet<EnumFunctionId> festivalSubViewType = new HashSet<EnumFunctionId>();
    /// <summary>
    /// Public and mutable; reading an id that is not listed through the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<EnumFunctionId, UIPanelType> dictSubViewType = new Dictionary<EnumFunctionId, UIPanelType>()
    {
        {EnumFunctionId.FestivalExchange, UIDefine.FestivalExchangeView},//积分兑换表
        {EnumFunctionId.FestivalLoginRewards, UIDefine.FestivalLoginRewardsView },//登录有礼
        {EnumFunctionId.FestivalGift, UIDefine.FestivalGiftView },//商城礼包
        {EnumFunctionId.FestivalFashionPack, UIDefine.FestivalFashionPackView },//时装礼包 
        {EnumFunctionId.FestivalWeaponPack, UIDefine.FestivalWeaponPackView },//时武器礼包
        {EnumFunctionId.FestivalActivityConCharge, UIDefine.FestivalActivityConChargeView},//连充
        {EnumFunctionId.FestivalActivityPet, UIDefine.FestivalActivityPetConChargeView},//开心连充
        {EnumFunctionId.FestivalActivityBingo, UIDefine.FestivalActivityBingoConChargeView},//bingo
        {EnumFunctionId.FestivalRefMonsterModel, UIDefine.FestivalRefMonsterView},//刷怪
        {EnumFunctionId.FragmentInlayChange, UIDefine.FestivalExchange2View},//积分兑换2
        {EnumFunctionId.FestivalExchange_3, UIDefine.FestivalExchange3View},//积分兑换3
        {EnumFunctionId.FestivalActivityDraw, UIDefine.FestivalRechargeDrawView},//充值抽大奖
        {EnumFunctionId.FestivalActivityDailyCharge, UIDefine.FestivalActivityDailyChargeView},//每日充值
        {EnumFunctionId.FestivalFindNpc, UIDefine.FestivalFindNpcView},//找NPC
        { EnumFunctionId.FestivalDailyGift, UIDefine.FestivalDailyGiftView }//每日礼包
    };

    public override void Dispose() {
    }
    /// <summary>
    /// 获取结束时间
    /// </summary>
    /// <returns></returns>
    public int GetEndTime()
    {
        // Starts from exchange type 1 and raises endTime whenever a later source reports a larger
        // value, so a source returning 0 never lowers it. Example: 0, 500 and 300 give 500; if
        // every source returns 0, the result is 0.
        int endTime = 0;
        endTime = FestivalExchangeModel.Instance.GetEndTime(EnumFestivalExchangeType.TYPE_1);
        int value = FestivalExchangeModel.Instance.GetEndTime(EnumFestivalExchangeType.TYPE_2);
        if (value > endTime)
        {
            endTime = value;
        }
        value = FestivalExchangeModel.Instance.GetEndTime(EnumFestivalExchangeType.TYPE_3);
        if (value > endTime)
        {
            endTime = value;
        }
        value = FestivalLoginRewardsModel.Instance.GetEndTime();
        if (value > endTime)
        {
            endTime = value;
        }

        //找NPC
        value = FestivalFindNpcModel.Instance.EndTime;
        if (value > endTime)
        {
            endTime = value;
        }
        
        value = FestivalActivityPetConChargeModel.Instance.GetEndTime();
        if (value > endTime)
        {
            endTime = value;
        }
        value = FestivalGiftModel.Instance.GetEndTime();
        if (value > endTime)
        {
            endTime = value;
        }
        value = FestivalFashionPackModel.Instance.GetEndTime();
        if (value > endTime)
        {
            endTime = value;
        }
        value = FestivalActivityConChargeModel.Instance.GetEndTime();
        if (value > endTime)
        {
            endTime = value;
        }
        value = FestivalRefMonsterModel.Instance.GetEndTime();
        if (value > endTime)
        {
            endTime = value;
        }
        value = RechargeModule.Instance.GetWeekExtractCloseTime();
        if (value > endTime)
        {
            endTime = value;
        }
        return endTime;
    }


    public bool CheckIfServerTimeIsReached(string openTimevalue)
    {
        // A row with no configured open time is never gated.
        if (string.IsNullOrEmpty(openTimevalue))
        {
            return true;
        }
        // Passes while the server's open day is at or before the configured time plus 18000
        // seconds (5 hours). Example: if the configured time converts to T, a server opened at T +
        // 3600 passes and one opened at T + 20000 does not.
        int severTimestamp = TimeManager.Instance.GetServerOpenDayTime();
        //运营后台设置为进入后台时间，不是零点 固定加5小时
        int openTimestamp = TimeManager.Instance.ConvertDateStrToStamp(openTimevalue) + 18000;

        if (severTimestamp <= openTimestamp)
        {
            return true;
        }

        return false;
    }

    public HashSet<EnumFunctionId> GetAllActivities()
    {
        return festivalSubViewType;
    }

    public override void Init()
    {
        // Function data is loaded before the red points are registered.
        InitFunctionData();
        InitRedPoint();
    }

    private void InitFunctionData()
    {
        // Every id in the row's Subset is added; the HashSet ignores duplicates.
        FunctionUnlockMeta meta = DaoManager.Instance.Query(DBName.FunctionUnlockDB, 100064) as FunctionUnlockMeta;
        for (int i = 0; i < meta.Subset.Count; i++)
        {
            festivalSubViewType.Add(meta.Subset[i]);
        }
    }

    private void InitRedPoint()
    {
        // Each registration ties a red type id to a check and to its function id. The daily charge
        // entry below uses the literal 8, the same id FestivalActivityDailyChargeModel refreshes.
        RedManager.Instance.AddRedPointFun((int)EnumOftenType.FestivalLoginRewards, FestivalLoginRewardsRedPoint, EnumFunctionId.FestivalLoginRewards);
        RedManager.Instance.AddRedPointFun((int)EnumOftenType.FestivalActivityPet, FestivalActivityPetRedPoint, EnumFunctionId.FestivalActivityPet);
        RedManager.Instance.AddRedPointFun((int)EnumOftenType.FestivalActivityBingo, FestivalActivityBingoPoint, EnumFunctionId.FestivalActivityBingo);
        RedManager.Instance.AddRedPointFun((int)EnumOftenType.FestivalExchange, FestivalExchangeRedPoint, EnumFunctionId.FestivalExchange);
        RedManager.Instance.AddRedPointFun((int)EnumOftenType.FestivalExchange2, FestivalExchange2RedPoint, EnumFunctionId.FragmentInlayChange);
        RedManager.Instance.AddRedPointFun((int)EnumOftenType.FestivalExchange3, FestivalExchange3RedPoint, EnumFunctionId.FestivalExchange_3);
        RedManager.Instance.AddRedPointFun((int)EnumOftenType.FestivalActivityConCharge, FestivalActivityConChargeRedPoint, EnumFunctionId.FestivalActivityConCharge);
        RedManager.Instance.AddRedPointFun((int)EnumOftenType.FestivalActivityDraw, FestivalActivityRechargeDrawRedPoint, EnumFunctionId.FestivalActivityDraw);
        RedManager.Instance.AddRedPointFun(8, CheckFestivalActivityDailyChargeRed, EnumFunctionId.FestivalActivityDailyCharge);
    }

    private bool FestivalLoginRewardsRedPoint()
    {
        return FestivalLoginRewardsModel.Instance.IsShowRedPoint();
    }

    private bool FestivalActivityPetRedPoint()
    {
        return FestivalActivityPetConChargeModel.Instance.IsShowRedPoint();
    }
    private bool FestivalActivityBingoPoint()
    {
        return FestivalActivityBingoConChargeModel.Instance.IsShowRedPoint();
    }

    private bool FestivalExchangeRedPoint()
    {
        return FestivalExchangeModel.Instance.IsShowRedPoint(EnumFestivalExchangeType.TYPE_1);
    }
    private bool FestivalExchange2RedPoint()
    {
        return FestivalExchangeModel.Instance.IsShowRedPoint(EnumFestivalExchangeType.TYPE_2);
    }

    private bool FestivalExchange3RedPoint()
    {
        return FestivalExchangeModel.Instance.IsShowRedPoint(EnumFestivalExchangeType.TYPE_3);
    }

    private bool FestivalActivityConChargeRedPoint()
    {
        return FestivalActivityConChargeModel.Instance.IsShowRedPoint();
    }

    private bool FestivalGiftRedPoint()
    {
        return FestivalGiftModel.Instance.IsShowRedPoint();
    }

    private bool FestivalFashionPackRedPoint()
    {
        return FestivalFashionPackModel.Instance.IsShowRedPoint();
    }

    /// <summary>
    /// True only when the recharge carnival is open and the weekly extraction count is above zero.
    /// </summary>
    private bool FestivalActivityRechargeDrawRedPoint()
    {
        bool isOpen = RechargeModule.Instance.CheckGodMoonOpen(CarnivalOpenType.Recharge);
        int extractNum = RechargeModule.Instance.GetWeekExtractNum();
        return isOpen && extractNum > 0;
    }

    private bool CheckFestivalActivityDailyChargeRed()
    {
        return FestivalActivityDailyChargeModel.Instance.CheckGetState();
    }

    /// <summary>
    /// Forces seven of the registered checks to run again. Red type 8 is not in this list;
    /// FestivalActivityDailyChargeModel refreshes it on its own data and property changes.
    /// </summary>
    public void UpdateRedPoint()
    {
        RedManager.Instance.UpdateRedType((int)EnumOftenType.FestivalLoginRewards);
        RedManager.Instance.UpdateRedType((int)EnumOftenType.FestivalActivityPet);
        RedManager.Instance.UpdateRedType((int)EnumOftenType.FestivalActivityBingo);
        RedManager.Instance.UpdateRedType((int)EnumOftenType.FestivalExchange);
        RedManager.Instance.UpdateRedType((int)EnumOftenType.FestivalExchange2);
        RedManager.Instance.UpdateRedType((int)EnumOftenType.FestivalExchange3);
        RedManager.Instance.UpdateRedType((int)EnumOftenType.FestivalActivityDraw);
    }
}

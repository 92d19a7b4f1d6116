/*
 * Reads the player's bless value and its current cap, sends the daily bless claim request, and
 * supplies a red-point check to RedManager. Init registers IsHaveRed for red-point type 46 under
 * the AllianceWill function, and passes the set {1, 2} to AddRedTypeUpdateItemIds for the same
 * type. Each table getter follows the same chain: current season stage, then SeasonStageMeta, then
 * its ValkyrId, then ValkyrMeta, and returns one field. The red-point check covers bless ids 1 and
 * 2. It combines a daily time window, the amount already taken, an item count and the
 * isShowBlessPanel flag.
 */
using System.Collections.Generic;
using DG.Tweening;
using Google.Protobuf;
using UnityEngine;

public class BlessModule : Singleton<BlessModule>
{
    public int BlessItemId = 356;
    public override void Dispose()
    {
    }

    public override void Init()
    {
        // RedManager calls IsHaveRed for type 46; the function id ties the red point to the
        // AllianceWill feature.
        Singleton<RedManager>.Instance.AddRedPointFun(46, IsHaveRed, EnumFunctionId.AllianceWill);
        HashSet<int> redItemIds = new HashSet<int>();
        redItemIds.Add(1);
        redItemIds.Add(2);
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(46, redItemIds);
    }

    public int GetBlessValue()
    {  
        // The bless value is stored as a hero property and is narrowed to int here.
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_HangingValue);
    }
    //获取玩家当前可获取的祝福值的最大上限
    public int GetNowBlessLimit()
    {
        // The chain assumes both table queries succeed; a missing row gives null from the
        // as-casts, and the next field access then throws.
        var seasonId = Singleton<SeasonModel>.Instance.GetCurStage();
        var seasonMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, seasonId) as SeasonStageMeta;
        var valkyrId = seasonMeta.ValkyrId;
        ValkyrMeta valkyrMeta = Singleton<DaoManager>.Instance.Query(DBName.ValkyrDB, valkyrId) as ValkyrMeta;

        int addValue = GetPrivilegeAddValue();
        // The cap is the Valkyr table limit plus the recharge privilege bonus, e.g. Toplimit 1000
        // with a 200 privilege gives 1200.
        return  valkyrMeta.Toplimit + addValue;
    }

    public int GetNowBaseEXP() 
    {
        var seasonId = Singleton<SeasonModel>.Instance.GetCurStage();
        var seasonMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, seasonId) as SeasonStageMeta;
        var valkyrId = seasonMeta.ValkyrId;
        ValkyrMeta valkyrMeta = Singleton<DaoManager>.Instance.Query(DBName.ValkyrDB, valkyrId) as ValkyrMeta;
        return valkyrMeta.BaseEXP;
    }
    public int GetNowEXPMag()
    {
        var seasonId = Singleton<SeasonModel>.Instance.GetCurStage();
        var seasonMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, seasonId) as SeasonStageMeta;
        var valkyrId = seasonMeta.ValkyrId;
        ValkyrMeta valkyrMeta = Singleton<DaoManager>.Instance.Query(DBName.ValkyrDB, valkyrId) as ValkyrMeta;
        return valkyrMeta.BaseExpMag;
    }

    public string GetLvRange()
    {
        // 季度表&女戴芙表
        var seasonId = Singleton<SeasonModel>.Instance.GetCurStage();
        var seasonMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, seasonId) as SeasonStageMeta;
        var valkyrId = seasonMeta.ValkyrId;
        ValkyrMeta valkyrMeta = Singleton<DaoManager>.Instance.Query(DBName.ValkyrDB, valkyrId) as ValkyrMeta;
        return LanguageManager.GetFormat("Global_LvRange", valkyrMeta.LevelMin, valkyrMeta.LevelMax);
    }
    public bool IsBlessFull()
    {
        // Reaching the cap exactly already counts as full, because the test is >=.
        return GetBlessValue() >= GetNowBlessLimit();
    }



    /// <summary>
    /// Defaults to bless id 1; the server reply is not handled in this class.
    /// </summary>
    public void SendGetBlessValue(int blessId = 1)
    {
        NetCmd.GetDailyHangingValue getDailyHangingValue = new NetCmd.GetDailyHangingValue();
        getDailyHangingValue.Id = blessId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_HANGING_GET_DAILY_VALUE, getDailyHangingValue);
    }
    public int GetPrivilegeAddValue()
    {
        return Singleton<RechargeModule>.Instance.GetPrivilege("hangingvaluemax");
    }
    public int GetPrivilegeAddGetValue()
    {
        return Singleton<RechargeModule>.Instance.GetPrivilege("gethangingvalue");
    }
    public bool IsHaveRed()
    {
        // While the feature is closed, no red point is shown, whatever the bless state.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.AllianceWill, false))
        {
            return false;
        }
        // Short-circuits, so bless id 2 is only checked when id 1 has no red point.
        return HaveRedByBlessId(1) || HaveRedByBlessId(2);
    }
    private bool HaveRedByBlessId(int blessId)
    {
        DailyHangingValueMeta data = Singleton<DaoManager>.Instance.Query(DBName.DailyHangingValueDB, blessId) as DailyHangingValueMeta; ;
        // GetTime holds "begin:end" in whole hours, and int.Parse throws on anything else. For
        // "12:14", begin is todayzerotime + 43200 and end is todayzerotime + 50400.
        int beginTime = int.Parse(data.GetTime.Split(":")[0]);
        int endTime = int.Parse(data.GetTime.Split(":")[1]);
        int todayzerotime = Singleton<TimeManager>.Instance.GetServerTodayStartStamp();
        int beginTimeStamp = todayzerotime + beginTime * 3600;
        int endTimeStamp = todayzerotime + endTime * 3600;
        int CurTimeStamp = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        // Zero means nothing has been taken yet for this bless id.
        int LevelRange = Singleton<HeroModel>.Instance.GetBlessValueAlreadyGet(blessId);
        // The window includes both ends; inside it, the red point shows only if nothing was taken.
        if (CurTimeStamp >= beginTimeStamp && CurTimeStamp <= endTimeStamp)
        {
            if (LevelRange == 0)
            {
                return true;
            }
        }
        else
        {
            // After the window closes unclaimed, ExtraConsume ("itemId:count") decides the red
            // point. It shows only if the player holds that many of the item and the bless panel
            // is not showing. Before the window opens, nothing is shown.
            if (LevelRange == 0 && CurTimeStamp > endTimeStamp)
            {
                int ItemId = int.Parse(data.ExtraConsume.Split(":")[0]);
                var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, ItemId) as ItemMeta;
                int ItemCount = int.Parse(data.ExtraConsume.Split(":")[1]);
                if (Singleton<ItemModel>.Instance.CheckItemCount(ItemId, ItemCount, false) && !isShowBlessPanel)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// While true, the late-claim red point in HaveRedByBlessId is suppressed; it is not set
    /// anywhere in this class.
    /// </summary>
    public bool isShowBlessPanel = false;
}

/*
 * Client state for a treasure upgrade activity. It finds the open activity id in
 * TreasureUpgradeDB, caches that id with its start and end times, and reads the per-level config
 * row keyed by activity id and the hero's current level. Daily upgrade and open counts, level and
 * floor progress come from hero properties, while limits and costs come from the level row. The
 * red point registered in Init shows while the login flag is set and both daily counts are below
 * their limits. Day changes and Clear reset the cached activity id and max level so that they are
 * computed again.
 */
using LitJson;
using System.Collections.Generic;

public class TotoroTreasuryModel : Singleton<TotoroTreasuryModel>
{
    /// <summary>
    /// Set at start and by UpdateTimeRed and Clear, and cleared by SetDengLuRed; IsRed requires it
    /// to be true.
    /// </summary>
    private bool isDengLuRed = true;
    private int maxLevel = 0;
    private bool curSeleced = false;
    private bool isFastShopping = false;
    private int startTime = 0;
    private int endTime = 0;
    private int actId = 0;
    public override void Dispose()
    {
    }
    public override void Init()
    {
        // Registers IsRed as the check for this red type; HasRed asks RedManager to run it again.
        Singleton<RedManager>.Instance.AddRedPointFun(RED_TYPE.RED_TYPE_TOTORO_TREASURY, IsRed);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
    }

    private void OnDayChange(object obj)
    {
        // The order matters: the activity id is refreshed first, so GetMaxLevel counts rows for
        // the new activity.
        GetActId(true);
        GetMaxLevel(true);
    }

    //登录时刷新红点
    public void UpdateTimeRed()
    {
        isDengLuRed = true;
        HasRed();
    }

    //刷新红点
    public void HasRed()
    {
        Singleton<RedManager>.Instance.UpdateRedType(RED_TYPE.RED_TYPE_TOTORO_TREASURY);
    }

    /// <summary>
    /// 红点判断 
    /// 升级次数小于最大次数
    /// 开箱子次数小于最大次数
    /// </summary>
    /// <returns></returns>
    public bool IsRed()
    {
        if (!IsOpen()) return false;
        // Both limits must still have room. For example, 2 of 3 upgrades and 1 of 1 openings give
        // no red point, because the opening limit is reached.
        return isDengLuRed && (GetUpCount() < GetMaxUp() && GetOpenCount() < GetMaxOpen());
    }

    /// <summary>
    /// 删除登录时的红点
    /// </summary>
    public void SetDengLuRed()
    {
        isDengLuRed = false;
        Singleton<TotoroTreasuryModel>.Instance.HasRed();
    }

    public bool IsOpen(bool isReset = false)
    {
        return GetActId(isReset) > 0;
    }

    public int GetActId(bool isReset = false)
    {
        // A cached id above 0 is reused unless isReset is set; a cached 0 always triggers a new
        // scan.
        if (actId > 0 && !isReset) return actId;
        actId = 0;
        int season = Singleton<SeasonModel>.Instance.GetCurSeason();
        List<IMeta> datas = Singleton<DaoManager>.Instance.QueryAll(DBName.TreasureUpgradeDB);
        for (int i = 0; i < datas.Count; i++)
        {
            int startTime = 0;
            int endTime = 0;
            #region 判断活动是否开启 开启则设置StartTime EndTime ActId
            TreasureUpgradeMeta gameData = datas[i] as TreasureUpgradeMeta;
            bool seasonCanUse = false;
            // Rows with timetype 1 or 5 are skipped once the current season is above 1. All other
            // rows are checked in every season.
            if (gameData.timetype == 1 || gameData.timetype == 5) seasonCanUse = season > 1;
            if (seasonCanUse) continue;
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)gameData.timetype, gameData.timevalue, ref startTime, ref endTime);
            // The first open row in table order wins, and its times are stored in the fields. When
            // no row is open, actId stays 0 and the stored times keep their earlier values.
            if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(startTime, endTime))
            {
                actId = gameData.ActivityID;
                this.startTime = startTime;
                this.endTime = endTime;
                break;
            }
            #endregion
        }
        return actId;
    }

    /// <summary>
    /// 返回meida开始时间
    /// </summary>
    public int GetOpenTime()
    {
        return startTime;
    }

    /// <summary>
    /// 返回meida结束时间
    /// </summary>
    public int GetCloseTime()
    {
        return endTime;
    }

    /// <summary>
    /// 返回持续时间
    /// </summary>
    public int DurationTime()
    {
        return endTime - startTime;
    }

    /// <summary>
    /// 设置是否点击
    /// </summary>
    public void SetSeleced(bool select)
    {
        curSeleced = select;
    }

    /// <summary>
    /// 获取是否点击
    /// </summary>
    public bool GetSeleced()
    {
        return curSeleced;
    }


    /// <summary>
    /// 设置是否极速抢购中
    /// </summary>
    public void SetFastShopping(bool value)
    {
        isFastShopping = value;
    }

    /// <summary>
    /// 获取是否极速抢购中
    /// </summary>
    public bool GetFastShopping()
    {
        return isFastShopping;
    }


    /// <summary>
    /// 获取当前层数
    /// </summary>
    public (int, int) GetCurLevelTypeAndValue()
    {
        TreasureUpgradeMeta meta = GetLvlCfg();
        return (meta.FloorsType, meta.Floors);
    }


    /// <summary>
    /// 获取极速购买的信息
    /// </summary>
    public (int, int) GetShoppingInfo()
    {
        GameData gameData = new GameData();
        gameData["actId"] = GetActId();
        gameData["level"] = 0;
        // Reads the QuickPurchase shop id from the level 0 row of the active activity, then the
        // original price item count of that shop entry.
        int id = (Singleton<DaoManager>.Instance.Query(DBName.TreasureUpgradeDB, gameData, true) as TreasureUpgradeMeta).QuickPurchase;
        int price = (Singleton<DaoManager>.Instance.Query(DBName.ShoppingDB, id, true) as ShoppingMeta).OriginalPrice.itemCount;

        return (id, price);
    }

    /// <summary>
    /// 结束一次活动后的内存清理
    /// </summary>
    public void Clear()
    {
        // startTime and endTime are left as they are; GetActId overwrites them when it next finds
        // an open row.
        maxLevel = 0;
        curSeleced = false;
        isFastShopping = false;
        isDengLuRed = true;
        actId = 0;
    }
    /// <summary>
    /// 当前等级
    /// </summary>
    public int GetLevel()
    {
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_UpgradeTreasureLevel);
    }

    /// <summary>
    /// 最大等级
    /// </summary>
    public int GetMaxLevel(bool isReset = false)
    {
        // Max level is the number of TreasureUpgradeDB rows that share the active activity id, so
        // 6 such rows give 6. The count stays cached while it is above 0.
        if (maxLevel > 0 && !isReset) return maxLevel;
        List<IMeta> datas = Singleton<DaoManager>.Instance.QueryAll(DBName.TreasureUpgradeDB);
        int actId = GetActId();
        maxLevel = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            int _actId = (datas[i] as TreasureUpgradeMeta).ActivityID;
            if (_actId == actId) maxLevel += 1;
        }
        return maxLevel;
    }

    /// <summary>
    /// 当前等级的配置数据
    /// </summary>
    public TreasureUpgradeMeta GetLvlCfg()
    {
        // Rows are found by the pair of actId and level, so each activity has one row per level.
        GameData gameData = new GameData();
        gameData["actId"] = GetActId();
        gameData["level"] = GetLevel();
        return Singleton<DaoManager>.Instance.Query(DBName.TreasureUpgradeDB, gameData, true) as TreasureUpgradeMeta;
    }
    /// <summary>
    /// 升级次数
    /// </summary>
    public long GetUpCount()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_UpgradeTreasureDayUpgradeTimes);
    }

    /// <summary>
    /// 最大升级次数
    /// </summary>
    public int GetMaxUp()
    {
        return GetLvlCfg().MaxUp;
    }

    /// <summary>
    /// 名字
    /// </summary>
    public string GetName()
    {
        return GetLvlCfg().Name;
    }

    /// <summary>
    /// 等级对应名字
    /// </summary>
    public string GetNameByLevel(int level)
    {
        return GetCfgByLevel(level).Name;
    }

    /// <summary>
    /// 等级对应配置
    /// </summary>
    public TreasureUpgradeMeta GetCfgByLevel(int level)
    {
        GameData gameData = new GameData();
        gameData["actId"] = GetActId();
        gameData["level"] = level;
        return Singleton<DaoManager>.Instance.Query(DBName.TreasureUpgradeDB, gameData, true) as TreasureUpgradeMeta;
    }


    /// <summary>
    /// 开箱子次数
    /// </summary>
    public long GetOpenCount()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_UpgradeTreasureDayOpenTimes);
    }

    /// <summary>
    /// 最大开箱子次数
    /// </summary>
    public int GetMaxOpen()
    {
        return GetLvlCfg().MaxOpen;
    }

    /// <summary>
    /// 当前楼层
    /// </summary>
    public long GetCurFloors()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_UpgradeTreasureCurExp);
    }

    /// <summary>
    /// 目标楼层
    /// </summary>
    public int GetFloors()
    {
        return GetLvlCfg().Floors;
    }

    /// <summary>
    /// 消耗
    /// </summary>
    public (int, int) GetCost()
    {
        // Consume must be two integers joined by a colon: "101:5" gives (101, 5). Fewer than two
        // parts or non-numeric text throws.
        string[] costs = GetLvlCfg().Consume.Split(':');
        return (int.Parse(costs[0]), int.Parse(costs[1]));
    }

    /// <summary>
    /// 等级消耗
    /// </summary>
    public (int, int) GetCostByLevel(int level)
    {
        string[] costs = GetCfgByLevel(level).Consume.Split(':');
        return (int.Parse(costs[0]), int.Parse(costs[1]));
    }

    /// <summary>
    /// 全服公告key
    /// </summary>
    public string GetGlobalText()
    {
        GameData gameData = new GameData();
        gameData["actId"] = GetActId();
        gameData["level"] = GetLevel();
        return (Singleton<DaoManager>.Instance.Query(DBName.TreasureUpgradeDB, gameData, true) as TreasureUpgradeMeta).GlobalText;
    }

    /// <summary>
    /// 发送强化
    /// </summary>
    public void SendStreng()
    {
        // Sends the request with no payload.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_UPGRADE_TREASURE_DO_UPGRADE, null);
    }

    /// <summary>
    /// 发送开启
    /// </summary>
    public void SendOpen()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_UPGRADE_TREASURE_DO_OPEN, null);
    }

    /// <summary>
    /// 发送开启
    /// </summary>
    public void SendOpenMsg(int times)
    {
        // Uses the same command as SendOpen, but with a body that carries the number of openings.
        NetCmd.UpgradeTreasurePrizeList upgradeTreasurePrizeList = new NetCmd.UpgradeTreasurePrizeList();
        upgradeTreasurePrizeList.OpenNum = times;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_UPGRADE_TREASURE_DO_OPEN, upgradeTreasurePrizeList);
    }
}

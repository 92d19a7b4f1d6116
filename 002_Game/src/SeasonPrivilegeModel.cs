/*
 * Tracks the season privilege: which privileges were bought, which purchase rewards were claimed,
 * today's buff count and the last idle-reward claim time. The server fills it through
 * SetSeasonPrivilegeInfo and the single-field setters, and each of them refreshes the
 * SeasonPrivilege red point. The red point lights when a purchase reward is unclaimed, an idle
 * reward is ready or a buff can still be taken. Config rows are read for the season given by
 * SeasonModel.GetCurSeason.
 */
using System.Collections.Generic;

/// <summary>
/// 赛季特权
/// </summary>
public class SeasonPrivilegeModel : Singleton<SeasonPrivilegeModel>
{
    /// <summary>
    /// 已购买的特权
    /// </summary>
    private HashSet<uint> _privilegeList = new HashSet<uint>();
    /// <summary>
    /// 已领取购买奖励的rechargeId
    /// </summary>
    private HashSet<uint> _prizeList = new HashSet<uint>();
    /// <summary>
    /// 当天购买的buff次数
    /// </summary>
    private uint _buffNum;
    /// <summary>
    /// 上次领取的挂机奖励时间
    /// </summary>
    private uint _lastRewardTime;

    public override void Dispose()
    {
    }

    public override void Init()
    {
        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.SeasonPrivilege, UpdateRedPoint, EnumFunctionId.SeasonPrivilege);
    }

    private bool UpdateRedPoint()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.SeasonPrivilege)) return false;
        bool hasUnGetReward = HasUnGetReward();
        bool canGetACItems = CheckCanGetACItems();
        bool canGetBuff = IsCanGetBuff();

        // All three checks are evaluated before the results are combined.
        return hasUnGetReward || canGetACItems || canGetBuff;

    }

    /// <summary>
    /// 是否有未领取的购买奖励
    /// </summary>
    /// <returns></returns>
    public bool HasUnGetReward()
    {
        // Compares only the two set sizes. For example, two privileges bought with one prize
        // claimed gives true, without matching ids.
        return _prizeList.Count < _privilegeList.Count;
    }

    public void Clear()
    {
        _privilegeList.Clear();
        _prizeList.Clear();
        _buffNum = 0;
        _lastRewardTime = 0;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="proto"></param>
    public void SetSeasonPrivilegeInfo(NetCmd.SeasonPrivilegeInfo proto)
    {
        // The server message replaces both sets entirely rather than merging into them.
        _privilegeList.Clear();
        _prizeList.Clear();
        _buffNum = proto.BuffNum;
        _lastRewardTime = proto.HangingRewardTime;
        foreach (var info in proto.PrivilegeList)
        {
            _privilegeList.Add(info);
        }
        foreach (var info in proto.PrizeList)
        {
            _prizeList.Add(info);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSeasonPrivilegeInfo);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.SeasonPrivilege);
	}
    public void SetBuffNum(uint num)
    {
        _buffNum = num;
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.SeasonPrivilege);
	}
    public void SetLastRewardTime(uint time)
    {
        _lastRewardTime = time;
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.SeasonPrivilege);
	}
    public void SetPrizeState(uint rechargeId)
    {
        // A reward already claimed changes nothing and triggers no red-point refresh.
        if (_prizeList.Contains(rechargeId)) return;
        _prizeList.Add(rechargeId);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.SeasonPrivilege);
	}

    /// <summary>
    /// 今日已领取了几次buff
    /// </summary>
    /// <returns></returns>
    public uint GetBuffNum()
    {
        return _buffNum;
    }

    /// <summary>
    /// 上次领取挂机奖励的时间
    /// </summary>
    /// <returns></returns>
    public uint GetLastRewardTime()
    {
        return _lastRewardTime;
    }

    /// <summary>
    /// 获取特权是否已购买
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool HasBuyPrivilege(uint id)
    {
        return _privilegeList.Contains(id);
    }

    /// <summary>
    /// 获取购买奖励是否已领取
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool HasGetReward(uint id)
    {
        return _prizeList.Contains(id);
    }

    /// <summary>
    /// 返回挂机奖励已挂机的时间
    /// </summary>
    /// <returns></returns>
    public int GetCurWaitTime()
    {
        uint lastRewardTime = GetLastRewardTime();
        // A last claim time of 0 means nothing is pending, so the result is 0.
        if (lastRewardTime == 0) return 0;
        // Elapsed whole hours, capped at HangingRewardTime[1] minutes converted to hours. For
        // example, 7200 seconds with a cap of 480 gives min(2, 8) = 2.
        int time = (int)System.Math.Floor((Singleton<TimeManager>.Instance.ServerTimeSecInt - lastRewardTime) / 3600f);
        int timeMax = (int)System.Math.Floor(GlobalDao.GetGlobal().HangingRewardTime[1] / 60f);
        return System.Math.Min(time, timeMax);

    }

    /// <summary>
    /// 领取几次buff的
    /// </summary>
    /// <returns></returns>
    public bool IsCanGetBuff()
    {
        if (!HasBuyCurSeasonPrivilege()) return false;
        // The daily buff limit is the "dailybuff" entry of the current season's privilege config.
        return _buffNum < GetPrivilege("dailybuff");
    }

    public int GetPrivilege(string key)
    {
        int seasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
        SeasonPrivilegeMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SeasonPrivilegeDB, seasonId) as SeasonPrivilegeMeta;
        return meta.Privilege[key];
    }

    public uint GetCurSeasonRechargeId()
    {
        int seasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
        SeasonPrivilegeMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SeasonPrivilegeDB, seasonId) as SeasonPrivilegeMeta;
        return (uint)meta.RechargeId;
    }

    /// <summary>
    /// 判断是否已购买当前赛季特权
    /// </summary>
    /// <returns></returns>
    public bool HasBuyCurSeasonPrivilege()
    {
        // When the function is not open, the privilege counts as not bought, and no config lookup
        // happens.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.SeasonPrivilege, false)) return false;
        uint id = GetCurSeasonRechargeId();
        return HasBuyPrivilege(id);
    }

    /// <summary>
    /// 是否可以领取挂机奖励
    /// </summary>
    /// <returns></returns>
    public bool CheckCanGetACItems()
    {
        bool hasBuy = HasBuyCurSeasonPrivilege();
        // Elapsed minutes must reach HangingRewardTime[0]. A last claim time of 0 makes the
        // elapsed time equal to the whole server timestamp.
        int time = (int)System.Math.Floor((Singleton<TimeManager>.Instance.ServerTimeSecInt - GetLastRewardTime()) / 60f);
        int miniTIme = GlobalDao.GetGlobal().HangingRewardTime[0];
        return hasBuy && time >= miniTIme;
    }



    /// <summary>
    /// 现在可以领取几次奖励
    /// </summary>
    /// <returns></returns>
    public int GetCanGetACItemsNum()
    {
        int elapsedMinutes = (int)System.Math.Floor((Singleton<TimeManager>.Instance.ServerTimeSecInt - GetLastRewardTime()) / 60f);
        int maxMinutes = GlobalDao.GetGlobal().HangingRewardTime[1];
        int cappedMinutes = System.Math.Min(elapsedMinutes, maxMinutes);
        int stepMinutes = GlobalDao.GetGlobal().HangingRewardTime[0];
        // Elapsed minutes are capped at HangingRewardTime[1] and divided by the
        // HangingRewardTime[0] step. For example, 125 minutes with a cap of 600 and a step of 60
        // gives 2 claims.
        return (int)System.Math.Floor(cappedMinutes / (float)stepMinutes);

    }
}

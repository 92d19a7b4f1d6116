/*
 * Keeps the client-side state of one challenger fortress session, plus the config lookups around
 * it. The On handlers and UpdatePvpMonsterPos overwrite fields from server messages, then
 * broadcast a UIEventType so open views read the getters again. Clear wipes everything between
 * sessions. _activityId, set by the safe range and stage messages, picks the ChallengerFortressDB
 * row. The schedule helpers turn a control row's OpenWeek, OpenOclock and DurationTime into
 * timestamps, and the settlement handler feeds the stage end time into the rank view's countdown.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using NetCmd;

/// <summary>
/// 挑战者要塞（大逃杀）数据：ChallengerModule 把服务器消息交给这里保存，界面从这里读阶段、安全区、队伍、
/// 本人数据、空投和结算，并由这里打开排行和奖励界面。
/// </summary>
public class ChallengerModel : Singleton<ChallengerModel>
{
    /// <summary>
    /// 0 means no activity is known yet; GetChallengerFortressServerCfg then falls back to the
    /// control row that is open now.
    /// </summary>
    private int _activityId;
    private EnumChallengerStage _stage;
    private int _beginTime;
    private int _endTime;
    private int _bornIdx;

    private uint _teamLevel;
    private uint _teamNumber;
    private uint _leftTeam;
    private RepeatedField<ChallengerFortressTeamMember> _memberInfoList = new RepeatedField<ChallengerFortressTeamMember>();
    private uint _lifeCount;

    private ChallengerFortressSafeRangeData _safeRangeData = new ChallengerFortressSafeRangeData();
    private ChallengerFortressSettlementData _settlementData = new ChallengerFortressSettlementData();
    /// <summary>
    /// Set only by the settlement handler and reset by Clear; ShowRankUI sends it as res.
    /// </summary>
    private bool _hasSettlement;

    /// <summary>
    /// 空投（可采集的 NPC），按 NpcCode 找
    /// </summary>
    private List<PvpMonsterPosUnitData> _npcList = new List<PvpMonsterPosUnitData>();

    /// <summary>
    /// 当前阶段
    /// </summary>
    public EnumChallengerStage Stage
    {
        get { return _stage; }
    }

    /// <summary>
    /// 当前阶段开始时间（服务器秒）
    /// </summary>
    public int BeginTime
    {
        get { return _beginTime; }
    }

    /// <summary>
    /// 当前阶段结束时间（服务器秒）；配置里没有这个阶段的时长时为 0
    /// </summary>
    public int EndTime
    {
        get { return _endTime; }
    }

    /// <summary>
    /// 选择的出生点，0 表示没选
    /// </summary>
    public int BornIdx
    {
        get { return _bornIdx; }
    }

    public uint TeamLevel
    {
        get { return _teamLevel; }
    }

    public uint TeamNumber
    {
        get { return _teamNumber; }
    }

    /// <summary>
    /// 残存队伍数
    /// </summary>
    public uint LeftTeam
    {
        get { return _leftTeam; }
    }

    public RepeatedField<ChallengerFortressTeamMember> MemberInfoList
    {
        get { return _memberInfoList; }
    }

    /// <summary>
    /// 本人剩余生命数
    /// </summary>
    public uint LifeCount
    {
        get { return _lifeCount; }
    }

    public ChallengerFortressSafeRangeData ChallengerFortressSafeRangeData
    {
        get { return _safeRangeData; }
    }

    public ChallengerFortressSettlementData ChallengerFortressSettlementData
    {
        get { return _settlementData; }
    }

    /// <summary>
    /// 进入或退出要塞时清掉上一局的数据
    /// </summary>
    public void Clear()
    {
        _activityId = 0;
        _stage = default(EnumChallengerStage);
        _beginTime = 0;
        _endTime = 0;
        _bornIdx = 0;
        _teamLevel = 0;
        _teamNumber = 0;
        _leftTeam = 0;
        _memberInfoList.Clear();
        _lifeCount = 0;
        // The safe range and settlement objects are replaced rather than emptied, so references
        // taken earlier through the getters keep showing the old session.
        _safeRangeData = new ChallengerFortressSafeRangeData();
        _settlementData = new ChallengerFortressSettlementData();
        _hasSettlement = false;
        _npcList.Clear();
    }

    /// <summary>
    /// 在要塞的准备地图或战斗地图里
    /// </summary>
    public bool IsBattle()
    {
        return Singleton<MapModel>.Instance.IsChallengerReadyMap() || Singleton<MapModel>.Instance.IsChallengerMap();
    }

    /// <summary>
    /// 队伍里这个玩家还有生命
    /// </summary>
    public bool IsLive(ulong playerId)
    {
        // A linear search over the members from the last team message. An unknown playerId counts
        // as not alive, and so does a member with LifeCount 0.
        for (int i = 0; i < _memberInfoList.Count; i++)
        {
            if (_memberInfoList[i].PlayerID == playerId)
            {
                return _memberInfoList[i].LifeCount > 0;
            }
        }
        return false;
    }

    #region 服务器数据

    public void OnChallengerFortressSelectBornItem(int bornIdx)
    {
        _bornIdx = bornIdx;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerBornIdx);
    }

    public void OnChallengerFortressSelectSafeRange(int x, int y, int h, int range, int beginTime, int activityId)
    {
        // Storing the activity id here also changes which config later stage messages and
        // GetReliveTime use.
        _activityId = activityId;
        _safeRangeData.UpdataData(x, y, h, range, beginTime);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerSafeRangeUpdata);
    }

    /// <summary>
    /// 阶段结束时间 = 开始时间 + 配置 StageTime 里这个阶段的时长
    /// </summary>
    public void OnChallengerFortressSelectStageData(int stage, int activityId, int beginTime)
    {
        _activityId = activityId;
        // The same int is used as the enum value and as the StageTime index, so the two have to
        // line up.
        _stage = (EnumChallengerStage)stage;
        _beginTime = beginTime;
        // Reset first, so a stage outside StageTime, or no config at all, leaves 0 instead of the
        // previous stage's end. Example: beginTime 1000, stage 2 and StageTime[2] of 300 give
        // EndTime 1300; stage 5 with only three entries gives 0.
        _endTime = 0;
        ChallengerFortressMeta serverCfg = GetChallengerFortressServerCfg();
        if (serverCfg != null && stage >= 0 && stage < serverCfg.StageTime.Count)
        {
            _endTime = beginTime + serverCfg.StageTime[stage];
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerStage);
    }

    public void OnChallengerFortressTeamData(ChallengerFortressTeam team)
    {
        _teamLevel = team.TeamLevel;
        _teamNumber = team.TeamNumber;
        _leftTeam = team.LeftTeam;
        // Cleared before it is filled, so members from an earlier team message don't linger.
        _memberInfoList.Clear();
        _memberInfoList.Add(team.MemberInfo);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerFortressTeamUpdate);
    }

    public void OnChallengerFortressRoleData(ChallengerFortressPlayerData playerData)
    {
        _lifeCount = playerData.LifeCount;
        // Overwrites the born index chosen earlier, but only the player data event is broadcast,
        // not ChallengerBornIdx.
        _bornIdx = (int)playerData.SelectBornItem;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerFortressPlayerDataUpdate);
    }

    public void OnChallengerFortressRemainingTeams(UINT_32 leftTeam)
    {
        _leftTeam = leftTeam.Uint32Value;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerFortressTeamUpdate);
    }

    /// <summary>
    /// 保存结算数据，打开排行界面的结算页
    /// </summary>
    public void OnChallengerFortressSettlement(ChallengerFortressSettlement settlement)
    {
        _settlementData.UpdataData(settlement.Rank, settlement.Score, settlement.KillCount, settlement.AssistingCount,
            settlement.TeamCaptionName, settlement.TeamLevel, settlement.CollectCount, settlement.TeamId,
            settlement.TeamRank, settlement.CollectScore, settlement.ResidueTeam);
        // Set before ShowRankUI so the rank view receives res 1. The countdown uses _endTime from
        // the latest stage message: an end of 1300 at server time 1250 gives 50 seconds. With no
        // known end it passes 0, and once the end has passed the difference is negative.
        _hasSettlement = true;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerResultUpdata);
        // 退出倒计时：服务器阶段消息给出的本阶段结束时间还剩的秒数
        ShowRankUI(3, _endTime > 0 ? _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt : 0);
    }

    /// <summary>
    /// 空投列表整体替换
    /// </summary>
    public void UpdatePvpMonsterPos(ChallengerFortressAirDrop airDrop)
    {
        // Earlier drops are discarded, so the list always mirrors the last air drop message.
        _npcList.Clear();
        for (int i = 0; i < airDrop.List.Count; i++)
        {
            _npcList.Add(new PvpMonsterPosUnitData(airDrop.List[i], 0));
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerNpcCount);
    }

    /// <summary>
    /// 采集成功后去掉这个空投
    /// </summary>
    public void RemoveNpc(string npcCode)
    {
        // Removes every entry with that code and broadcasts only when something was removed, so an
        // unknown code causes no refresh.
        if (_npcList.RemoveAll(npc => npc.npcId == npcCode) > 0)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerNpcCount);
        }
    }

    public List<PvpMonsterPosUnitData> GetAllNpcList()
    {
        // Returns the live list, not a copy: callers see later updates, and any change they make
        // alters the model.
        return _npcList;
    }

    #endregion

    #region 配置

    public List<ChallengerFortressControlMeta> GetAllChallengerFortressControlCfg()
    {
        // A new list is built on each call, so callers can sort it without touching what
        // DaoManager returned.
        List<ChallengerFortressControlMeta> list = new List<ChallengerFortressControlMeta>();
        foreach (IMeta meta in Singleton<DaoManager>.Instance.QueryAll(DBName.ChallengerFortressControlDB))
        {
            list.Add(meta as ChallengerFortressControlMeta);
        }
        return list;
    }

    /// <summary>
    /// 正在开放的场次（按 TimeType/TimeValue 判断），没有时为 null
    /// </summary>
    public ChallengerFortressControlMeta GetChallengerFortressControlCfg()
    {
        List<ChallengerFortressControlMeta> list = GetAllChallengerFortressControlCfg();
        // Sorting by ID means the lowest ID wins when several control rows are open at the same
        // time.
        list.Sort((a, b) => a.ID.CompareTo(b.ID));
        for (int i = 0; i < list.Count; i++)
        {
            if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(list[i].TimeType, list[i].TimeValue))
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 最近开始的场次（OpenTimevalue 不晚于现在的最大者）；都没开始时取 ID 最小的
    /// </summary>
    public ChallengerFortressControlMeta GetLastChallengerFortressControlCfg()
    {
        List<ChallengerFortressControlMeta> list = GetAllChallengerFortressControlCfg();
        list.Sort((a, b) => a.ID.CompareTo(b.ID));
        int now = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        ChallengerFortressControlMeta last = null;
        for (int i = 0; i < list.Count; i++)
        {
            // Keeps the latest OpenTimevalue that is not after now, and >= lets a tie go to the
            // higher ID. Example: values 100, 500 and 900 for IDs 1, 2 and 3 pick ID 2 at now 600;
            // at now 50 none qualify and ID 1 is used.
            if (list[i].OpenTimevalue <= now && (last == null || list[i].OpenTimevalue >= last.OpenTimevalue))
            {
                last = list[i];
            }
        }
        if (last == null && list.Count > 0)
        {
            last = list[0];
        }
        return last;
    }

    /// <summary>
    /// 本局的要塞配置：服务器给了活动 ID 时用它，否则用正在开放的场次
    /// </summary>
    public ChallengerFortressMeta GetChallengerFortressServerCfg()
    {
        int id = _activityId;
        // A zero id falls back to the open control row. The result is null when none is open or
        // the query gives no ChallengerFortressMeta.
        if (id == 0)
        {
            ChallengerFortressControlMeta controlCfg = GetChallengerFortressControlCfg();
            if (controlCfg == null)
            {
                return null;
            }
            id = controlCfg.ID;
        }
        return Singleton<DaoManager>.Instance.Query(DBName.ChallengerFortressDB, id, false) as ChallengerFortressMeta;
    }

    /// <summary>
    /// 复活等待秒数
    /// </summary>
    public int GetReliveTime()
    {
        ChallengerFortressMeta serverCfg = GetChallengerFortressServerCfg();
        return serverCfg == null ? 0 : serverCfg.ReliveTime;
    }

    #endregion

    #region 场次时间

    /// <summary>
    /// isOpen 为真时 sec 是本场结束时间，否则是下一场开始时间；找不到场次时 sec 为 0。
    /// 星期按 1..7（周日为 7），每场从 OpenOclock 开始，持续 DurationTime 秒。
    /// </summary>
    public void GetTimeSec(out bool isOpen, out int sec)
    {
        isOpen = false;
        sec = 0;
        // Falls back to the most recently started row when none is open now, so a next start can
        // still be found.
        ChallengerFortressControlMeta cfg = GetChallengerFortressControlCfg() ?? GetLastChallengerFortressControlCfg();
        if (cfg == null || cfg.OpenWeek.Count == 0)
        {
            return;
        }
        TimeManager tm = Singleton<TimeManager>.Instance;
        int week = tm.GetCurWeekDay();
        // A weekday of 0 is mapped to 7 to fit the 1..7 numbering of OpenWeek.
        if (week == 0)
        {
            week = 7;
        }
        int curTime = tm.ServerTimeSecInt;
        // One pass beyond OpenWeek wraps into next week, using the first open day plus 7 as
        // curWeek. The first match wins, so the result is the earliest one only when OpenWeek and
        // OpenOclock are in ascending order.
        for (int i = 0; i < cfg.OpenWeek.Count + 1; i++)
        {
            int curWeek = i < cfg.OpenWeek.Count ? cfg.OpenWeek[i] : cfg.OpenWeek[0] + 7;
            if (curWeek < week)
            {
                continue;
            }
            // Example: OpenWeek {2, 5}, one session whose OpenOclock converts to 72000, lasting
            // 3600. On day 5 at offset 75000 that session is running, so isOpen is true and sec is
            // its end. On day 6 both days are skipped, and the wrap pass uses curWeek 9, which is
            // next week's day 2, plus 72000.
            int dayStart = tm.GetCurrentWeekStartTimestamp() + (curWeek - 1) * 86400;
            for (int j = 0; j < cfg.OpenOclock.Length; j++)
            {
                int startStamp = dayStart + tm.ConvertStringTimeToSecond(cfg.OpenOclock[j]);
                int endStamp = startStamp + cfg.DurationTime;
                if (curTime >= startStamp && curTime < endStamp)
                {
                    isOpen = true;
                    sec = endStamp;
                    return;
                }
                // Sessions already over on this day fall through to the next slot or the next day.
                if (curTime < startStamp)
                {
                    sec = startStamp;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 最近一场已经结束的场次的结束时间（往前找 7 天），找不到时为 0
    /// </summary>
    public double GerOldTimeSec()
    {
        ChallengerFortressControlMeta cfg = GetLastChallengerFortressControlCfg();
        if (cfg == null)
        {
            return 0;
        }
        TimeManager tm = Singleton<TimeManager>.Instance;
        int curTime = tm.ServerTimeSecInt;
        int week = tm.GetCurWeekDay();
        if (week == 0)
        {
            week = 7;
        }
        int todayStart = tm.GetCurrentWeekStartTimestamp() + (week - 1) * 86400;
        int lastEnd = 0;
        // Checks today and up to seven days back, where day 7 is the same weekday last week, and
        // stops at the nearest day that has an ended session.
        for (int day = 0; day <= 7; day++)
        {
            // Steps the weekday back while keeping it in 1..7: week 3 with day 4 gives
            // (3-1-4+14)%7+1 = 6.
            int curWeek = (week - 1 - day + 14) % 7 + 1;
            if (!cfg.OpenWeek.Contains(curWeek))
            {
                continue;
            }
            int dayStart = todayStart - day * 86400;
            for (int j = 0; j < cfg.OpenOclock.Length; j++)
            {
                int endStamp = dayStart + tm.ConvertStringTimeToSecond(cfg.OpenOclock[j]) + cfg.DurationTime;
                // Only sessions that have already ended count, and the latest end on that day
                // wins.
                if (endStamp <= curTime && endStamp > lastEnd)
                {
                    lastEnd = endStamp;
                }
            }
            if (lastEnd > 0)
            {
                break;
            }
        }
        // The int timestamp is widened to double; 0 means no ended session was found.
        return lastEnd;
    }

    #endregion

    #region 界面

    /// <summary>
    /// 打开排行界面的第 sel 页（0 周榜 1 队伍 2 个人 3 结算）；cResult 页 1 表示已有本局结算；lastTime 大于 0 时显示退出倒计时
    /// </summary>
    public void ShowRankUI(int sel, int lastTime = 0)
    {
        GameData data = new GameData();
        data["sel"] = sel;
        // res follows _hasSettlement, so after Clear the view gets 0 even on the result page.
        data["res"] = _hasSettlement ? 1 : 0;
        data["lastTime"] = lastTime;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerRankView, 0, false, data);
    }

    public void ShowRankReWardUI(EnumChallengerRewardsType rewardType)
    {
        GameData data = new GameData();
        // The reward type goes to ChallengerRewardView under the key reward.
        data["reward"] = rewardType;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerRewardView, 0, false, data);
    }

    #endregion
}

/*
 * Keeps the client's view of invading monsters on the siege map and answers the UI's questions
 * about them. Server snapshots arrive through UpdatePvpMonster or UpdatePvpMonsterPos. Each
 * snapshot clears and rebuilds three things: a per-type index, a flat list holding the same entry
 * objects, and a server-supplied count per type. It then broadcasts UI events. Read methods return
 * counts, filtered and sorted lists, and the next scheduled refresh per monster type, worked out
 * from the time table against server time. Reward counts and the reward selection mode come from
 * hero properties, and siege status comes from the current season's PVP activity map.
 */
using System.Linq;
using UnityEngine;
using NetCmd;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

public class MonsterSiegeModel : Singleton<MonsterSiegeModel>
{
    public enum NpcState
    {
        None,
        Battle,
    }

    /// <summary>
    /// One row of the schedule. timeValue is the time-table Interval in seconds, timeStr is that
    /// value formatted by TimeManager, and npcType is the monster type due at that time.
    /// </summary>
    public class ScheduleInfo
    {
        public int timeValue;
        public string timeStr;
        public int npcType;

        public ScheduleInfo(int TimeValue, string TimeStr, int NpcType)
        {
            timeValue = TimeValue;
            timeStr = TimeStr;
            npcType = NpcType;
        }
    }

    /// <summary>
    /// Keyed by monster type, and each list keeps entries in the order they arrived. The same
    /// objects also sit in _AllNpcList, so the two are always cleared and refilled together.
    /// </summary>
    private Dictionary<int, List<PvpMonsterPosUnitData>> _npcList = new Dictionary<int, List<PvpMonsterPosUnitData>>(); // 刷出的山贼，土匪，boss列表，游戏中显示。
    private List<PvpMonsterPosUnitData> _AllNpcList = new List<PvpMonsterPosUnitData>(); // 刷出的山贼，土匪，boss列表，游戏中显示。
    /// <summary>
    /// Filled from the server's MonsterNumMap rather than counted locally; GetMonsterCount reads it
    /// only for types below 3.
    /// </summary>
    private Dictionary<int, int> _NpcCountByType = new Dictionary<int, int>(); // 刷出的怪物数量，广播显示。
    /// <summary>
    /// Number of types GetShowNpcList walks, covering types 1 through 6.
    /// </summary>
    public readonly int MaxMonsterType = 6;
    Regex regex;
    private string rex = @"(?i)(?<=\[)(.*)(?=\])";
    public uint AppearTime;

    public override void Init()
    {

    }

    public override void Dispose()
    {

    }
    #region 怪物数据相关
    /// <summary>
    /// Rebuilds all three collections from a full snapshot, creating one entry for each unit of
    /// each monster kind.
    /// </summary>
    public void UpdatePvpMonster(PvpMonsterInfoReq proto)
    {
        // When a kfConfigDB row exists for the current server id, the method returns at once and
        // leaves the previous state and UI as they were.
        if (DaoManager.Instance.Query(DBName.kfConfigDB, GlobalVar.serverInfo.serverId, false) is kfConfigMeta)
        {
            return;
        }
        var list = proto.List;
        // The old total is read before clearing; it decides below whether the info event fires.
        int count = _AllNpcList.Count;
        _npcList.Clear();
        _AllNpcList.Clear();
        _NpcCountByType.Clear();
        // An empty snapshot leaves all three collections empty and broadcasts the count event, plus
        // the info event when monsters were shown before.
        if (list.Count == 0)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MonsterInvadeNpcCount);
            if (count != 0)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MonsterInvadeNpcInfo);
            }
            return;
        }

        foreach (var monsterData in list)
        {
            MonsterInvadeMeta meta =
                DaoManager.Instance.Query(DBName.MonsterInvadeDB, monsterData.Monsteridx, true) as MonsterInvadeMeta;

            // An entry whose Monsteridx has no MonsterInvadeDB row is skipped completely.
            if (meta != null)
            {
                int npcType = (int) meta.MonsterType;
                if (!_npcList.TryGetValue(npcType, out var typeList))
                {
                    typeList = new List<PvpMonsterPosUnitData>();
                    _npcList.Add(npcType, typeList);
                }

                // A unit with Num 3 becomes three separate entries with identical data. Num 0 adds
                // none, but its type key has already been created with an empty list.
                for (int i = 0; i < monsterData.Num; i++)
                {
                    var repeatData = new PvpMonsterPosUnitData(monsterData, npcType);
                    typeList.Add(repeatData);
                    _AllNpcList.Add(repeatData);
                }
            }
        }

        // Counts are copied as sent; a type missing from MonsterNumMap reads as 0 in
        // GetMonsterCount.
        foreach (var pair in proto.MonsterNumMap)
        {
            if (!_NpcCountByType.ContainsKey(pair.Key))
            {
                _NpcCountByType.Add(pair.Key, pair.Value);
            }
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MonsterInvadeNpcCount);

        // The info event fires only when monsters were shown before and the total changed: 4 to 6
        // fires it, while 5 to 5 and 0 to 4 do not. The count event above fires on every snapshot.
        if (count != 0
            && count != _AllNpcList.Count)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MonsterInvadeNpcInfo);
        }
    }

    /// <summary>
    /// Follows the same rebuild and broadcast rules as UpdatePvpMonster, but for position data.
    /// Each unit yields exactly one entry carrying its X, Y and H, and there is no server-id check
    /// first.
    /// </summary>
    public void UpdatePvpMonsterPos(PvpMonsterPos proto)
    {
        var list = proto.List;
        var count = _AllNpcList.Count;
        _npcList.Clear();
        _AllNpcList.Clear();
        _NpcCountByType.Clear();
        if (list.Count == 0)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MonsterInvadeNpcCount);
            if (count != 0)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MonsterInvadeNpcInfo);
            }
            return;
        }

        foreach (var monsterData in list)
        {
            // MonsterType is read straight from the query result, so every MonsterId here needs a
            // MonsterInvadeDB row.
            var meta = DaoManager.Instance.Query(DBName.MonsterInvadeDB, monsterData.MonsterId, true) as MonsterInvadeMeta;
            var npcType = (int)(meta.MonsterType);

            if (!_npcList.TryGetValue(npcType, out var typeList))
            {
                typeList = new List<PvpMonsterPosUnitData>();
                _npcList.Add(npcType, typeList);
            }

            var repeatData = new PvpMonsterPosUnitData(monsterData, npcType);
            typeList.Add(repeatData);
            _AllNpcList.Add(repeatData);
        }

        foreach (var pair in proto.MonsterNumMap)
        {
            if (!_NpcCountByType.ContainsKey(pair.Key))
            {
                _NpcCountByType.Add(pair.Key, pair.Value);
            }
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MonsterInvadeNpcCount);

        if (count != 0
        && count != _AllNpcList.Count)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MonsterInvadeNpcInfo);
        }
    }

    /// <summary>
    /// Types 3 and above are counted from the locally held entries, so three type-3 entries give 3.
    /// Lower types use the server's count and return 0 when it is unknown.
    /// </summary>
    public int GetMonsterCount(int type)
    {
        if (type >= 3)
        {
            var list = GetNpcListByType(type);
            return list == null ? 0 : list.Count;
        }

        if (_NpcCountByType.TryGetValue(type, out var npcCount))
        {
            return npcCount;
        }

        return 0;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made by a caller show up in the model.
    /// Returns null when no entry of that type arrived.
    /// </summary>
    public List<PvpMonsterPosUnitData> GetNpcListByType(int type)
    {
        if (_npcList.TryGetValue(type, out var list))
        {
            return list;
        }

        return null;
    }

    /// <summary>
    /// Returns the live flat list, which the next snapshot clears and refills in place.
    /// </summary>
    public List<PvpMonsterPosUnitData> GetAllNpcList()
    {
        return _AllNpcList;
    }

    /// <summary>
    /// Keeps only types strictly greater than the argument and puts higher types first, then orders
    /// by ascending npcIdLong. With argument 1 and entries of types 1, 3, 2, 3, it returns the two
    /// type-3 entries followed by the type-2 one.
    /// </summary>
    public List<PvpMonsterPosUnitData> GetShowNpcListByType(int type)
    {
        var tempList = _AllNpcList.Where(a => a.type > type).ToList();
        tempList.Sort((a, b) =>
        {
            if (a.type == b.type)
                return a.npcIdLong.CompareTo(b.npcIdLong);
            else
                return b.type.CompareTo(a.type); //类型大的排前面
        });
        return tempList;
    }

    /// <summary>
    /// 获取要显示的NPC
    /// </summary>
    /// <returns>key:NPC类型;value:怪物入侵配置</returns>
    public Dictionary<int, MonsterInvadeMeta> GetShowNpcList()
    {
        // Keys run from 0 to MaxMonsterType-1 while the queried types run from 1 to
        // MaxMonsterType, so key 0 holds type 1. A value is null when no refresh of that type lies
        // ahead today or tomorrow.
        var npcList = new Dictionary<int, MonsterInvadeMeta>();
        var metas =
            (DaoManager.Instance.GetDao(DBName.MonsterInvadeTimeDB) as MonsterInvadeTimeDao).QueryAllByMapId();
        for (int i = 0; i < MaxMonsterType; i++)
        {
            npcList[i] = GetNextRefreshMeta(i + 1, 0, metas);
        }

        return npcList;
    }
    #endregion
    
    #region 排行
    /// <summary>
    /// Reports the ranking as closed with rotation 0 in every case.
    /// </summary>
    public (bool open,int RotationID) GetIsRankOpen()
    {
        return (false, 0);
    }
    #endregion
   
   
    /// <summary>
    /// Finds the earliest refresh still ahead of server time for npcType and returns the first
    /// MonsterInvadeDB row of that group, with the chosen timestamp stored on it through
    /// SetRefreshTime. Returns null when no time table is passed.
    /// </summary>
    public MonsterInvadeMeta GetNextRefreshMeta(int npcType, int extraTime = 0,
        List<MonsterInvadeTimeMeta> timeMetas = null)
    {
        if (timeMetas == null)
        {
            return null;
        }

        var curMonsterType = (EnumMonsterInvadeType)npcType;
        int curTime = TimeManager.Instance.ServerTimeSecInt;
        int zeroTime = TimeManager.Instance.GetServerTodayStartStamp();
        MonsterInvadeMeta monsterMeta = null;
        int nextTimeStamp = -1;
        var dao = DaoManager.Instance.GetDao(DBName.MonsterInvadeDB) as MonsterInvadeDao;
        for (int i = 0; i < timeMetas.Count; i++)
        {
            var timeMeta = timeMetas[i];
            // Interval counts seconds from the start of the server day, and values past a full day
            // are pulled back by 86400 without adding extraTime. Example: Interval 3600 with day
            // start Z and now Z+7200 gives Z+3600, which is already past, so the first pass skips
            // it.
            var refreshTime = (timeMeta.Interval > 24 * 60 * 60 ? timeMeta.Interval - 24 * 60 * 60 : timeMeta.Interval + extraTime) + zeroTime;
            if (refreshTime <= curTime ||
                !timeMeta.MonsterType.Contains(npcType))
                continue;

            var list = dao.QueryByNpcGroup(npcType);
            if (list.Count == 0)
            {
                continue;
            }

            var listMeta = list[0];
            // Rows whose group's first MonsterInvadeDB entry has a different MonsterType are
            // ignored.
            if (listMeta.MonsterType != curMonsterType)
            {
                continue;
            }

            if (nextTimeStamp == -1)
            {
                nextTimeStamp = refreshTime;
                monsterMeta = list[0];
            }
            else
            {
                // The strict less-than keeps the earlier table row when two refreshes share a
                // timestamp.
                if (refreshTime < nextTimeStamp)
                {
                    nextTimeStamp = refreshTime;
                    monsterMeta = list[0];
                }
            }
        }

        if (monsterMeta != null)
        {
            monsterMeta.SetRefreshTime(nextTimeStamp);
            return monsterMeta;
        }

        // With nothing left today, the method retries once with a day added, so the Interval-3600
        // example yields Z+90000. The retry passes a nonzero extraTime, so it cannot recurse
        // again.
        if (extraTime == 0)
        {
            return GetNextRefreshMeta(npcType, 24 * 60 * 60, timeMetas);
        }

        return null;
    }

    public void OnWorldLeveInfo()
    {
    }

    /// <summary>
    /// 获取怪物入侵地图地图ID
    /// </summary>
    public string GetMapId()
    {
        // Null when there is no activity row.
        return GetPvpActivityMeta()?.MapId;
    }

    public int GetNextRankResetTime()
    {
        return 0;
    }

    // 整理排行时间说明数据
    public List<List<ScheduleInfo>> GetScheduleInfo()
    {
        var metas =
            (DaoManager.Instance.GetDao(DBName.MonsterInvadeTimeDB) as MonsterInvadeTimeDao).QueryAllByMapId();
        // Groups entries by Interval so every row sharing a time lands in one list. A type is
        // listed only when its npc group has at least one MonsterInvadeDB row.
        Dictionary<int, List<ScheduleInfo>> npcDic = new Dictionary<int, List<ScheduleInfo>>();
        MonsterInvadeDao dao = (DaoManager.Instance.GetDao(DBName.MonsterInvadeDB) as MonsterInvadeDao);
        int interval;
        foreach (var meta in metas)
        {
            interval = meta.Interval;
            if (!npcDic.TryGetValue(interval, out var scheduleInfos))
            {
                scheduleInfos = new List<ScheduleInfo>();
                npcDic.Add(interval, scheduleInfos);
            }

            foreach (var type in meta.MonsterType)
            {
                if (dao.QueryByNpcGroup(type).Count == 0)
                {
                    continue;
                }

                scheduleInfos.Add(new ScheduleInfo(interval, TimeManager.Instance.ConvertSecToTimeStr(interval), type));
            }
        }

        // Groups left empty by that filter are dropped, and the rest are ordered by their first
        // entry's timeValue, which equals the group's Interval. Intervals 7200 and 3600 put the
        // 3600 group first.
        var list = npcDic.Values.Where(a => a.Count > 0).ToList();
        list.Sort((a, b) =>
        {
            return a[0].timeValue.CompareTo(b[0].timeValue);
        });
        return list;
    }

    /// <summary>
    /// Reads how many rewards of this kind the hero has already taken; any other enum value returns
    /// 0.
    /// </summary>
    public int GetCurRewardTime(SiegeRewardType rewardType)
    {
        int curTime = 0;
        switch (rewardType)
        {
            case SiegeRewardType.Normal:
                curTime = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_MonInvNormalTimes);
                break;
            case SiegeRewardType.Elite:
                curTime = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_MonInvEliteTimes);
                break;
            case SiegeRewardType.Boss:
                curTime = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_MonInvBossTimes);
                break;
        }

        return curTime;
    }

    public void OnNpcNotFind()
    {
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DialogView);
    }

    /// <summary>
    /// 获取攻城期间的活动ID
    /// </summary>
    /// <returns></returns>
    public PvpActivityMeta GetPvpActivityMeta()
    {
        // GetCurSeasonMeta must return a season here, because its PvpActivityIdx is read directly
        // to pick the activity row.
        var curSeasonMeta = SeasonModel.Instance.GetCurSeasonMeta();
        return DaoManager.Instance.Query(DBName.PvpActivityDB, curSeasonMeta.PvpActivityIdx,
            true) as PvpActivityMeta;
    }

    /// <summary>
    /// 是否在被攻击期间(被攻击期间可以看到攻击范围)
    /// </summary>
    /// <returns></returns>
    public bool InMonsterSiege()
    {
        var activityMeta = this.GetPvpActivityMeta();
        if (activityMeta == null)
        {
            return false;
        }

        // True only while the player's current map is the activity map; no time window is checked.
        return MapModel.Instance.mapCode == activityMeta.MapId;
    }

    /// <summary>
    /// The limit is RewardNum from the MonsterInvadeTypeDB row keyed by the reward type's value,
    /// minus what GetCurRewardTime reports. A limit of 5 with 2 used leaves 3.
    /// </summary>
    public int GetRemainRewardTimes(SiegeRewardType rewardType)
    {
        var maxTimes =
            (DaoManager.Instance.Query(DBName.MonsterInvadeTypeDB, (int)rewardType, true) as
                MonsterInvadeTypeMeta).RewardNum;
        var curTime = Singleton<MonsterSiegeModel>.Instance.GetCurRewardTime(rewardType);
        return maxTimes - curTime;
    }
    /// <summary>
    /// 判断是否是选择模式
    /// </summary>
    /// <param name="enumMonsterInvadeType"></param>
    /// <returns></returns>
    public bool IsSelRewardMode(EnumMonsterInvadeType enumMonsterInvadeType)
    {
        bool isSel = true;
        int modeSel = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_MonInvRewardSet);
        int permIndex = (int)enumMonsterInvadeType;
        // Types 0 to 2 are always in select mode. Higher types test a position of the
        // Attr_MonInvRewardSet flags: type 3 checks position 1, type 4 checks position 2.
        if (permIndex > 2)
        {
            isSel = ToolManager.Instance.GetBitNumberJudgment(modeSel, permIndex - 2);
        }
        return isSel;
    }

}

/// <summary>
/// One monster marker holding its id as a string and as a long, its monster type and its X/Y/H
/// position. It can be built from three different server messages.
/// </summary>
public class PvpMonsterPosUnitData
{
    public string npcId;
    public long npcIdLong;
    public int type;
    public int posX;
    public int posY;
    public int posH;

    public PvpMonsterPosUnitData(PvpMonsterPosUnit npcInfo, int npcType)
    {
        Update(npcInfo, npcType);
    }

    public PvpMonsterPosUnitData(ChallengerFortressAirDropOne npcInfo, int npcType)
    {
        Update(npcInfo, npcType);
    }

    /// <summary>
    /// Only the index is known here, so the position is set to zero.
    /// </summary>
    public PvpMonsterPosUnitData(MiniMonsterRefresh npcInfo, int npcType)
    {
        npcId = npcInfo.Monsteridx.ToString();
        npcIdLong = npcInfo.Monsteridx;
        type = npcType;
        posX = 0;
        posY = 0;
        posH = 0;
    }

    public void Update(PvpMonsterPosUnit npcInfo, int npcType)
    {
        npcId = npcInfo.MonsterId.ToString();
        npcIdLong = npcInfo.MonsterId;
        type = npcType;
        posX = npcInfo.X;
        posY = npcInfo.Y;
        posH = npcInfo.H;
    }

    /// <summary>
    /// npcIdLong is not set here, so an entry built from an air-drop keeps 0 for it.
    /// </summary>
    public void Update(ChallengerFortressAirDropOne npcInfo, int npcType)
    {
        npcId = npcInfo.NpcCode;
        type = npcType;
        posX = npcInfo.X;
        posY = npcInfo.Y;
        posH = npcInfo.H;
    }
}

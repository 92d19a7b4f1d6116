/*
 * Keeps client-side championship state in a singleton: battles per stage, support counts per team,
 * the live scoreboard, the NPC and monster lists of the current match, and the settlement of a
 * finished match. Server messages arrive through the Set/Update methods, which overwrite cached
 * data and broadcast UI events so views re-read it through the getters. Stage windows and monster
 * spawn times come from config tables and are turned into absolute server-second stamps lazily.
 * They stay cached until Clear, which the day-change listener registered in Init calls. The
 * scoreboard keeps team A as the local player's team, or as _obTeamId's team when
 * HeroModel.IsObMod() is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetCmd;
using UnityEngine;

public class ChampionshipsModel : Singleton<ChampionshipsModel>
{
    /// <summary>
    /// Stage, then battle Index, to battle info. SetChampionshipsInfo rebuilds it wholesale, while
    /// SetChampionShipsInfo patches the scores of the current stage in place.
    /// </summary>
    private Dictionary<EnumChampionStage, Dictionary<uint, ChampionshipBattleInfo>> _championshipStageInfo = new Dictionary<EnumChampionStage, Dictionary<uint, ChampionshipBattleInfo>>();
    private List<DupChampionshipNpcInfo> _champNps = new List<DupChampionshipNpcInfo>();
    private List<DupChampionshipMonsterInfo> _champMonsters = new List<DupChampionshipMonsterInfo>();
    private ChampionScoreInfo _championScoreInfo = new ChampionScoreInfo();
    private uint _myScore;
    private uint _myTeamId;
    private string _myTeamName;
    /// <summary>
    /// Lazily built table of absolute begin/end stamps per stage. Clear empties it, so the next
    /// lookup after a day change rebuilds it against the new day's start stamp.
    /// </summary>
    private Dictionary<EnumChampionStage, StageTime> _stageTime = new Dictionary<EnumChampionStage, StageTime>();
    /// <summary>
    /// Lazily built, sorted absolute spawn stamps per stage, filled by InitMonsterRefTime and
    /// emptied only by Clear.
    /// </summary>
    private Dictionary<EnumChampionStage, List<int>> _refMonsterTime = new Dictionary<EnumChampionStage, List<int>>();
    /// <summary>
    /// After ChampionshipsOver, _settlementTeamInfo1 holds the local player's team and
    /// _settlementTeamInfo2 holds every other team id found in the hurt list.
    /// </summary>
    private ChampionshipSettlementTeamInfo _settlementTeamInfo1;
    private ChampionshipSettlementTeamInfo _settlementTeamInfo2;
    private bool _isSettlement;
    /// <summary>
    /// Team id to support count. Entries are overwritten per team and removed only by Clear, so
    /// counts of teams from earlier stages stay readable.
    /// </summary>
    private Dictionary<uint, uint> _supportInfos = new Dictionary<uint, uint>();
    private uint _mySupportTimes;//我今天投的次数
    private uint _obTeamId;//观察玩家所在队伍
    private uint _obIndex;//观察玩家比赛场数,服务器定义第1场为0，第二场为1
    private string _obPlayerName;//观察的玩家名字
    /// <summary>
    /// Item ids handed to RedManager for red point 65. A non-empty set means that registration has
    /// already happened.
    /// </summary>
    private HashSet<int> hSetItemId = new HashSet<int>();

    public uint MyScore => _myScore;
    public string MyTeamName => _myTeamName;
    public uint MySupportTimes => _mySupportTimes;
    public uint ObTeamId => _obTeamId;
    public uint ObIndex => _obIndex;
    public bool IsExtra => _isExtra;

    public override void Dispose()
    {
    }

    /// <summary>
    /// Registers the day-change, property, red point and season listeners. Dispose removes none of
    /// them, so they stay for the singleton's lifetime.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropertyData.EnumProperty.observeChampionStatus, OnObserveChange);
        Singleton<RedManager>.Instance.AddRedPointFun((int)ERedTypes.RedType_65, CheckRedPoint);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSeasonInfo, InitRedItem);
    }
    
    /// <summary>
    /// The red point shows only while IsObMod is true, a match is running (IsBattle), and the bags
    /// hold the season's support cost item in the required count. Without season meta it is always
    /// off.
    /// </summary>
    private bool CheckRedPoint()
    {
        ChampionshipMeta meta = GetCurSeasonChampionshipMeta();
        if (null == meta)
        {
            return false;
        }
        if (Singleton<HeroModel>.Instance.IsObMod()&&IsBattle())
        {
            return Singleton<ItemModel>.Instance.CheckItemCountAllTypeBag(meta.SupportCostItem.itemId,meta.SupportCostItem.itemCount);
        }
        return false;
    }

    /// <summary>
    /// Re-evaluates red point 65, since its condition may have changed, then lets views refresh
    /// through OnObserveChange.
    /// </summary>
    private void OnObserveChange(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType((int)ERedTypes.RedType_65);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnObserveChange);
    }

    /// <summary>
    /// Runs on every OnSeasonInfo but registers the support cost item only once. Clear empties the
    /// set, so the first season info after a day change registers it again.
    /// </summary>
    private void InitRedItem(object obj)
    {
        if (hSetItemId.Count > 0)
            return;
        ChampionshipMeta meta = GetCurSeasonChampionshipMeta();
        if (null == meta)
        {
            return;
        }
        hSetItemId.Add(meta.SupportCostItem.itemId);
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds((int)ERedTypes.RedType_65, hSetItemId);
    }
    
    private void OnDayChange(object param)
    {
        Clear();
    }

    /// <summary>
    /// Resets every cached value. The day-change hook calls it, so stamps computed from yesterday's
    /// start are not reused.
    /// </summary>
    public void Clear()
    {
        _championshipStageInfo.Clear();
        _myScore = 0;
        _myTeamId=0;
        _champNps.Clear();
        _champMonsters.Clear();
        _championScoreInfo = new ChampionScoreInfo();
        _settlementTeamInfo1 = null;
        _settlementTeamInfo2 = null;
        _isSettlement = false;
        _myTeamName = string.Empty;
        _stageTime.Clear();
        _refMonsterTime.Clear();
		_supportInfos.Clear();
        _mySupportTimes=0;
        _obTeamId = 0;
        _obIndex =0;
        _obPlayerName = string.Empty;
        hSetItemId.Clear();
        _isExtra = false;
    }

    //赛事开启
    public bool IsChampionshipsOpen()
    {
        return true;
    }
    
    //赛事进程中
    public bool IsBattle()
    {
        // True inside the championship dungeon on any map except the prepare map. This still
        // includes the watch map, which IsInChampionBattleMap excludes.
        return Singleton<DungeonModel>.Instance.GetCurDungeonType() == EnumDungeonType.ChampionShips && !Singleton<MapModel>.Instance.IsChampionshipsPrepareMap();
    }

    public bool IsInChampionBattleMap()//正式比赛中
    {
        return IsBattle() && !IsInWatchMap();
    }
    
    public bool IsInChampionshipsMap()//不管是否比赛赛阶段中,只要在比赛地图都是true
    {
        
        // Wider than IsBattle: it is also true on the prepare map, whatever the current dungeon
        // type.
        return Singleton<DungeonModel>.Instance.GetCurDungeonType() == EnumDungeonType.ChampionShips || Singleton<MapModel>.Instance.IsChampionshipsPrepareMap();
    }

    public void SetChampionshipsInfo(ChampionshipInfo info)
    {
        // Both stages start as None. The old stage is read from the cache only when the new list
        // is non-empty, so an empty message never broadcasts a stage change, although it still
        // empties the cache.
        EnumChampionStage bigStage = EnumChampionStage.None;
        EnumChampionStage newBigStage = EnumChampionStage.None;
        if (info.StageList.Count > 0)
        {
            // The last key of the cache is read before the cache is cleared, so it reflects the
            // previous message.
            bigStage = _championshipStageInfo.LastOrDefault().Key;
        }
        // The cache is rebuilt from scratch, so stages left out of this message disappear.
        _championshipStageInfo.Clear();
        for (int i = 0; i < info.StageList.Count; i++)
        {
            ChampionshipStageInfo stageInfo = info.StageList[i];
            if (!_championshipStageInfo.ContainsKey((EnumChampionStage)stageInfo.Stage))
            {
                _championshipStageInfo.Add((EnumChampionStage)stageInfo.Stage,new Dictionary<uint, ChampionshipBattleInfo>());
            }
            for (int j = 0; j < stageInfo.BattleList.Count; j++)
            {
                ChampionshipBattleInfo battleInfo = stageInfo.BattleList[j];
                // Battles are keyed by Index, so a repeated index within one stage overwrites the
                // earlier battle.
                _championshipStageInfo[(EnumChampionStage)stageInfo.Stage][battleInfo.Index] = battleInfo;
                //最后一个就是当前阶段的信息--后端规则
                if (i == info.StageList.Count - 1)
                {
                    // Only battles of the last listed stage refresh support counts. Counts from
                    // earlier stages in the same message are not read.
                    _supportInfos[battleInfo.TeamA.Id] = battleInfo.TeamA.SupportTimes;
                    _supportInfos[battleInfo.TeamB.Id] = battleInfo.TeamB.SupportTimes;
                }
            }
            //更新大阶段
            if (i == info.StageList.Count - 1)
            {
                newBigStage = (EnumChampionStage)info.StageList[i].Stage;//最后一个大阶段
            }
        }

        //大阶段改变
        if (bigStage != newBigStage)
        {
            _isSettlement = false;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChampionshipsStageChange);
        }
        
        // _supportInfos is never cleared here, so once any count is stored this event fires on
        // every call.
        if (_supportInfos.Count>0)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChampionshipsSupportUpdate);
        }
    }

    public bool IsSettlement()
    {
        return _isSettlement;
    }

    /// <summary>
    /// Returns null when either the stage or the battle index is missing from the cache.
    /// </summary>
    public ChampionshipBattleInfo GetChampionshipStageInfo(EnumChampionStage state,uint index)
    {
        Dictionary<uint, ChampionshipBattleInfo> infoDic;
        if (_championshipStageInfo.TryGetValue(state, out infoDic))
        {
            ChampionshipBattleInfo info;
            if (infoDic.TryGetValue(index, out info))
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Stores the local player's record and fires both events, so views of score and of support
    /// times refresh together.
    /// </summary>
    public void SetChampionshipsPlayerInfo(ChampionshipPlayerInfo info)
    {
        _myScore = info.Score;
        _myTeamId = info.TeamId;
        _myTeamName = info.TeamName;
        _mySupportTimes = info.SupportTimes;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChampionshipsPlayerInfo);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnMyChampionshipsSupportUpdate);
    }
    

    /// <summary>
    /// The extra flag from the latest match info overrides the clock. Otherwise windows from config
    /// row 0 are tested in fixed order, and the first one JudgeInTime2 accepts wins. The result is
    /// None outside all of them.
    /// </summary>
    public EnumChampionStage GetCurChampionshipStage()
    {
        if (_isExtra)
        {
            return EnumChampionStage.SixteenExtra;
        }
        var ctrl = (ChampionshipCtrlMeta)Singleton<DaoManager>.Instance.Query(DBName.ChampionshipCtrlDB, 0, true);
        if (Singleton<TimeManager>.Instance.JudgeInTime2(ctrl.PreparationTime[0], ctrl.PreparationTime[1]))
        {
            return EnumChampionStage.Prepare;
        }
        if (Singleton<TimeManager>.Instance.JudgeInTime2(ctrl.PreliminaryTime[0], ctrl.PreliminaryTime[1]))
        {
            return EnumChampionStage.Preliminary;
        }
        if (Singleton<TimeManager>.Instance.JudgeInTime2(ctrl.RoundSixteenTime[0], ctrl.RoundSixteenTime[1]))
        {
            return EnumChampionStage.RoundSixTeen;
        }
        if (Singleton<TimeManager>.Instance.JudgeInTime2(ctrl.RoundEightTime[0], ctrl.RoundEightTime[1]))
        {
            return EnumChampionStage.RoundEight;
        }
        if (Singleton<TimeManager>.Instance.JudgeInTime2(ctrl.RoundFourTime[0], ctrl.RoundFourTime[1]))
        {
            return EnumChampionStage.RoundFour;
        }
        if (Singleton<TimeManager>.Instance.JudgeInTime2(ctrl.FinalTime[0], ctrl.FinalTime[1]))
        {
            return EnumChampionStage.RoundFinal;
        }
        return EnumChampionStage.None;
    }
    /// <summary>
    /// Reports 0 while IsObMod is true, whatever _myScore holds.
    /// </summary>
    public uint GetMyScore()
    {
        if (Singleton<HeroModel>.Instance.IsObMod())
        {
            return 0;
        }
        return _myScore;
    }

    public uint GetMyTeamId()
    {
        return _myTeamId;
    }

    /// <summary>
    /// Counts down to the end entry [1] of the given stage's window. Stages not in the switch, such
    /// as None or SixteenExtra, give 0.
    /// </summary>
    public int GetCurStageRemainTime(EnumChampionStage stage)
    {
        var ctrl = (ChampionshipCtrlMeta)Singleton<DaoManager>.Instance.Query(DBName.ChampionshipCtrlDB, 0, true);
        switch (stage)
        {
            case  EnumChampionStage.Prepare:
                return Singleton<TimeManager>.Instance.GetRemainSec(ctrl.PreparationTime[1]);
            case  EnumChampionStage.Preliminary:
                return Singleton<TimeManager>.Instance.GetRemainSec(ctrl.PreliminaryTime[1]);
            case  EnumChampionStage.RoundSixTeen:
                return Singleton<TimeManager>.Instance.GetRemainSec(ctrl.RoundSixteenTime[1]);
            case  EnumChampionStage.RoundEight:
                return Singleton<TimeManager>.Instance.GetRemainSec(ctrl.RoundEightTime[1]);
            case  EnumChampionStage.RoundFour:
                return Singleton<TimeManager>.Instance.GetRemainSec(ctrl.RoundFourTime[1]);
            case  EnumChampionStage.RoundFinal:
                return Singleton<TimeManager>.Instance.GetRemainSec(ctrl.FinalTime[1]);
        }
        return 0;
    }

    /// <summary>
    /// The absolute end stamp of today's final window, read from the cached stage table.
    /// </summary>
    public int GetChampionShipsEndTime()
    {
        return GetStageEndTime(EnumChampionStage.RoundFinal);
    }

    public int GetPrepareEndTime()
    {
        return GetStageEndTime(EnumChampionStage.Prepare);
    }

    /// <summary>
    /// Set from DupChampionshipInfo.IsExtra == 1, and cleared by ChampionshipsOver and Clear. While
    /// set, GetCurChampionshipStage returns SixteenExtra.
    /// </summary>
    private bool _isExtra=false;

    /// <summary>
    /// 取现在时间下一个刷怪时间
    /// </summary>
    /// <returns></returns>
    public int GetNextRefMonsterTime()
    {
        // Spawn lists are built on first use.
        if (_refMonsterTime.Count == 0)
        {
            InitMonsterRefTime();    
        }
        int curStage = (int)GetCurChampionshipStage();
        if (_refMonsterTime.ContainsKey((EnumChampionStage)curStage))
        {
            var refmonsterTimeList = _refMonsterTime[(EnumChampionStage)curStage];
            int serverTimeInt = Singleton<TimeManager>.Instance.ServerTimeSecInt;
            // Each list is sorted, so the first stamp after server time is the next spawn. The
            // result is 0 when every spawn has passed or the current stage has no list.
            for (int i = 0; i < refmonsterTimeList.Count; i++)
            {
                if (refmonsterTimeList[i]>serverTimeInt)
                {
                    return refmonsterTimeList[i];
                }
            }
        }
        return 0;
    }

    private void InitMonsterRefTime()
    {
        // Builds lists for stage values 2 through 6 of the current season's stage group, taking
        // one stage row and its monster group per value.
        _refMonsterTime.Clear();
        var champData = (ChampionshipMeta)Singleton<DaoManager>.Instance.Query(DBName.ChampionshipDB,Singleton<SeasonModel>.Instance.GetCurSeason(), true);
        for (int stage = 2; stage <= 6; stage++)
        {
            int stageId = ChampionshipStageDao.ConvertId(champData.StageGroupId, stage);
            ChampionshipStageMeta stageData = (ChampionshipStageMeta) Singleton<DaoManager>.Instance.Query(DBName.ChampionshipStageDB,stageId, true);
            var monsterGroup = ((ChampionshipMonsterDao) Singleton<DaoManager>.Instance.GetDao(DBName.ChampionshipMonsterDB)).QueryAllByGroupId(stageData.MonsterGroupId);
            EnumChampionStage championStage = (EnumChampionStage) stage;
            _refMonsterTime.Add(championStage,new List<int>());
            for (int i = 0; i < monsterGroup.Count; i++)
            {
                // Each monster's DelayBornTime is an offset from the stage's begin stamp. Example:
                // a begin stamp of 36000 with delays 60 and 30 gives [36030, 36060] after the
                // sort.
                var stageBeginTime = GetStageBeginTime((EnumChampionStage) stage);
                _refMonsterTime[championStage].Add(monsterGroup[i].DelayBornTime+stageBeginTime);
            }
            _refMonsterTime[championStage].Sort();
        }
    }
    
    /// <summary>
    /// Builds the table on first use. Stages outside the six timed windows return 0.
    /// </summary>
    public int GetStageEndTime(EnumChampionStage stage)
    {
        if (_stageTime.Count == 0)
        {
            InitStageTime();    
        }
        if (_stageTime.ContainsKey(stage))
        {
            return _stageTime[stage].endTime;
        }
        return 0;
    }
    
    /// <summary>
    /// Same lazy lookup as GetStageEndTime, but it returns the begin stamp, or 0 for stages outside
    /// the table.
    /// </summary>
    public int GetStageBeginTime(EnumChampionStage stage)
    {
        if (_stageTime.Count == 0)
        {
            InitStageTime();      
        }
        if (_stageTime.ContainsKey(stage))
        {
            return _stageTime[stage].begainTime;
        }
        return 0;
    }

    public void InitStageTime()
    {
        // The early return keeps the table built only once between Clears. Without it, the Add
        // calls would throw on duplicate keys.
        if (_stageTime.Count > 0)
            return;
        var data = (ChampionshipCtrlMeta)Singleton<DaoManager>.Instance.Query(DBName.ChampionshipCtrlDB, 0, true);
        // Each window string becomes seconds and is added to the server's today start stamp. With
        // start S and a begin string converting to 72000, the stamp is S+72000.
        var start = Singleton<TimeManager>.Instance.GetServerTodayStartStamp();
        int preparationTimeBegin = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.PreparationTime[0]);
        int preparationTimeEnd = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.PreparationTime[1]);
        _stageTime.Add(EnumChampionStage.Prepare,new StageTime(preparationTimeBegin+start,preparationTimeEnd+start));
        int preliminaryTimeBegin = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.PreliminaryTime[0]);
        int preliminaryTimeEnd = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.PreliminaryTime[1]);
        _stageTime.Add(EnumChampionStage.Preliminary,new StageTime(preliminaryTimeBegin+start,preliminaryTimeEnd+start));
        int roundSixteenTimeBegin = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.RoundSixteenTime[0]);
        int roundSixteenTimeEnd = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.RoundSixteenTime[1]);
        _stageTime.Add(EnumChampionStage.RoundSixTeen,new StageTime(roundSixteenTimeBegin+start,roundSixteenTimeEnd+start));
        int roundEightTimeBegin = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.RoundEightTime[0]);
        int roundEightTimeEnd = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.RoundEightTime[1]);
        _stageTime.Add(EnumChampionStage.RoundEight,new StageTime(roundEightTimeBegin+start,roundEightTimeEnd+start));
        int roundFourTimeBegin = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.RoundFourTime[0]);
        int roundFourTimeEnd = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.RoundFourTime[1]);
        _stageTime.Add(EnumChampionStage.RoundFour,new StageTime(roundFourTimeBegin+start,roundFourTimeEnd+start));
        int FinalTimeBegin = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.FinalTime[0]);
        int FinalTimeEnd = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(data.FinalTime[1]);
        _stageTime.Add(EnumChampionStage.RoundFinal,new StageTime(FinalTimeBegin+start,FinalTimeEnd+start));

    }

    public void SetChampionShipsInfo(DupChampionshipInfo info)
    {
        // The NPC and monster lists are emptied and refilled, not replaced. References handed out
        // by the getters therefore see the new content.
        _champNps.Clear();
        _champMonsters.Clear();
        _isExtra = info.IsExtra==1;
        foreach (var data in info.NpcList) {
            _champNps.Add(data);
        }
        
        foreach (var data in info.MonsterList) {
            _champMonsters.Add(data);
        }
        
        // In IsObMod, team A is kept only when ObTeamId equals TeamAId. Any other value, 0
        // included, swaps the server's order. SetObTeamId can reorient the sides later.
        if (Singleton<HeroModel>.Instance.IsObMod())
        {
            if (ObTeamId == info.TeamAId)
            {
                _championScoreInfo.teamAName = info.TeamAName;
                _championScoreInfo.teamAScore = info.TeamAScore;
                _championScoreInfo.teamAId = info.TeamAId;
                _championScoreInfo.teamBName = info.TeamBName;
                _championScoreInfo.teamBScore = info.TeamBScore;
                _championScoreInfo.teamBId = info.TeamBId;
            }
            else
            {
                _championScoreInfo.teamAName = info.TeamBName;
                _championScoreInfo.teamAScore = info.TeamBScore;
                _championScoreInfo.teamAId = info.TeamBId;
                _championScoreInfo.teamBName = info.TeamAName;
                _championScoreInfo.teamBScore = info.TeamAScore;
                _championScoreInfo.teamBId = info.TeamAId;
            }
        }
        else if (GetMyTeamId()==0||GetMyTeamId() == info.TeamAId)
        {
            _championScoreInfo.teamAName = info.TeamAName;
            _championScoreInfo.teamAScore = info.TeamAScore;
            _championScoreInfo.teamAId = info.TeamAId;
            _championScoreInfo.teamBName = info.TeamBName;
            _championScoreInfo.teamBScore = info.TeamBScore;
            _championScoreInfo.teamBId = info.TeamBId;
        }
        else
        {
            _championScoreInfo.teamAName = info.TeamBName;
            _championScoreInfo.teamAScore = info.TeamBScore;
            _championScoreInfo.teamAId = info.TeamBId;
            _championScoreInfo.teamBName = info.TeamAName;
            _championScoreInfo.teamBScore = info.TeamAScore;
            _championScoreInfo.teamBId = info.TeamAId;
        }
        //查询并更改比分缓存
        EnumChampionStage nCurChampionStage = GetCurChampionshipStage();
        Dictionary<uint, ChampionshipBattleInfo> infoDic;
        if (_championshipStageInfo.TryGetValue(nCurChampionStage, out infoDic))
        {
            foreach (var kv in infoDic)
            {
                if (kv.Value.TeamA.Id == info.TeamAId)
                {
                    kv.Value.TeamA.Score = info.TeamAScore;
                }

                if (kv.Value.TeamB.Id == info.TeamAId)
                {
                    kv.Value.TeamB.Score = info.TeamAScore;
                }
                
                if (kv.Value.TeamA.Id == info.TeamBId)
                {
                    kv.Value.TeamA.Score = info.TeamBScore;
                }

                if (kv.Value.TeamB.Id == info.TeamBId)
                {
                    kv.Value.TeamB.Score = info.TeamBScore;
                }
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChampionshipsInfo);
    }

    /// <summary>
    /// Removes only the first NPC with this id. An unknown id, or an empty list, changes nothing.
    /// </summary>
    public void RemoveChampionshipsNpcInfo(string npcId)
    {
        if (_champNps!=null && _champNps.Count > 0)
        {
            for (int i = 0; i < _champNps.Count; i++)
            {
                if (_champNps[i].NpcId == npcId)
                {
                    _champNps.RemoveAt(i);
                    return;
                }
            }
        }
    }
    
    /// <summary>
    /// Clear replaces this object, so a caller holding an older reference keeps stale values.
    /// </summary>
    public ChampionScoreInfo GetChampionScoreInfo()
    {
        return _championScoreInfo;
    }
    
    /// <summary>
    /// Returns the model's own list, so edits by callers change the model's state.
    /// </summary>
    public List<DupChampionshipNpcInfo> GetChampNpcs()
    {
        return _champNps;
    }
    
    public List<DupChampionshipMonsterInfo> GetChampMonsters()
    {
        return _champMonsters;
    }


    /// <summary>
    /// The extra flag is reset first, even in IsObMod, where no settlement is built and
    /// _isSettlement keeps its value.
    /// </summary>
    public void ChampionshipsOver(DuplicationSettlement proto)
    {
        if (_isExtra)
        {
            _isExtra = false;
        }
        if (Singleton<HeroModel>.Instance.IsObMod())//观察模式不弹
        {
            return;
        }
        _settlementTeamInfo1 = new ChampionshipSettlementTeamInfo();
        _settlementTeamInfo2 = new ChampionshipSettlementTeamInfo();
        // Hurt rows are split by team id: the local team goes to info1 and every other id goes to
        // info2. Each side's header is filled on its first row, and a side with no rows keeps null
        // playerInfos. If the local team is B, names and scores come from the B fields.
        uint myTeamId = GetMyTeamId();
        bool isMyTeamA = myTeamId == proto.ChampionshipInfo.TeamAId;
        for (int i = 0; i < proto.HurtList.Count; i++)
        {
            var hurt = proto.HurtList[i];
            if (hurt.TeamId == myTeamId)
            {
                if (_settlementTeamInfo1.playerInfos == null)
                {
                    _settlementTeamInfo1.playerInfos=new List<ChampionshipSettlementPlayerInfo>();
                    _settlementTeamInfo1.teamId = hurt.TeamId;
                    _settlementTeamInfo1.teamName =  isMyTeamA? proto.ChampionshipInfo.TeamAName :  proto.ChampionshipInfo.TeamBName;
                    _settlementTeamInfo1.teamScore = isMyTeamA? proto.ChampionshipInfo.TeamAScore : proto.ChampionshipInfo.TeamBScore;
                    // Only team 1 gets a win flag. Team 2's isWin stays at its default of false.
                    _settlementTeamInfo1.isWin = proto.ChampionshipInfo.WinTeamId == myTeamId;
                }
                _settlementTeamInfo1.playerInfos.Add(new ChampionshipSettlementPlayerInfo() {
                    playerId=hurt.PlayerId,    
                    playerName=hurt.PlayerName,
                    scoring=hurt.Scoring,
                    myScore=hurt.ChampionshipScore,
                    job=(EnumJob)hurt.Job,
                    sex=(EnumSex)hurt.Gender,
                    evaluation = (EnumEvaluation)hurt.Evaluation,
                });
            }
            else
            {
                if (_settlementTeamInfo2.playerInfos == null)
                {
                    _settlementTeamInfo2.playerInfos=new List<ChampionshipSettlementPlayerInfo>();
                    _settlementTeamInfo2.teamId = hurt.TeamId;
                    _settlementTeamInfo2.teamName =  isMyTeamA? proto.ChampionshipInfo.TeamBName :  proto.ChampionshipInfo.TeamAName;
                    _settlementTeamInfo2.teamScore = isMyTeamA? proto.ChampionshipInfo.TeamBScore : proto.ChampionshipInfo.TeamAScore;
                }
                _settlementTeamInfo2.playerInfos.Add(new ChampionshipSettlementPlayerInfo() {
                    playerId=hurt.PlayerId,    
                    playerName=hurt.PlayerName,
                    scoring=hurt.Scoring,
                    myScore=hurt.ChampionshipScore,
                    job=(EnumJob)hurt.Job,
                    sex=(EnumSex)hurt.Gender,
                    evaluation = (EnumEvaluation)hurt.Evaluation,
                });
            }
        }

        // The flag is set before the result panel opens and the event fires, so handlers already
        // see IsSettlement as true.
        _isSettlement = true;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChampionshipsResultView);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChampionshipsOver);
    }

    public ChampionshipSettlementTeamInfo GetSettlementTeamInfo1()
    {
        return _settlementTeamInfo1;
    }

    public ChampionshipSettlementTeamInfo GetSettlementTeamInfo2()
    {
        return _settlementTeamInfo2;
    }

    public bool IsInChampionPrepareMap()
    {
        // Compares the current map code with the season's preparation map, and returns false when
        // there is no season meta.
        ChampionshipMeta championshipMeta = GetCurSeasonChampionshipMeta();
        if (null == championshipMeta)
        {
            return false;
        }
        return Singleton<MapModel>.Instance.mapCode == championshipMeta.PreparationMapCode;
    }

    public ChampionshipMeta GetCurSeasonChampionshipMeta()
    {
        int season = Singleton<SeasonModel>.Instance.GetCurSeason();
        // The `as` cast yields null for a missing or wrong-typed row, which is why callers check
        // for null.
        return Singleton<DaoManager>.Instance.Query(DBName.ChampionshipDB, season, false) as ChampionshipMeta;
    }

    /// <summary>
    /// Returns the end stamp of the final window on the most recent open day whose final has
    /// finished. It uses today's final end and steps back whole days of 86400 seconds.
    /// </summary>
    public int GerOldTimeSec()
    {
        int sec = 0;
        var data = Singleton<DaoManager>.Instance.Query(DBName.ChampionshipCtrlDB, 0, true) as ChampionshipCtrlMeta;
        if (null != data)
        {
            int weakDay = Singleton<TimeManager>.Instance.GetCurWeekDay();
            // A weekday of 0 becomes 7, so it compares above every other day.
            if (weakDay == 0)
                weakDay = 7;
            bool arrived = false;
            int lastWeekDay = 0;
            // Scans OpenWeekday, recording the last entry below today and stopping at today's
            // entry. Example: with [2,4,6] and today 4, lastWeekDay is 2 and arrived is true. With
            // today 5, lastWeekDay is 4.
            for (int i = 0; i <= weakDay; i++)
            {
                if ( data.OpenWeekday.Count > i &&  data.OpenWeekday[i] == weakDay)
                {
                    arrived = true;
                    if (i <= 0) { break; }
                    lastWeekDay = data.OpenWeekday[i - 1];
                    break;
                }
                else if (data.OpenWeekday.Count > i && data.OpenWeekday[i] < weakDay)
                {
                    lastWeekDay = data.OpenWeekday[i];
                }
            }
            if (arrived)
            {
                int now = Singleton<TimeManager>.Instance.ServerTimeSecInt;
                int endTime = GetStageEndTime(EnumChampionStage.RoundFinal);
                // Today is an open day and its final has already ended, so today's end stamp is
                // the answer.
                if (now > endTime)
                {
                    return endTime;
                }
            }
            if (lastWeekDay > 0)
            {
                // Example: today 4 and lastWeekDay 2 give end - 2*86400. Today 5 and lastWeekDay 4
                // give end - 86400.
                sec = GetStageEndTime(EnumChampionStage.RoundFinal) - (weakDay-lastWeekDay)*86400;
                return sec;
            }
            else
            {
                // No open day comes before today this week, so this wraps to last week's final
                // open day. Example: today is 2 and the last day is 6, giving end - (2+1)*86400.
                lastWeekDay = data.OpenWeekday[data.OpenWeekday.Count-1];
                sec = GetStageEndTime(EnumChampionStage.RoundFinal) - (weakDay+(7-lastWeekDay))*86400;
            }
        }
        return sec;
    }

    public string FormatTeamName(string teamName)
    {
        // Parses the name as an integer, pads it to two digits and adds the prefix: "5" gives
        // "T.1005" and "12" gives "T.1012". A non-numeric name makes int.Parse throw
        // FormatException.
        return string.Format("T.10{0:D2}", int.Parse(teamName));
    }

    /// <summary>
    /// Stores the daily count and fires the same event that SetChampionshipsPlayerInfo fires for
    /// it.
    /// </summary>
    public void SetMySupportTimes(uint times)
    {
        _mySupportTimes = times;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnMyChampionshipsSupportUpdate);
    }

    /// <summary>
    /// Overwrites the count for one team, adding an entry if the team is new.
    /// </summary>
    public void UpdateSupportTimes(uint teamId,uint times)
    {
        _supportInfos[teamId] = times;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChampionshipsSupportUpdate);
    }

    /// <summary>
    /// Refreshes counts for both sides of every battle in one stage, then fires a single event.
    /// </summary>
    public void UpdateSupportTimesByStageInfo(ChampionshipStageInfo stageInfo)
    {
        for (int i = 0; i < stageInfo.BattleList.Count; i++)
        {
            _supportInfos[stageInfo.BattleList[i].TeamA.Id] = stageInfo.BattleList[i].TeamA.SupportTimes;
            _supportInfos[stageInfo.BattleList[i].TeamB.Id] = stageInfo.BattleList[i].TeamB.SupportTimes;
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChampionshipsSupportUpdate);
    }

    /// <summary>
    /// Teams without an entry report 0.
    /// </summary>
    public uint GetSupportTimes(uint teamId)
    {
        uint times;
        if (_supportInfos.TryGetValue(teamId, out times))
        {
            return times;
        }
        return 0;
    }

    public bool IsInWatchMap()
    {
        // Compares the current map code with the season's watch map, and returns false when there
        // is no season meta.
        var champMeta = GetCurSeasonChampionshipMeta();
        if (null==champMeta)
        {
            return false;
        }
        return Singleton<MapModel>.Instance.mapCode == champMeta.WatchMapCode;
    }

    

    

    /// <summary>
    /// Stores the id first, because UpdateTeamInfoPos reads _obTeamId to reorient the scoreboard.
    /// </summary>
    public void SetObTeamId(uint teamId)
    {
        _obTeamId = teamId;
        UpdateTeamInfoPos();
    }

    /// <summary>
    /// Swaps sides A and B so that A holds _obTeamId's team. Nothing happens when the id is 0 or
    /// already on side A. If the id matches neither side, the sides still swap. The event fires
    /// only after a swap.
    /// </summary>
    private void UpdateTeamInfoPos()
    {
        if (_obTeamId == 0)
            return;
        if (_championScoreInfo.teamAId == _obTeamId)
            return;
        uint tmpId = _championScoreInfo.teamAId;
        string tmpName = _championScoreInfo.teamAName;
        uint tmpScore = _championScoreInfo.teamAScore;
        _championScoreInfo.teamAId = _championScoreInfo.teamBId;
        _championScoreInfo.teamAName = _championScoreInfo.teamBName;
        _championScoreInfo.teamAScore = _championScoreInfo.teamBScore;
        _championScoreInfo.teamBId = tmpId;
        _championScoreInfo.teamBName = tmpName;
        _championScoreInfo.teamBScore = tmpScore;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChampionshipsInfo);
    }
    
    /// <summary>
    /// Broadcasts only when the index changes, so repeating the same index does not refresh views.
    /// </summary>
    public void SetObIndex(uint index)
    {
        if (index != _obIndex)
        {
            _obIndex = index;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnChampionshipsObserveUpdate);
        }
    }
    
    public void SetObPlayerName(string name)
    {
        _obPlayerName = name;
    }

    /// <summary>
    /// Acts on success only when a name was stored by SetObPlayerName. It hides the team and rank
    /// panels if they are open, then shows a tip with that name. The name is cleared in every case,
    /// so a later ack without a new name shows nothing.
    /// </summary>
    public void OnObOptAck(bool isSuccess)
    {
        if (isSuccess&&!string.IsNullOrEmpty(_obPlayerName))
        {
            if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.ChampionshipsTeamView))
            {
                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.ChampionshipsTeamView);
            }
            if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.ChampionshipsRankView))
            {
                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.ChampionshipsRankView);
            }
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Championships_16",_obPlayerName,null,null,null,null));
        }
        SetObPlayerName("");
    }

    /// <summary>
    /// True only when _obTeamId is set, IsObMod is true, a match is running and the id matches.
    /// </summary>
    public bool CheckIsMyObTeamMember(uint teamId)
    {
        if (_obTeamId ==0)
            return false;
        if (!Singleton<HeroModel>.Instance.IsObMod())
            return false;
        if (!IsBattle())
            return false;
        return _obTeamId==teamId;
    }
}

/*
 * Keeps the client's dungeon state: per-dungeon entry counts from the server, the dungeon the
 * player is in now with its config, state and timers, and the tower treasure-box progress that
 * feeds red points. Init registers event and property listeners and builds the sorted tower list,
 * while InitMeta groups the dungeon config by sub type once role info arrives. Server counts flow
 * in through InitDungeonData and UpdateOneDungeonData, and EnterDungeon checks level, items, time
 * windows and team rules before asking DungeonModule to send the enter request. SetCurDungeonId
 * must run on scene change before SetDungeonInfo or DungeonOver, since both read _curDungeonMeta
 * without a null check. Changes reach the UI through UIMgr broadcasts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using Google.Protobuf;
using NetCmd;
using UnityEngine;

public class DungeonModel : Singleton<DungeonModel>
{
    /// <summary>
    /// Holds every config row of type Ladder, sorted by DuplicateId in Init, so index n is the
    /// (n+1)th storey; GetTowerExpPer and GotoNextLevel index it by the player's highest storey.
    /// </summary>
    private readonly List<DuplicateMeta> _towerCfgList = new List<DuplicateMeta>();

	/// <summary>
	/// Set by InitMeta so the config grouping runs only once until Clear resets it.
	/// </summary>
	private bool _isInit;
	public readonly int maxExp = 480;

	#region 字段与属性

	private NetCmd.DuplicationInfo _curDungeonInfo;
	private int _curDungeonId;
	private DuplicateMeta _curDungeonMeta;
	private string _curMapCode = "";
	private EnumDungeonState _curDungeonState;
	private int _curDungeonOverTime;
	private int _curAllDeadTime;
	/// <summary>
	/// Int32.MaxValue means no leave is scheduled; DungeonOver and GotoNextLevel set it to server
	/// time plus a few seconds, and SetCurDungeonId resets it when a dungeon is entered.
	/// </summary>
	private int _curDungeonLeaveTime = Int32.MaxValue;

	public bool isLeaveDungeon = false;
	private DuplicateTriggerMeta _curDupTriggerMeta;

	private Dictionary<EnumDungeonSubType, List<DuplicateMeta>> _dictDungeonTypeMetas = new Dictionary<EnumDungeonSubType, List<DuplicateMeta>>();
	/// <summary>
	/// Lowest LimitLevel among all dungeons of each sub type; Clear does not empty it, so after a
	/// re-init each entry keeps the minimum of old and new values.
	/// </summary>
	private Dictionary<EnumDungeonSubType, int> _dictDungeonTypeOpenLevel = new Dictionary<EnumDungeonSubType, int>();
	/// <summary>
	/// Server counts keyed by DuplicateId; only ids created by InitMeta are ever updated, so data
	/// for unknown ids is dropped.
	/// </summary>
	private Dictionary<int, DungeonData> _dictDungeonData = new Dictionary<int, DungeonData>();

	/// <summary>
	/// Per-dungeon record that pairs one config row with the counts last sent by the server.
	/// </summary>
	private class DungeonData
	{
		public int curTimes;
		public int totalTimes;
		public int minTime;
		public int captainRewardTimes;
		public int memberCostTimes;

		/// <summary>
		/// The config row this record was built from; dungeonId, dungeonName and rewardCount read
		/// straight from it.
		/// </summary>
		public DuplicateMeta _meta { get; private set; }
		public DungeonData(DuplicateMeta meta)
		{
			_meta = meta;
		}
		public int dungeonId
		{
			get{ return _meta.DuplicateId; }
		}
		public string dungeonName
		{
			get{ return _meta.Title; }
		}
		public int rewardCount
		{
			get{ return _meta.TiLiZhi; }
		}
	}

	private class DungeonTarget
	{
		public int monsterId;
		public string monsterName;
	}

	/// <summary>
	/// Emptied by OnDayChange and Clear, so extra entries only count for the current day.
	/// </summary>
	private Dictionary<int, int> _dungeonExtraRewardTimes = new Dictionary<int, int>();//副本额外进入 key副本id value进入次数
	private int _maxExtraTimes = 10;//副本额外进入次数限制把


	public override void Dispose()
	{
	}

	public NetCmd.DuplicationInfo curDungeonInfo
	{
		get{ return _curDungeonInfo; }
	}

	public int curDungeonId
	{
		get{ return _curDungeonId; }
	}

	public DuplicateMeta curDungeonMeta
	{
		get{ return _curDungeonMeta; }
	}

	public string curMapCode
	{
		get{ return _curMapCode; }
	}

	public EnumDungeonState curDungeonState
	{
		get{ return _curDungeonState; }
	}

	public int curDungeonOverTime
	{
		get{ return _curDungeonOverTime; }
	}

	public int curAllDeadTime
	{
		get{ return _curAllDeadTime; }
	}

	public int curDungeonLeaveTime
	{
		get{ return _curDungeonLeaveTime; }
	}

	public int MaxExtraTimes
	{
		get { return _maxExtraTimes;}
	}

	public DuplicateTriggerMeta curDupTriggerMeta
	{
		get { return _curDupTriggerMeta; }
	}

	/// <summary>
	/// Set true elsewhere while a sweep request is pending; OnSweepingDup clears it when the sweep
	/// ends.
	/// </summary>
	public bool IsClickSweepingDup {
		get;
		set;
	}

	/// <summary>
	/// Computed by OnTreasureBoxLevel; true only when a next box level exists and the hero's level
	/// meets its LevelLimit.
	/// </summary>
	public bool CanUnLoadNextBox {
		get => _canUnLoadNextBox;
	}

	#endregion // 字段与属性

	#region 方法与函数

	/// <summary>
	/// Resets the per-account tables and lets InitMeta rebuild them; the current dungeon fields and
	/// the tower list are left untouched.
	/// </summary>
	public void Clear()
	{
		_isInit = false;
		_dictDungeonData.Clear();
		IsClickSweepingDup = false;
		_dictDungeonTypeMetas.Clear();
		_dungeonExtraRewardTimes.Clear();
	}

	/// <summary>
	/// A positive current id means the player is in a dungeon; SetCurDungeonId with zero or a
	/// negative id marks leaving.
	/// </summary>
	public bool CheckInDungeon()
	{
		return _curDungeonId > 0;
	}

	/// <summary>
	/// Guild dungeons and KaiHuang territory fights count as in a dungeon but not as normal
	/// dungeons.
	/// </summary>
	public bool CheckInNormalDungeon()
	{
		if (!CheckInDungeon())
			return false;
		return _curDungeonMeta.Type != EnumDungeonType.GuildDungeon && _curDungeonMeta.Type != EnumDungeonType.TerritoryKaiHuang;
	}

	public bool IsBattle()
	{
		return _curDungeonState == EnumDungeonState.Battle;
	}

	public bool IsOverWin()
	{
		return _curDungeonState == EnumDungeonState.OverWin;
	}

	public string GetDungeonNameByType(EnumDungeonType type)
	{
        return LanguageManager.Get(string.Format("DungeonTypeName_{0}", (int) type));
	}

	/// <summary>
	/// Registers all listeners once; the tower list is built here and not in InitMeta, so it does
	/// not depend on role info arriving.
	/// </summary>
	public override void Init()
	{
		Singleton<EventCenter>.Instance.AddListener(EventEnum.GET_ROLE_INFO, InitMeta);
		Singleton<EventCenter>.Instance.AddListener(EventEnum.CHECKTEAM_ENTERDUNGEON, OnEnterDungeon);
		Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.Attr_GuildDinnerExp, OnGuildDinnerExpChange);

		//宝箱关卡
		Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_GetTreasureBoxRewardTime, OnTreasureBoxLevel);
		Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.Attr_Level, OnTreasureBoxLevel);
		Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.Attr_TowerStoreyMax, OnTowerStoreyMax);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, OnTreasureBoxLevel);
		MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
		// The box upgrade red point asks UpDataTowerBoxLevelUp, whose answer depends on
		// _canUnLoadNextBox being refreshed by OnTreasureBoxLevel.
		Singleton<RedManager>.Instance.AddRedPointFun(OperationActivityRedPoint.TowerBoxUpLevel, UpDataTowerBoxLevelUp,EnumFunctionId.Tower);
		//爬塔系统
		foreach (var item in Singleton<DaoManager>.Instance.QueryAll(DBName.DuplicateDB))
		{
			var cfgMeta = item as DuplicateMeta;
			if(cfgMeta.Type == EnumDungeonType.Ladder)
				_towerCfgList.Add(cfgMeta);
		}

		_towerCfgList.Sort((a, b) =>
		{
			return a.DuplicateId.CompareTo(b.DuplicateId);
		});
		SetRedFunc();
    }

	private void SetRedFunc()
	{
		// The box-full red point lights once the stored tower reward reaches half of the box
		// limit, as worked out by GetTowerExpPer.
		Singleton<RedManager>.Instance.AddRedPointFun(OperationActivityRedPoint.TowerBoxFull, ()=>GetTowerExpPer() >= 50, EnumFunctionId.Tower);
	}

	private void OnGuildDinnerExpChange(PropertyData.Property obj)
	{

	}

	private void OnEnterDungeon(object obj)
    {
		
    }

	/// <summary>
	/// Groups every dungeon config row by sub type, tracks each sub type's lowest open level and
	/// creates an empty DungeonData per dungeon; a duplicate DuplicateId would make the Add throw.
	/// </summary>
	private void InitMeta(object obj)
	{
		if (_isInit)
			return;
		_isInit = true;

		// 按类型创建副本
		List<IMeta> metalist = Singleton<DaoManager>.Instance.QueryAll(DBName.DuplicateDB);
		_dictDungeonTypeMetas.Clear();
		for (int i = 0, imax = metalist.Count; i < imax; i++)
		{
			DuplicateMeta meta = metalist[i] as DuplicateMeta;
			EnumDungeonSubType dungeonType = meta.SubType;
			if (!_dictDungeonTypeMetas.ContainsKey(dungeonType))
			{
				_dictDungeonTypeMetas.Add(dungeonType, new List<DuplicateMeta>());
			}
			_dictDungeonTypeMetas[dungeonType].Add(meta);

			if (!_dictDungeonTypeOpenLevel.ContainsKey(dungeonType))
			{
				_dictDungeonTypeOpenLevel.Add(dungeonType, meta.LimitLevel);
			}
			else
			{
				_dictDungeonTypeOpenLevel[dungeonType] = Mathf.Min(_dictDungeonTypeOpenLevel[dungeonType], meta.LimitLevel);
			}

			DungeonData data = new DungeonData(meta);
			_dictDungeonData.Add(data.dungeonId, data);
		}
	}

	/// <summary>
	/// Returns the shared list for a known sub type, so callers that change it change the cached
	/// group; an unknown sub type gets a new empty list.
	/// </summary>
	public List<DuplicateMeta> GetMetasByType(EnumDungeonSubType dungeonSubType)
	{
		if (!_dictDungeonTypeMetas.ContainsKey(dungeonSubType))
			return new List<DuplicateMeta>();
		return _dictDungeonTypeMetas[dungeonSubType];
	}

	/// <summary>
	/// Picks the highest dungeon whose next neighbour the hero cannot enter yet. With limits 10,
	/// 20, 30 in list order: level 5 gets the first, level 25 the second (next limit 30 is above
	/// 25), and level 35 reaches the last entry and gets it.
	/// </summary>
	public DuplicateMeta GetRecommendDungeonMeta(EnumDungeonSubType dungeonSubType)
	{
		int level = Singleton<HeroModel>.Instance.GetLevel();
		List<DuplicateMeta> dungeonList = GetMetasByType(dungeonSubType);
		if (dungeonList == null || dungeonList.Count == 0)
			return null;
		for (int i = 0, imax = dungeonList.Count; i < imax; i++)
		{
			var meta = dungeonList[i];
			if(i + 1 == imax)
			{
				return meta;
			}
			var nextMeta = dungeonList[i + 1];
			if(level < nextMeta.LimitLevel)
			{
				return meta;
			}
			else if(level >= meta.LimitLevel && level < nextMeta.LimitLevel)
            {
				return meta;
			}
		}
		return dungeonList[0];
	}

	/// <summary>
	/// Builds the config tables first if role info has not done it yet, since UpdateOneDungeonData
	/// ignores ids with no record.
	/// </summary>
	public void InitDungeonData(NetCmd.DuplicationDateList proto)
	{
		if (!_isInit)
			InitMeta(null);
		for (int i = 0, imax = proto.List.Count; i < imax; i++)
		{
			UpdateOneDungeonData(proto.List[i]);
		}
	}

	/// <summary>
	/// Copies all counts but only broadcasts Dungeon_UpdateInfo when current or total times
	/// changed; Tower dungeons notify LimitEventModel on every update, changed or not.
	/// </summary>
	public void UpdateOneDungeonData(NetCmd.DuplicationDate proto)
	{
		if (_dictDungeonData.ContainsKey(proto.DmID))
		{
			DungeonData data = _dictDungeonData[proto.DmID];
			bool change = (data.curTimes != proto.CurTimes || data.totalTimes != proto.TatolTimes);
			data.curTimes = proto.CurTimes;
			data.totalTimes = proto.TatolTimes;
			data.minTime = proto.MinTime;
			data.captainRewardTimes = proto.CaptainRewardTimes;
			data.memberCostTimes = proto.MemberCostTimes;

			if (data._meta.Type == EnumDungeonType.Tower)
				Singleton<LimitEventModel>.Instance.OnBloodTowerRewardTimeChange();
			if (change)
				MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Dungeon_UpdateInfo);
		}
	}

	/// <summary>
	/// Maximum entries for a dungeon. Epic dungeons use the global value and Tower dungeons their
	/// own TiLiZhi; other dungeons add privilege entries for Easy, Normal and Difficult team sub
	/// types plus today's extra entries. Example: TiLiZhi 3, privilege 2, extra 1 gives 6.
	/// </summary>
	public int GetMaxRewardCountById(int dungeonId)
	{
		if (!_dictDungeonData.ContainsKey(dungeonId))
			return 0;
		int rewardCount = _dictDungeonData[dungeonId].rewardCount;
		DuplicateMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, dungeonId) as DuplicateMeta;
		if (meta.Type == EnumDungeonType.EpicDungeon)
			return GlobalDao.GetGlobal().EpicDuplicateTimes;
		if (meta.Type == EnumDungeonType.Tower)	
			return meta.TiLiZhi;

		int privilegeCount = 0;
		if (meta.Type == EnumDungeonType.Team)
		{
			if (meta.SubType == EnumDungeonSubType.Easy || meta.SubType == EnumDungeonSubType.Normal || meta.SubType == EnumDungeonSubType.Difficult)
			{
				//权限卡加的剩余进入次数
				privilegeCount = Singleton<RechargeModule>.Instance.GetPrivilege("dungeon");
			}
		}
		int extraTimes = GetExtraDungeonTime(dungeonId);
		return rewardCount + privilegeCount + extraTimes;
	}

	/// <summary>
	/// dungeonId 副本id, 当前已经打完一次的副本次数
	/// </summary>
	/// <param name="dungeonId"></param>
	/// <returns></returns>
	public int GetCurRewardCountById(int dungeonId)
	{
		// Unknown ids count as zero used entries; Epic dungeons read the used count from a hero
		// property instead of the server record.
		if (!_dictDungeonData.ContainsKey(dungeonId))
			return 0;

		DungeonData data = _dictDungeonData[dungeonId];
		DuplicateMeta dpMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, dungeonId) as DuplicateMeta;
		if (dpMeta.Type == EnumDungeonType.EpicDungeon)
			return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_EpicDupRewardTimes);

		return data.curTimes;
	}

	public int GetBestTimeById(int dungeonId)
	{
		if (!_dictDungeonData.ContainsKey(dungeonId))
			return 0;
		// minTime is kept in milliseconds and returned in whole seconds, so 65432 gives 65.
		return _dictDungeonData[dungeonId].minTime / 1000;
	}

	public int GetCaptainRewardCount(int dungeonId)
	{
		if (!_dictDungeonData.ContainsKey(dungeonId))
			return 0;
		return _dictDungeonData[dungeonId].captainRewardTimes;
	}

	public int GetMemberCount(int dungeonId)
	{
		if (!_dictDungeonData.ContainsKey(dungeonId))
			return 0;
		return _dictDungeonData[dungeonId].memberCostTimes;
    }

	/// <summary>
	/// costType 0-10/1-20/2-50
	/// </summary>
	public bool EnterDungeon(int dungeonId, int costType = 0)
	{
		// Returns true when an enter request was sent or scheduled through team setup as leader or
		// after a leave-team confirmation; returns false on any failed check and also on the
		// no-team path, where the request is only sent later from the auto team callback.
		if (dungeonId == 0)
			return false;
		// A request already in flight blocks a second one.
		if (DungeonModule.Instance.isSendDungeonEnter)
			return false;
        if (TerritoryModel.Instance.IsInTerriWar()||TerritoryModel.Instance.IsInTerriToryKaiHuang())
        {
	        ToolManager.Instance.ShowLineTip(LanguageManager.Get("TerriTory_88"));
	        return false;
        }

        if (CheckInDungeon() && IsBattle())
        {
	        ToolManager.Instance.ShowLineTip(LanguageManager.Get("DungeonModule_7"));
	        return false;
        }

		DuplicateMeta meta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, dungeonId) as DuplicateMeta;
		if (meta == null)
			return false;
		int needLevel = meta.LimitLevel;
		if (Singleton<HeroModel>.Instance.GetLevel() < needLevel) {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("DungeonModule_2"));
			return false;
		}

		//资源检测
		if(meta.DuplicateCost != null)
		{
			// When DuplicateCost is set, TYPE_LIMIT_2 entries check TeamCost and all other cost
			// types check DuplicateCost; without DuplicateCost no item check is made.
			if (costType == (int) DuplicateTiLiZhiRewardType.TYPE_LIMIT_2)
			{
				if (!ItemModel.Instance.CheckItemCount(meta.TeamCost.itemId, meta.TeamCost.itemCount)) {
					return false;
				}
			}
			else
			{
				if (!ItemModel.Instance.CheckItemCount(meta.DuplicateCost.itemId, meta.DuplicateCost.itemCount)) {
					return false;
				}
			}
		}

		if (meta.Type == EnumDungeonType.Tower && costType == (int) DuplicateTiLiZhiRewardType.TYPE_LIMIT_2)
		{
			// Openhour holds windows separated by ';', each as start,end in H:mm:ss relative to
			// the server's start of day. With "20:00:00,21:00:00" entry is open from start of day
			// plus 72000 up to, but not including, plus 75600.
			var times = meta.Openhour.Split(";");
			var todayStartTIme = TimeManager.Instance.GetServerTodayStartStamp();
			var curTime = TimeManager.Instance.ServerTimeSecInt;
            bool isOpen = false;
            for (int j = 0; j < times.Length; j++)
            {
				var time = times[j].Split(",");
				var start = time[0];
				var end = time[1];
				var startTime = todayStartTIme + ConvertTimeStrToSec(start);
				var endTime = todayStartTIme + ConvertTimeStrToSec(end);
				if (curTime >= startTime && curTime < endTime)
				{
					isOpen = true;
					break;
				}
			}

            if (!isOpen)
            {
	            ToolManager.Instance.ShowLineTip(LanguageManager.Get("DungeonError_113"));
	            return false;
            }
            // Once open, the team entry count from the server must still be below the config's
            // TeamEnterNum.
            var teamEnterCount = meta.TeamEnterNum;
            var curTeamEnterCount = GetMemberCount(meta.DuplicateId);
            if (curTeamEnterCount >= teamEnterCount)
            {
	            ToolManager.Instance.ShowLineTip(LanguageManager.Get("DungeonError_114"));
	            return false;
            }
		}
		
		if (meta.IsTeam())
		{
			// Without a team, an auto team is set up and the enter request is sent from its
			// callback, after the tower size check and an optional broadcast invite for dungeons
			// with EnterLimit 0.
			if (!TeamModel.Instance.HasTeam())
			{
				TeamModel.Instance.AutoTeamSet(dungeonId, false, () =>
				{
					if (CheckDungeonTowerTip(meta, costType))
						return;
					if (TeamModel.Instance.IsCanCaptainCall() && meta.EnterLimit == 0)
					{
						TeamModule.Instance.SendBroInvite(0);
					}
					Logger.LogDebug("SendEnterDungeon 1");
					DungeonModule.Instance.SendEnterDungeon(dungeonId, costType);
				});
				return false;
			}
			else
			{
				// A member who is not leader is asked to leave and form a new team, and nothing is
				// entered now.
				if (!TeamModel.Instance.IsTeamLeader())
				{
					ToolManager.Instance.ShowCheck("",LanguageManager.Get("DungeonModule_6"),
					() =>
					{
						QuitAndAutoCreateTeam(meta, costType);
					},
					null);
					return false;
				}
				// As leader, every member must meet the level limit and the team must have at
				// least LowerLimit members before the request goes out.
				List<string> namelist = TeamModel.Instance.GetMemberNamesLevelLess(needLevel);
				if (namelist.Count > 0)
				{
					ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("DungeonModule_8", string.Join(",", namelist)));
					return false;
				}
				if (meta.LowerLimit > TeamModel.Instance.GetMemberCount())
				{
					ToolManager.Instance.ShowLineTip(LanguageManager.Get("DungeonModule_5"));
					return false;
				}

				TeamModel.Instance.AutoTeamSet(dungeonId, true, () =>
				{
					if (CheckDungeonTowerTip(meta, costType))
						return;
					Logger.LogDebug("SendEnterDungeon 2");
					DungeonModule.Instance.SendEnterDungeon(dungeonId, costType);
				});
				return true;
			}
		}
		else
		{
			// Solo dungeons need the player out of any team; after confirming, the enter request
			// is sent only once leaving the team completes.
			if (TeamModel.Instance.HasTeam())
			{
				ToolManager.Instance.ShowCheck(null, LanguageManager.Get("DungeonModule_3"),
				() =>
				{
					TeamModule.Instance.SendLeaveTeam(() =>
					{
						Logger.LogDebug("SendEnterDungeon 3");
						DungeonModule.Instance.SendEnterDungeon(dungeonId, costType);
					});
				});
			}
			else
			{
				Logger.LogDebug("SendEnterDungeon 4");
				DungeonModule.Instance.SendEnterDungeon(dungeonId, costType);
			}
		}
		return true;
	}

	/// <summary>
	/// Leaves the current team and auto-creates one for the dungeon; its callback shows the tower
	/// tip or sends an invite but does not send the enter request itself.
	/// </summary>
	private void QuitAndAutoCreateTeam(DuplicateMeta meta, int costType)
	{
		TeamModule.Instance.SendLeaveTeam();
		TeamModel.Instance.AutoTeamSet(meta.DuplicateId, false, () =>
		{
			if (CheckDungeonTowerTip(meta, costType))
				return;
			if (TeamModel.Instance.IsCanCaptainCall() && meta.EnterLimit == 0)
			{
				TeamModule.Instance.SendBroInvite(0);
			}
			return;
		});
	}

	/// <summary>
	/// Returns true when it has taken over the flow: for a Tower dungeon with fewer than five
	/// members it shows a dialog whose OK still enters with the small team and whose cancel invites
	/// more players or closes the dialog.
	/// </summary>
	private bool CheckDungeonTowerTip(DuplicateMeta meta, int costType)
	{
		int memberCount = TeamModel.Instance.GetMemberCount();
        //爬塔是五人队伍才能用
        if (meta.Type == EnumDungeonType.Tower && memberCount < 5)
        {
	        ToolManager.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
		        String.Format(LanguageManager.Get("TowerTips_1"), memberCount),
		        () =>
		        {
			        Logger.LogDebug("SendEnterDungeon 5");
			        DungeonModule.Instance.SendEnterDungeon(meta.DuplicateId, costType);
		        },
		        () =>
		        {
					if (TeamModel.Instance.IsCanCaptainCall()) {
						TeamModule.Instance.SendBroInvite(0);
					} else {
						MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.CommonCheckView);
					}
		        },
		        UIParamTipCheck.CtType.OkAndCancel, LanguageManager.Get("TowerDungeonOkStr"), LanguageManager.Get("TowerDungeonCancelStr"));
				return true;
        }

		return false;
	}
	/// <summary>
	/// Needs all three ':' parts; "20:30:05" gives 72000 + 1800 + 5 = 73805.
	/// </summary>
	private int ConvertTimeStrToSec(string time)
	{
		string[] parts = time.Split(":");
		int hour = int.Parse(parts[0]) * 3600;
		int minute = 0;
		if (parts[1] != "00")
		{
			minute = int.Parse(parts[1]) * 60;
		}
		int second = 0;
		if (parts[2] != "00")
		{
			second = int.Parse(parts[2]);
		}
		return hour + minute + second;
	}

	/// <summary>
	/// Stops auto fight, auto attack and following whenever the id changes, and hides all UI when
	/// leaving or entering a dungeon. Clears the old dungeon info so SetDungeonInfo broadcasts a
	/// status change for the first update.
	/// </summary>
	public void SetCurDungeonId(int dungeonId)
	{
		if ((_curDungeonId > 0 && dungeonId <= 0) || _curDungeonId != dungeonId)
		{
			MonoSingleton<AIManager>.Instance.StopAutoFight();
			MonoSingleton<AIManager>.Instance.StopAutoAttack();
			MonoSingleton<AIManager>.Instance.StopFollow();
		}
		if (_curDungeonId > 0 || dungeonId > 0)
		{
			MonoSingleton<UIMgr>.Instance.HideAll(true);
		}
		
		_curDungeonId = dungeonId;
		_curDungeonInfo = null;
		if (_curDungeonId > 0)
		{
			_curDungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, _curDungeonId) as DuplicateMeta;
			// Meta.Times is added to server seconds, giving the time the dungeon runs out;
			// SetDungeonInfo later replaces it from the server's remaining time.
			_curDungeonOverTime = TimeManager.Instance.ServerTimeSecInt + _curDungeonMeta.Times;
			_curDungeonLeaveTime = Int32.MaxValue;
		}
		else
		{
			_curDungeonMeta = null;
			_curDungeonState = EnumDungeonState.None;
		}
	}

	/// <summary>
	/// Applies a progress update: Championships data goes to ChampionshipsModel, boss HP goes to
	/// GuildDungeonModel, and the rest sets the state, the trigger's map code and the end time.
	/// Needs _curDungeonMeta, so SetCurDungeonId must come first.
	/// </summary>
	public void SetDungeonInfo(NetCmd.DuplicationInfo proto)
	{
		if (_curDungeonMeta.Type == EnumDungeonType.ChampionShips)
		{
			
			ChampionshipsModel.Instance.SetChampionShipsInfo(proto.ChampionshipInfo);
			return;
		}
		// Compared before _curDungeonInfo is replaced, so a status change is broadcast only for
		// the first info or a new State.
		if (_curDungeonInfo == null || _curDungeonInfo.State != proto.State)
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.DungeonStatusChange);
		_curDungeonInfo = proto;
		// A mismatched id is only logged; the info is kept anyway.
		if (_curDungeonId != _curDungeonInfo.DmID)
			Logger.LogError(string.Format("副本信息的ID({0})和场景信息副本ID({1})不同", _curDungeonInfo.DmID, _curDungeonId));

		//更新BOSS血量
		if (_curDungeonMeta.Type == EnumDungeonType.GuildDungeon || (_curDungeonMeta.Type == EnumDungeonType.TerritoryKaiHuang && proto.MonsterHpList.Count > 0))
		{
			GuildDungeonModel.Instance.SetMonsterHp(proto);
			// Updates of this OptType only carry HP, so state, timers and map links stay as they
			// were.
			if (_curDungeonInfo.OptType == 102)
				return;
		}

		//检查是否副本目标杀完了
		bool allKill = true;
		// An empty kill list leaves allKill true, so such updates take the finished-targets
		// branch.
		for (int i = 0, imax = _curDungeonInfo.MonList.Count; i < imax; i++)
		{
			NewDuplicationKill kill = _curDungeonInfo.MonList[i];
			if (kill.CurKillNum < kill.MaxKillNum)
				allKill = false;
		}
		_curMapCode = "";
		_curDupTriggerMeta = null;

		if (allKill)
		{
			if (_curDungeonMeta.Type == EnumDungeonType.GuildDungeon || (_curDungeonMeta.Type == EnumDungeonType.TerritoryKaiHuang && proto.OptType == 1))//开黄进攻阶段
			{
				_curDungeonState = EnumDungeonState.Battle;
				UserGuideModule.Instance.CheckDuplicateStart(_curDungeonId.ToString());
			}else if (_curDungeonMeta.Type == EnumDungeonType.Tower)
			{
				if (proto.OptType == 2 || proto.OptType == 3)
				{
					_curDungeonState = EnumDungeonState.OverWin;
				}
				else
				{
					_curDungeonState = EnumDungeonState.Battle;
				}
			}
			else
			{
				_curDungeonState = EnumDungeonState.OverWin;
			}
		}
		else
		{
			GameData data = new GameData();
			data["duplicateId"] = _curDungeonInfo.DmID;
			data["state"] = _curDungeonInfo.State;
			// The trigger for this dungeon and state names the map whose transfer points
			// RefreshTrans hides; with no match the map code stays empty.
			DuplicateTriggerMeta dupTriggerMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateTriggerDB, data, true) as DuplicateTriggerMeta;
			if (dupTriggerMeta != null)
			{
				_curDupTriggerMeta = dupTriggerMeta;
				_curMapCode = dupTriggerMeta.MapCode;
			}
			_curDungeonState = EnumDungeonState.Battle;
			UserGuideModule.Instance.CheckDuplicateStart(_curDungeonId.ToString());
		}

		_curAllDeadTime = (int) proto.AllDeadTime;
		// RemainTime is in milliseconds, floored to seconds: 90500 adds 90 to server time.
		_curDungeonOverTime = TimeManager.Instance.ServerTimeSecInt + Mathf.FloorToInt(proto.RemainTime * 0.001f);

		// 地图跳转更新
		RefreshTrans();
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Dungeon_UpdateInfo);
	}

	/// <summary>
	/// Shows the transfer point when the player's map differs from the trigger map and hides it
	/// when they match; it returns after the first MapTrans unit it finds. KaiHuang territory
	/// fights leave transfers unchanged.
	/// </summary>
	public void RefreshTrans()
	{
		if (TerritoryModel.Instance.IsInTerriToryKaiHuang())
		{
			return;
		}
		var maptrans = MonoSingleton<CharManager>.Instance.GetDictMapTrans();
		foreach (var unit in maptrans.Values)
		{
			if (unit.objType != ObjType.MapTrans) {
				continue;
			}
			ComMapTrans transCom = unit.GetComponent<ComMapTrans>();
			if (MapModel.Instance.mapCode != _curMapCode)
			{
				unit.SetHide(false, "MapCode");
				transCom.isEnable = true;
				return;
			}
			else{
				unit.SetHide(true, "MapCode");
				transCom.isEnable = false;
				return;
			}
		}
	}

	/// <summary>
	/// Result panel for guild dungeons; dpMeta is read only on a win, so the fail path may pass
	/// none.
	/// </summary>
	private void OnGuildDungeonOver(NetCmd.DuplicationSettlement proto, GuildDuplicateMeta dpMeta = null)
	{
		bool win = proto.OptType == (int) NetCmd.DuplicationSettlementType.Success;
		ParmGuildDungeonResult parm = new ParmGuildDungeonResult();

		if (win)
		{
			List<ItemInfo> guildReward = ToolManager.Instance.ConvertStringToItemInfoList(dpMeta.GuildReward, ",", ":");
			List<ItemInfo> personalReward = ToolManager.Instance.ConvertServerItemsToItemInfoList(proto.ItemList);
			parm.guildReward = guildReward;
			parm.personalReward = personalReward;
			parm.isWin = 1;
		}
		else
		{
			parm.isWin = 0;
		}

		List<DuplicationHurt> hurtList = new List<DuplicationHurt>();
		for (int i = 0; i < proto.HurtList.Count; i++)
		{
			var hurt = proto.HurtList[i];
			// A zipped hurt value is stored divided by 100; clearing ISZip after scaling keeps a
			// later pass over the same proto record from multiplying it again.
			if (hurt.ISZip > 0)
			{
				hurt.Hurt *= 100;
				hurt.ISZip = 0;
			}
			hurtList.Add(hurt);
		}

		parm.hurtList = hurtList;
		parm.showFirstKill = 0;
		parm.isGuildDungeon = 1;
		parm.time = TimeManager.Instance.ServerTimeSecInt;
		parm.dupName = curDungeonMeta.Title;
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildDungeonResultView, 0, false, parm);
	}

	/// <summary>
	/// Same as the guild result panel but with territory rewards; the first-clear reward string is
	/// used when IsFirstFinish is 1.
	/// </summary>
	void OnTerriKaiHuangOver(NetCmd.DuplicationSettlement proto, TerritoryMeta terrMeta = null)
	{
		bool win = proto.OptType == (int) NetCmd.DuplicationSettlementType.Success;
		ParmGuildDungeonResult parm = new ParmGuildDungeonResult();

		if (win)
		{
			string reward = proto.IsFirstFinish == 1 ? terrMeta.FirstguildReward : terrMeta.GuildReward;
			List<ItemInfo> guildReward = ToolManager.Instance.ConvertStringToItemInfoList(reward, ",", ":");
			List<ItemInfo> personalReward = ToolManager.Instance.ConvertServerItemsToItemInfoList(proto.ItemList);
			parm.guildReward = guildReward;
			parm.personalReward = personalReward;
			parm.isWin = 1;
		}
		else
		{
			parm.isWin = 0;
		}

		List<DuplicationHurt> hurtList = new List<DuplicationHurt>();
		for (int i = 0; i < proto.HurtList.Count; i++)
		{
			var hurt = proto.HurtList[i];
			if (hurt.ISZip > 0)
			{
				hurt.Hurt *= 100;
				hurt.ISZip = 0;
			}
			hurtList.Add(hurt);
		}

		parm.hurtList = hurtList;
		parm.showFirstKill = proto.IsFirstFinish;
		parm.isGuildDungeon = 0;
		parm.time = TimeManager.Instance.ServerTimeSecInt;
		parm.dupName = curDungeonMeta.Title;
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildDungeonResultView, 0, false, parm);
	}
	/// <summary>
	/// Handles a settlement: builds the reward or fail display, shows damage stats when the config
	/// asks, then sets the end state and the auto leave time. DailyFirstKillReward and hurt-only
	/// updates return early without changing state.
	/// </summary>
	public void DungeonOver(NetCmd.DuplicationSettlement proto)
	{
		if (_curDungeonMeta.Type == EnumDungeonType.ChampionShips)
		{
			ChampionshipsModel.Instance.ChampionshipsOver(proto);
			return;
		}
		// The reward display is deferred into cb so it can run when the record view closes, or at
		// once when no record view is shown.
		Action cb = null;
		switch (proto.OptType)
		{
			case (int) NetCmd.DuplicationSettlementType.Success:
			{
				if (_curDungeonMeta.Type == EnumDungeonType.GuildDungeon)
				{
					GuildDuplicateMeta dpMeta = GuildDungeonModel.Instance.GetCurDupMeta();
					// With no guild dungeon config the method returns here, so the state and leave
					// time are not updated.
					if (dpMeta == null)
						return;

					cb = () =>
					     {
						     OnGuildDungeonOver(proto, dpMeta);
					     };
				}
				else if (_curDungeonMeta.Type == EnumDungeonType.TerritoryKaiHuang && proto.TerritoryId > 0)
				{
					var sessionId = Singleton<SeasonModel>.Instance.GetCurSeason();
					long key = TerritoryDao.ConvertKey(sessionId, proto.TerritoryId);
					TerritoryMeta terrMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta;
					if (terrMeta == null)
						return;
					cb = () =>
					{
						OnTerriKaiHuangOver(proto, terrMeta);
					};
				}
				else
				{
					// Only Easy, Normal and Difficult team dungeons show the reward as a dungeon
					// reward with the multiple-reward count.
					List<ItemInfo> listItemInfo = ToolManager.Instance.ConvertServerItemsToItemInfoList(proto.ItemList, false);
					if (listItemInfo.Count > 0)
					{
						TipFrom from = TipFrom.Normal;
						int rewardTimes = GetDungeonCostRewardTimes();
						if (_curDungeonMeta.Type == EnumDungeonType.Team)
						{
							if (_curDungeonMeta.SubType == EnumDungeonSubType.Easy || _curDungeonMeta.SubType == EnumDungeonSubType.Normal || _curDungeonMeta.SubType == EnumDungeonSubType.Difficult)
							{
								from = TipFrom.Dungeon;
							}
						}

						cb = () => { ToolManager.Instance.ShowItemReward(listItemInfo, "",null, from, false, rewardTimes); };
					}
				}
			}
				break;
			case (int) NetCmd.DuplicationSettlementType.Fail:
			{
				if (_curDungeonMeta.Type == EnumDungeonType.EpicDungeon)
					ToolManager.Instance.ShowCheck("", LanguageManager.Get("DungeonModel_2"), null, null, UIParamTipCheck.CtType.OnlyOk);
				else if (_curDungeonMeta.Type == EnumDungeonType.GuildDungeon)
					OnGuildDungeonOver(proto);
				else if (_curDungeonMeta.Type == EnumDungeonType.TerritoryKaiHuang)
					OnTerriKaiHuangOver(proto);
                else
					ToolManager.Instance.ShowCheck("", LanguageManager.Get("DungeonModel_1"), null, null,UIParamTipCheck.CtType.OnlyOk);
			}
				break;
			case (int) NetCmd.DuplicationSettlementType.DailyFirstKillReward:
			{
				List<ItemInfo> listItemInfo = ToolManager.Instance.ConvertServerItemsToItemInfoList(proto.ItemList, false);
				if (listItemInfo.Count > 0)
				{
					ToolManager.Instance.ShowItemReward(listItemInfo, "");
				}

				return;
			}
			// This case is matched through a different enum cast to int, and only forwards hurt
			// data to the UI.
			case (int) DungeonType.DungeonUpdateInfo:
			{
				MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Dungeon_UpdateHurtInfo, proto.HurtList);
				return;
			}
			default:
				Logger.LogError(string.Format("未处理的副本结算类型:{0}", proto.OptType));
				return;
		}
		// Scales zipped hurt values in place before totals are summed, so the record view and the
		// deferred result panels see full values.
		for (int i = 0, imax = proto.HurtList.Count; i < imax; i++)
		{
			var hurt = proto.HurtList[i];
			if (hurt.ISZip > 0)
			{
				hurt.Hurt *= 100;
				hurt.ISZip = 0;
			}
		}
			
		//显示伤害统计
		long totalHurt = 0;
		long totalBeHurt = 0;
		long totalTreatment = 0;
		long maxHurt = 0;
		long maxBeHurt = 0;
		long maxTreatment = 0;
		// An index stays -1 when no record is above zero in that column.
		int maxIndexHurt = -1;
		int maxIndexBrHurt = -1;
		int maxIndexTreatment = -1;
		for (int i = 0, imax = proto.HurtList.Count; i < imax; i++)
		{
			NetCmd.DuplicationHurt record = proto.HurtList[i];

			totalHurt += record.Hurt;
			totalBeHurt += record.BearHurt;
			totalTreatment += record.Treatment;
			if (record.Hurt > maxHurt)
			{
				maxHurt = record.Hurt;
				maxIndexHurt = i;
			}

			if (record.BearHurt > maxBeHurt)
			{
				maxBeHurt = record.BearHurt;
				maxIndexBrHurt = i;
			}

			if (record.Treatment > maxTreatment)
            {
				maxTreatment = record.Treatment;
				maxIndexTreatment = i;
            }
		}
		// Totals are raised to at least 1 so the record view can divide by them when every record
		// is zero.
		if (totalHurt < 1)
			totalHurt = 1;
		if (totalBeHurt < 1)
			totalBeHurt = 1;
		if (totalTreatment < 1)
			totalTreatment = 1;

		if (_curDungeonMeta.IsShowRecord)
		{
			Hashtable table = new Hashtable();
			table["proto"] = proto;
			table["totalHurt"] = totalHurt;
			table["totalBeHurt"] = totalBeHurt;
			table["totalTreatment"] = totalTreatment;
			table["maxIndexHurt"] = maxIndexHurt;
			table["maxIndexBrHurt"] = maxIndexBrHurt;
			table["maxIndexTreatment"] = maxIndexTreatment;
			table["closeCallback"] = cb;
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.DungeonRecordView, 0, false, table);
		}
		else
		{
			if (cb != null)
				cb();
		}

		// Winners leave after 5 seconds in the Ladder tower, in story dungeons, or as team leader
		// of a team dungeon with more than one entry left; otherwise after 60 seconds. Losers
		// leave after 10.
		if (proto.OptType == (int)NetCmd.DuplicationSettlementType.Success)
		{
			_curDungeonState = EnumDungeonState.OverWin;
			if (IsInTower())
			{
				_curDungeonLeaveTime = TimeManager.Instance.ServerTimeSecInt + 5;
			}
			else if (_curDungeonMeta.Type == EnumDungeonType.TaskDup)
			{
				//剧情副本自动离开
				_curDungeonLeaveTime = TimeManager.Instance.ServerTimeSecInt + 5;
			}
			else if (TeamModel.Instance.IsTeamLeader() && _curDungeonMeta.Type == EnumDungeonType.Team && GetMaxRewardCountById(_curDungeonId) - GetCurRewardCountById(_curDungeonId) > 1)
			{
				_curDungeonLeaveTime = TimeManager.Instance.ServerTimeSecInt + 5;
			}
			else
			{
				_curDungeonLeaveTime = TimeManager.Instance.ServerTimeSecInt + 60;	
			}

			UserGuideModule.Instance.CheckDuplicateComp(_curDungeonInfo.DmID.ToString());
		}
		else
		{
			_curDungeonLeaveTime = TimeManager.Instance.ServerTimeSecInt + 10;
			_curDungeonState = EnumDungeonState.OverLose;
		}
		MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Dungeon_UpdateInfo);
	}

	/// <summary>
	/// Leaving during Battle asks for confirmation first; in any other state the leave request is
	/// sent at once.
	/// </summary>
	public void LeaveDungeon()
	{
		if (_curDungeonState == EnumDungeonState.Battle)
		{
			ToolManager.Instance.ShowCheck(null, LanguageManager.Get("DungeonModule_14"),
				() => { DungeonModule.Instance.SendLeaveDungeon(_curDungeonId); }, null);
		}
		else
		{
			DungeonModule.Instance.SendLeaveDungeon(_curDungeonId);
		}
	}

	/// <summary>
	/// Asks before sending the world boss map transfer request.
	/// </summary>
	public void GotoBossTransMapTips()
	{
		string strTitle = LanguageManager.Get("WorldBossTipsTitle");
		string strContent = LanguageManager.Get("WorldBossTipsContent");
		string strBtnOk = LanguageManager.Get("WorldBossBtnOk");
		string strBtnCancel = LanguageManager.Get("WorldBossBtnCancel");
		ToolManager.Instance.ShowCheck(strTitle, strContent,
			() => { DungeonModule.Instance.SendGlobalBossTransMap(); }, null,
			UIParamTipCheck.CtType.OkAndCancel, strBtnOk, strBtnCancel,9);
	}

	/// <summary>
	/// Sends the highest cleared storey to the logging manager whenever the property changes.
	/// </summary>
	void OnTowerStoreyMax(object obj = null)
	{
		int level = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TowerStoreyMax);
		//通关上传回去
		MonoSingleton<ByteDanceLogManager>.Instance.LogSection(level,level,$"第{level}关",level);
	}
	//是否在爬塔
	public bool IsInTower()
	{
		// Checks the Ladder type, the same type the tower list is built from, not the Tower type
		// used for team towers.
		if (CheckInDungeon())
		{
			DuplicateMeta dungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, _curDungeonId) as DuplicateMeta;
			if (dungeonMeta == null)
				return false;
			return dungeonMeta.Type == EnumDungeonType.Ladder;
		}
		return false;
	}
	
	public List<DuplicateMeta> GetTowerCfg()
	{
		return _towerCfgList;
	}
	/// <summary>
	/// Formats the GetTowerExpPer percentage, e.g. 37 becomes "37%", and interns it so the string
	/// remains valid after the zstring block ends.
	/// </summary>
	public string GetTowerExpDes(bool isFull = true)
	{
		using (zstring.Block())
		{
			return zstring.Concat((zstring)GetTowerExpPer(), (zstring)"%").Intern();
		}
	}

	/// <summary>
	/// Percent of the box limit collected from the tower. Zero when the collection start time is 0;
	/// otherwise the first of the storey's first three daily rewards with an item config gives
	/// count per elapsed minute. Example: count 2, 600 seconds elapsed gives 20, limit 40 gives 50.
	/// </summary>
	public int GetTowerExpPer()
	{
		bool boxIsFull = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GetTreasureBoxRewardTime) == 0; 
		if(boxIsFull)
			return 0;

		int boxLevel = Math.Max((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureBoxLevel),1);
		TreasureBoxLevelMeta boxLevelMeta = Singleton<DaoManager>.Instance.Query(DBName.TreasureBoxLevelDB, boxLevel) as TreasureBoxLevelMeta;
		int curTowerStoreyMax = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TowerStoreyMax);
		List<DuplicateMeta> towerCfg = GetTowerCfg();
		// Clamped so a hero with storey 0, or above the config size, still reads a valid row;
		// storey 3 reads towerCfg[2].
		curTowerStoreyMax = Mathf.Clamp(curTowerStoreyMax, 1, towerCfg.Count);
		List<ItemInfo> items = towerCfg[curTowerStoreyMax-1].DailyReward;

		int cur = 0;
		for (int i = 0; i < 3; i++)
		{
			if (i < items.Count)
			{
				ItemInfo item = items[i];
				if (Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(item.itemId)) is ItemMeta itemMeta)
				{
					int itemCount =  curTowerStoreyMax == 0 ? 0 : item.itemCount;
					int startCounutTime = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GetTreasureBoxRewardTime);
					int numPerMin = (int)Mathf.Floor((TimeManager.Instance.ServerTimeSecInt - startCounutTime) * 1f/ 60);
					if (startCounutTime == 0)
						numPerMin = 0;
					cur = itemCount * numPerMin;
					break;
				}
			}
		}
			
		int limit = boxLevelMeta.ItemNumLimit[0].itemCount;

		// Result always falls in 0 to 100.
		return Math.Clamp(Math.Min((int)Math.Floor(cur *100f / limit),100),0,100);
	}

	/// <summary>
	/// Enters the next tower storey: with highest storey 3, GetCfgDuplicateId(3) gives towerCfg[3],
	/// the fourth storey by DuplicateId.
	/// </summary>
	public void GotoNextLevel()
	{
		isLeaveDungeon = true;
		int curLevel = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TowerStoreyMax);
		int levelId = GetCfgDuplicateId(curLevel);
		bool result = EnterDungeon(levelId);
		//进入次数不够的情况下
		if (!result)
		{
			_curDungeonLeaveTime = TimeManager.Instance.ServerTimeSecInt + 50;	
			_curDungeonState = EnumDungeonState.OverWin;
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Dungeon_UpdateInfo);
		}
	}

	/// <summary>
	/// Retrying with no entries left asks the player to confirm before entering again.
	/// </summary>
	public void RequestDungeonRetry()
	{
		int cur = GetCurRewardCountById(_curDungeonId);
		int max = GetMaxRewardCountById(_curDungeonId);
		if (cur >= max)
		{
			ToolManager.Instance.ShowCheck(null, LanguageManager.Get("DungeonModel_3"),
				() => { EnterDungeon(_curDungeonId); }, null);
		}
		else
		{
			EnterDungeon(_curDungeonId);
		}
	}

	/// <summary>
	/// Returns null past the end of the tower list, which GetCfgDuplicateId turns into -1.
	/// </summary>
	public DuplicateMeta GetDuplicateMeta(int level)
	{
		List<DuplicateMeta> towerCfg = GetTowerCfg();
		if (towerCfg.Count <= level)
			return null;
		
		return towerCfg[level];
	}
	
	public int GetCfgDuplicateId(int level)
	{
		DuplicateMeta cfg = GetDuplicateMeta(level);
		if (cfg == null)
		{
			return -1;
		}

		return cfg.DuplicateId;
	}
	
	public int GetEpicScore()
	{
		if (_curDungeonInfo != null && _curDungeonInfo.EpicScores > 0)
			return (int)_curDungeonInfo.EpicScores;
		return 0;
	}
	public int GetEpicBossAppearTime()
	{
		if (_curDungeonInfo != null && _curDungeonInfo.EpicBossAppearTime > 0)
			return (int)_curDungeonInfo.EpicBossAppearTime;
		return 0;
	}

	public int GetDungeonState()
	{
		// -1 means no dungeon info has arrived or the state is negative.
		if (_curDungeonInfo != null && _curDungeonInfo.State >= 0)
		{
			return _curDungeonInfo.State;
		}
		return -1;
	}

	public int GetDungeonType()
	{
		if (_curDungeonMeta != null)
			return (int)_curDungeonMeta.SubType;
		return (int)EnumDungeonSubType.None;
	}

	public EnumDungeonType GetCurDungeonType()
	{
		if (_curDungeonMeta != null)
			return _curDungeonMeta.Type;
		return EnumDungeonType.Normal;
	}

	public EpicDuplicateMeta GetCurEpicMeta()
	{
		if (_curDungeonMeta == null)
			return null;
		int dpId = _curDungeonMeta.DuplicateId;
		return Singleton<DaoManager>.Instance.Query(DBName.EpicDuplicateDB, dpId) as EpicDuplicateMeta;
	}

	public bool IsAutoFightInDungeon()
	{
		if (_curDungeonMeta != null && _curDungeonMeta.Type == EnumDungeonType.GuildDungeon)
			return false;
		return CheckInDungeon();
	}

	/// <summary>
	/// True when entry is unrestricted: not in a dungeon, no config, or EnterLimit 0.
	/// </summary>
	public bool CheckEnterLimit()
	{
		if (!CheckInDungeon() || _curDungeonMeta == null || _curDungeonMeta.EnterLimit == 0)
			return true;
		return false;
	}

	/// <summary>
	/// Overwrites rather than adds; the value is added to the maximum by GetMaxRewardCountById
	/// until the day changes.
	/// </summary>
	public void SetExtraDungeonTime(int dupId,int num)
	{
		_dungeonExtraRewardTimes[dupId] = num;
	}

	public int GetExtraDungeonTime(int dupId)
	{
		if (_dungeonExtraRewardTimes.ContainsKey(dupId))
		{
			return _dungeonExtraRewardTimes[dupId];
		}
		return 0;
	}

	void OnDayChange(object obj)
	{
		_dungeonExtraRewardTimes.Clear();
	}

	public void OnSweepingDup(NetCmd.SweepingDup proto)
	{
		// Codes 1 to 6 show the matching sweep tip and keep the pending flag; any other code ends
		// the sweep and clears it.
		if (proto.Code > 0 && proto.Code <= 6)
		{
			ToolManager.Instance.ShowTipLineByLanguageId($"DungeonSweepingDup_{proto.Code}");
		}
		else
		{
			MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSweepingDupEnd);
			IsClickSweepingDup = false;
		}
    }

	private bool _canUnLoadNextBox = false;
	//当前这一层的收益上限
	bool UpDataTowerBoxLevelUp()
	{
		if(!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Tower))
			return false;
		int boxLevel = Math.Max((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureBoxLevel),1);
		int maxLimit = Singleton<DaoManager>.Instance.QueryAll(DBName.TreasureBoxLevelDB).Count;
		var _result = true;
		if (boxLevel < maxLimit)
		{
			TreasureBoxLevelMeta boxLevelMeta = Singleton<DaoManager>.Instance.Query(DBName.TreasureBoxLevelDB, boxLevel) as TreasureBoxLevelMeta;
			for (var i = 0; i < boxLevelMeta.UpgradeCost.Count; i++)
			{
				var costNeed = boxLevelMeta.UpgradeCost[i];
				if (!ItemModel.Instance.CheckItemCount(costNeed.itemId, costNeed.itemCount, false))
				{
					_result = false;
					break;
				}
			}
		}
		return _canUnLoadNextBox & _result;
	}
	
	/// <summary>
	/// The row count of the box level table is taken as the highest box level; box level is raised
	/// to at least 1. Refreshes the upgrade red point and tells the UI whether the next box can be
	/// unlocked.
	/// </summary>
	public void OnTreasureBoxLevel(object obj = null)
    {
	    int boxLevel = Math.Max((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureBoxLevel),1);
	    var maxLimit = Singleton<DaoManager>.Instance.QueryAll(DBName.TreasureBoxLevelDB).Count;
	    if (boxLevel >= maxLimit)
	    {
		    _canUnLoadNextBox = false;
	    }
	    else
	    {
		    TreasureBoxLevelMeta boxLevelMeta = Singleton<DaoManager>.Instance.Query(DBName.TreasureBoxLevelDB, boxLevel) as TreasureBoxLevelMeta;
		    _canUnLoadNextBox = Singleton<HeroModel>.Instance.GetLevel() >= boxLevelMeta.LevelLimit;
	    }
	    Singleton<RedManager>.Instance.UpdateRedType(OperationActivityRedPoint.TowerBoxUpLevel);
	    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UnLockNextBox);
    }

	//获取副本剩下可以打的次数
	public int GetDungeonRemainRewardCount(int dupId)
	{
		int max = GetMaxRewardCountById(dupId);
		int cur = GetCurRewardCountById(dupId);
		return max - cur;
	}

	/// <summary>
	/// Reward multiple for the current dungeon: privilege plus one, capped by remaining entries.
	/// Remaining 5 and privilege 2 give 3; remaining 1 gives 1.
	/// </summary>
	public int GetDungeonCostRewardTimes()
	{
		int privilegeCount = Singleton<RechargeModule>.Instance.GetPrivilege("mutipledungeon");
		return Math.Min(GetDungeonRemainRewardCount(curDungeonId), privilegeCount + 1);
	}
    #endregion // 方法与函数
}

/*
 * Drives the new-player guide. When role info arrives, every step-1 row of the guide table is
 * indexed by trigger type and trigger parameter. Each Check* entry point goes through CheckGuide,
 * which finds guides by exact parameter match or, for Level triggers, by any configured level at
 * or below the player's, and passes them to StartGuide. StartGuide skips guides whose limits fail
 * or that are already marked finished, queues a guide while it is blocked, and otherwise opens the
 * guide panel. Finished step-1 ids live in _mark and are saved as a comma-joined string;
 * SetGuideState(0) ends the current guide and, if guides are queued, runs the next one a second
 * later.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using Object = UnityEngine.Object;

public class UserGuideModule : Singleton<UserGuideModule>
{
    /// <summary>
    /// Read-only view of the running guide id; 0 means no guide is running, which is exactly what
    /// IsUserGuiding tests.
    /// </summary>
    public int curGuideId => _curGuideId;

    /// <summary>
    /// 当前引导Id
    /// </summary>
    private int _curGuideId;

    /// <summary>
    /// 未执行的引导队列
    /// </summary>
    private Queue<GuideInfo> _nextGuide;

    /// <summary>
    /// 池
    /// </summary>
    private Queue<GuideInfo> _poolGuideInfo;

    /// <summary>
    /// 记录是否是首次进入游戏
    /// </summary>
    private bool _firstEntry;

    /// <summary>
    /// 当前触发类型
    /// </summary>
    private GuideTriggerType _curTriggerType;

    /// <summary>
    /// 当前参数
    /// </summary>
    private string _curParm;

    /// <summary>
    /// Last save string parsed into _mark; CheckGuideFinish parses the save data again only when
    /// the stored string differs from this one.
    /// </summary>
    private string _oldMarkStr;

    /// <summary>
    /// 已完成引导列表
    /// </summary>
    private List<int> _mark;

    /// <summary>
    /// Maps trigger type, then trigger parameter text, to the guide ids whose step 1 uses that
    /// pair; it stays null until InitData runs.
    /// </summary>
    private Dictionary<GuideTriggerType, Dictionary<string, List<int>>> _guideDatas;

    public UserGuideState userGuideState;

    /// <summary>
    /// Hold keys with their descriptions; while any key exists, StartGuide queues guides instead of
    /// opening them, and CheckIsWait hides the panel.
    /// </summary>
    private Dictionary<string, string> HoldGuideMap;

    private GameData keyValuePairs;

    /// <summary>
    /// Matched against the first number of each GuideLimit entry in CheckIsStartGuide; the second
    /// number is the threshold.
    /// </summary>
    private enum LimitType
    {
	    itemCount       = 1, //物体数量限制
	    functionId      = 2, //功能Id限制   
    }

    private enum SpecialGuideId
    {
	    TipExampleId = 0, //提示示例
    }

    /// <summary>
    /// Fixed table giving, for each guide operation type, how that operation's parameter is to be
    /// converted; it is filled once here and never changed.
    /// </summary>
    public readonly Dictionary<UserGuideOprType, UserGuideParamChange> oprParam;

    public UserGuideModule()
    {
        oprParam = new Dictionary<UserGuideOprType, UserGuideParamChange>()
        {
	        {UserGuideOprType.ArrowForce,           UserGuideParamChange.ToStrArray},
	        {UserGuideOprType.Arrow,                UserGuideParamChange.ToStrArray},
	        {UserGuideOprType.GuideChat,            UserGuideParamChange.None},
	        {UserGuideOprType.GuideMove,            UserGuideParamChange.ToBool},
	        {UserGuideOprType.WaitingUnLock,        UserGuideParamChange.ToStrArray},
	        {UserGuideOprType.WaitingLock,          UserGuideParamChange.ToStrArray},
	        {UserGuideOprType.ClickTopMenu,         UserGuideParamChange.ToBool},
	        {UserGuideOprType.ClickRightMenu,       UserGuideParamChange.ToBool},
	        {UserGuideOprType.CloseAllWindow,       UserGuideParamChange.None},
	        {UserGuideOprType.ShowTaskPad,          UserGuideParamChange.None},
	        {UserGuideOprType.OnClickNpc,           UserGuideParamChange.None},
	        {UserGuideOprType.SetBlessClose,        UserGuideParamChange.None},
	        {UserGuideOprType.ClosePanel,           UserGuideParamChange.None},
	        {UserGuideOprType.ArrowClose,           UserGuideParamChange.ToStrArray},
	        {UserGuideOprType.ArrowForceById,       UserGuideParamChange.ToNumber}
        };
        // Created in the constructor, not in Init, so neither Init nor Clear empties the hold
        // keys.
        HoldGuideMap = new Dictionary<string, string>();
    }

    #region 基础

    public override void Dispose()
    {
    }

    /// <summary>
    /// Resets runtime state and subscribes to events; _guideDatas stays null until GET_ROLE_INFO
    /// runs InitData, though CheckGuide builds it lazily if a check comes first.
    /// </summary>
    public override void Init()
    {
	    _curGuideId = 0;
	    _nextGuide = new Queue<GuideInfo>(8);
	    _poolGuideInfo = new Queue<GuideInfo>(8);
	    _firstEntry = false;
	    _curTriggerType = GuideTriggerType.None;
	    keyValuePairs = new GameData();
	    _mark = new List<int>();
	    // Each role-info event rebuilds the trigger index and empties the waiting queue.
	    Singleton<EventCenter>.Instance.AddListener(EventEnum.GET_ROLE_INFO,           InitData);
	    // A finished scene change pops one queued guide and re-runs its trigger check.
	    MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
	    // The event object must be a boxed int item id; it is checked as a GetItem trigger.
	    MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagItemAdd, CheckBagGuide);
    }

    /// <summary>
    /// 清除引导
    /// </summary>
    public void Clear()
    {
	    // Leaves _mark, HoldGuideMap and _curParm untouched, so finished guides and hold keys
	    // survive.
	    _curGuideId = 0;
	    ClearNextGuide();
	    _firstEntry = false;
	    _curTriggerType = GuideTriggerType.None;
    }

    public void FirstEntry()
    {
	    // Makes the level check run once per entry until Clear resets the flag.
	    if (_firstEntry)
	    {
		    return;
	    }

	    _firstEntry = true;
	    CheckPlayerLevel();
    }

    /// <summary>
    /// 缓存数据
    /// </summary>
    /// <param name="obj"></param>
    private void InitData(object obj = null)
    {
	    // ClearNextGuide uses the queue that Init creates, so Init must run before this handler.
	    _curGuideId      = 0;
	    ClearNextGuide();
	    _guideDatas      = new Dictionary<GuideTriggerType, Dictionary<string, List<int>>>();
	    var metas = Singleton<DaoManager>.Instance.QueryAll(DBName.UserGuideDB);
	    foreach (UserGuideMeta meta in metas)
	    {
		    // 步骤为1 开始
		    if (meta.OprId == 1)
		    {
			    // Only step 1 (OprId 1) is indexed; the later steps are loaded through
			    // GetGuideLines when the panel opens.
			    GuideTriggerType triggerType = meta.TriggerType;
			    string     parm    = meta.TriggerParm;
			    if (!_guideDatas.TryGetValue(triggerType, out Dictionary<string, List<int>> dict))
			    {
				    dict = new Dictionary<string, List<int>>();
				    _guideDatas.Add(triggerType, dict);
			    }

			    if (!dict.TryGetValue(parm, out List<int> list))
			    {
				    list = new List<int>();
				    dict.Add(parm, list);
			    }
			    // Several guides can share one trigger pair; StartGuide tries them in the order
			    // the table returned them.
			    list.Add(meta.GuideId);
		    }
	    }
    }

    /// <summary>
    /// 开始引导
    /// </summary>
    /// <param name="triggerType"></param>
    /// <param name="parm"></param>
    private void StartGuide(GuideTriggerType triggerType, string parm)
    {
	    // A trigger pair with no configured guide returns silently.
	    if (!_guideDatas.TryGetValue(triggerType, out Dictionary<string, List<int>> dict))
	    {
		    return;
	    }

	    if (!dict.TryGetValue(parm, out List<int> guideIds))
	    {
		    return;
	    }
	    UserGuideDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.UserGuideDB) as UserGuideDao;
	    
	    foreach (int guideId in guideIds)
	    {
		    // The step-1 row key; the same converted id is what completion marks store.
		    int id = UserGuideDao.ConvertId(guideId, 1);
			
		    UserGuideMeta meta = Singleton<DaoManager>.Instance.Query(DBName.UserGuideDB, id) as UserGuideMeta;
		    if (CheckIsStartGuide(meta))
		    {
			    // 引导任务是否已经完成
			    if (CheckGuideFinish(id))
			    {
				    // A guide already finished re-runs the finish path only if nothing is running
				    // or it is the running guide; then the loop tries the next id.
				    if (_curGuideId == 0 || _curGuideId == guideId)
				    {
					    SetGuideFinish(guideId);
				    }
				    continue;
			    }

			    Entity heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
			    // While blocked, only the first eligible guide is queued and the method returns;
			    // the stored trigger pair lets DoNextGuide repeat the whole check later.
			    if (HoldGuideMap.Count > 0
				    || heroAgent == null || heroAgent.isDestroy || heroAgent.GetComponent<ComHero>().IsDeadOrDeadState()
				    || MonoSingleton<LoadSceneManager>.Instance.isLoading)
			    {
				    GuideInfo info = DequeueGuideInfo();
				    info.SetData(triggerType, parm, guideId);
				    _nextGuide.Enqueue(info);
				    Singleton<EventCenter>.Instance.Broadcast(EventEnum.UserguildWaitUpdata);
				    // Only fills the current trigger if none is recorded, so the earliest waiting
				    // trigger is kept.
				    if (_curTriggerType == GuideTriggerType.None || string.IsNullOrEmpty(_curParm))
				    {
					    _curTriggerType = triggerType;
					    _curParm        = parm;
				    }
				    DebugLog($"触发成功-加入等待队列 guideId = {guideId}", LogType.Log);
				    return;
			    }

                // Another guide is running, so this one waits; the current trigger fields are left
                // unchanged.
                if (_curGuideId != 0 && _curGuideId != guideId)
                {
                    GuideInfo info = DequeueGuideInfo();
                    info.SetData(triggerType, parm, guideId);
                    _nextGuide.Enqueue(info);
                    Singleton<EventCenter>.Instance.Broadcast(EventEnum.UserguildWaitUpdata);
                    return;
                }

				// Global row 0 names one guide that is marked finished before its panel opens, so
				// it is shown at most once; SetGuideFinish also resets _curGuideId to 0.
				var globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
				if (globalMeta.DupAutoFightUserGuide == guideId)
				{
					SetGuideFinish(guideId);
				}

				// Guide 12 also sends the tutorial tracking log.
				if (guideId == 12)
				{
					//触发成功埋点
					MonoSingleton<ByteDanceLogManager>.Instance.LogTutorial();
				}

				_curTriggerType = triggerType;
				_curParm        = parm;
				DebugLog($"触发成功-打开指引界面 guideId = {guideId}", LogType.Log);
				// _curGuideId is not set here; it changes only when SetGuideState is called with
				// the running id.
				MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.UserGuideView, 0, false, new UserGuideOpenParm(guideId, dao.GetGuideLines(guideId), triggerType));
				Singleton<EventCenter>.Instance.Broadcast(EventEnum.UserguildWaitUpdata);
				// At most one guide is opened per call.
				return;
			}
	    }
    }

    /// <summary>
    /// 设置引导为已完成状态
    /// </summary>
    /// <param name="guidelineId"></param>
    public void SetGuideFinish(int guidelineId)
    {
	    // The state is reset even if the guide row turns out to be missing.
	    SetGuideState(0);
	    int id = UserGuideDao.ConvertId(guidelineId, 1);
	    // An unknown id returns without saving or broadcasting.
	    if (Singleton<DaoManager>.Instance.Query(DBName.UserGuideDB, id) is not UserGuideMeta meta)
	    {
		    return;
	    }

	    // Stores the converted step-1 id, not the raw guide id.
	    SetSaveGuideFinish(id);
	    Singleton<EventCenter>.Instance.Broadcast(EventEnum.UserguildFinish);
    }

    /// <summary>
    /// 设置所有引导为已完成状态
    /// </summary>
    public void SetFinishAll()
    {
	    // Pending entries are discarded directly, so SetGuideState(0) below finds an empty queue
	    // and schedules nothing.
	    _nextGuide.Clear();
	    if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.UserGuideView))
	    {
		    MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.UserGuideView, false);
	    }

	    SetGuideState(0);
	    // Replaces the mark list with every step-1 id in the table and saves once.
	    _mark.Clear();
	    UserGuideDao dao =  Singleton<DaoManager>.Instance.GetDao(DBName.UserGuideDB) as UserGuideDao;
	    foreach (UserGuideMeta meta in dao.QueryAll())
	    {
		    if (meta.OprId == 1)
		    {
			    _mark.Add(UserGuideDao.ConvertId(meta.GuideId, 1));
			}
	    }

	    SaveMark();
    }

    #endregion

    #region 存储部分

    /// <summary>
    /// 清除存档
    /// </summary>
    public void ClearSaveGuideData()
    {
	 
	    
    }

    /// <summary>
    /// 存档完成引导
    /// </summary>
    /// <param name="guideId"></param>
    private void SetSaveGuideFinish(in int guideId)
    {
	    // CheckGuideFinish also reloads _mark when the save string has changed, so the Contains
	    // check below sees current data; together they keep each id stored once.
	    if (CheckGuideFinish(guideId))
	    {
		    return;
	    }

	    if (_mark.Contains(guideId))
	    {
		    return;
	    }

	    _mark.Add(guideId);
	    SaveMark();
    }

    /// <summary>
    /// 保存
    /// </summary>
    public void SaveMark()
    {
	    // Joins marks inside a zstring block and casts to string before leaving it; for example,
	    // marks 5 and 7 give "5,7", and an empty list leaves content null.
	    using (zstring.Block())
	    {
		    zstring content = null;

		    foreach (var value in _mark)
		    {
			    if (content == null)
			    {
				    content = value;
			    }
			    else
			    {
				    content = zstring.Concat(content, ",", value);
			    }
		    }

		    DebugLog((string)("存档|" + content));
		    Singleton<GameModule>.Instance.SetSaveData(SelfSaveDataType.Guide, (string)content);
	    }
    }

    private bool CheckGuideFinish(int guideId)
    {
	    // Example: save "3,8" parses to _mark [3, 8], so CheckGuideFinish(8) returns true; an
	    // unchanged string reuses the list parsed last time.
	    string str = Singleton<GameModule>.Instance.GetSaveDataByType(SelfSaveDataType.Guide);
	    if (str != _oldMarkStr)
	    {
		    _mark        = Singleton<ToolManager>.Instance.ConvertStringToListInt(str, ",");
		    _oldMarkStr = str;
	    }

	    foreach (int mark in _mark)
	    {
		    if (mark == guideId)
		    {
			    return true;
		    }
	    }

	    return false;
    }

    #endregion

    /// <summary>
    /// 设置引导状态
    /// </summary>
    /// <param name="guideId">正在进行的引导ID</param>
    public void SetGuideState(int guideId)
    {
	    // A non-zero id marks a guide as running; zero ends it, and if guides are waiting,
	    // DoNextGuide runs after a one-second delay.
	    _curGuideId = guideId;
	    if (_curGuideId != 0)
	    {
		    return;
	    }

	    if (_nextGuide.Count == 0)
	    {
		    return;
	    }

	    Singleton<TimeManager>.Instance.DelayDoByTime(1f, DoNextGuide);
    }

    /// <summary>
    /// 执行下一个引导
    /// </summary>
    private void DoNextGuide()
    {
	    if (_nextGuide.Count == 0)
	    {
		    return;
	    }

	    // The whole trigger check runs again, so it may open a guide, queue it again, or do
	    // nothing; the info is pooled only afterwards, so StartGuide cannot take this same object
	    // from the pool.
	    GuideInfo info = _nextGuide.Dequeue();
	    CheckGuide(info.triggerType, info.parm);
	    EnqueueGuideInfo(info);
    }

    /// <summary>
    /// 引导断线
    /// </summary>
    public void CutGuide()
    {
	    // Hides the panel and resets runtime state; saved marks are kept.
	    if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.UserGuideView))
	    {
		    MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.UserGuideView, false);
	    }
	    Clear();
    }

    public bool IsUserGuiding()
    {
	    return _curGuideId != 0;
    }

    private void OnSceneChangeFinish(object obj)
    {
	    // Runs even while a guide is active; in that case StartGuide puts the popped entry back at
	    // the end of the queue.
	    DoNextGuide();
    }

    /// <summary>
    /// Opens a guide directly, skipping limits, completion marks and the queue; it does nothing if
    /// the panel is already shown or the guide has no step-1 row.
    /// </summary>
    public void DebugGuide(int guideId)
    {
	    if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.UserGuideView))
	    {
		    return;
	    }

	    UserGuideDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.UserGuideDB) as UserGuideDao;
	    UserGuideMeta meta = Singleton<DaoManager>.Instance.Query(DBName.UserGuideDB, UserGuideDao.ConvertId(guideId, 1)) as UserGuideMeta;
	    if (meta == null)
	    {
		    return;
	    }

	    List<UserGuideMeta> guideMetaList = dao.GetGuideLines(guideId);
	    _curTriggerType = meta.TriggerType;
	    _curParm = meta.TriggerParm;
	    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.UserGuideView, 0, false, new UserGuideOpenParm(guideId, guideMetaList, meta.TriggerType));
    }

    public void DebugLog(string log, LogType logType = LogType.Log)
    {
	    // Only Log and Error produce output; any other LogType prints nothing.
	    if (logType == LogType.Log)
	    {
		    Logger.Log("新手指引==>\n" + log);
	    }
	    else if (logType == LogType.Error)
	    {
		    Logger.LogError("新手指引==>\n" + log);
	    }
    }

    #region 事件触发执行

    public void CheckIsWait()
    {
	    DebugLog("指引等待中重启 CheckIsWait", LogType.Log);
	    // While holds exist, the running id is cleared and the panel hidden, but queued guides
	    // stay; with no holds and no running guide, the next queued one is tried.
	    if (HoldGuideMap.Count > 0)
	    {
		    _curGuideId = 0;
		    if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.UserGuideView))
		    {
			    MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.UserGuideView, false);
		    }
		    return;
	    }

        if (!IsUserGuiding())
        {
            DoNextGuide();
        }
    }

    private void CheckBagGuide(object obj)
    {
	    // Item ids are matched as text against TriggerParm.
	    CheckGetItemGuide(((int)obj).ToString());
    }

	/// <summary>
	/// 检测是否满足引导开始条件(其他引导开始是否要求这个引导完成)
	/// </summary>
	/// <param name="guideMeta"></param>
	/// <returns></returns>
	private bool CheckIsStartGuide(UserGuideMeta guideMeta)
    {
	    // Every limit must pass; a guide with no limits can always start.
	    int guideId = guideMeta.GuideId;
	    Dictionary<int, List<int>> guideLimit = guideMeta.GuideLimit;
	    if (guideLimit.Count == 0)
	    {
		    return true;
	    }

	    string triggerParm = guideMeta.TriggerParm;
	    foreach (var limit in guideLimit)
	    {
		    if (limit.Value.Count < 2)
		    {
			    DebugLog("指引配置错误 GuideLimit参数数量小于2 指引ID" + guideId, LogType.Error);
		    }

		    // Each limit value list is [type, threshold]; limit types other than the two enum
		    // values are ignored.
		    int limitType = limit.Value[0];
		    int value     = limit.Value[1];
		    switch (limitType)
		    {
			    case (int)LimitType.itemCount:
				    // For item limits, TriggerParm holds the item id; for example, TriggerParm
				    // "1001" with limit [1, 5] calls CheckItemCount(1001, 5, false).
				    if (!int.TryParse(triggerParm, out int itemId))
				    {
					    DebugLog("指引配置错误 TriggerParm无法转为Int 指引ID" + guideId, LogType.Error);
					    return false;
				    }

				    bool isCompare = Singleton<ItemModel>.Instance.CheckItemCount(itemId, value, false);
				    if (!isCompare)
				    {
					    return false;
				    }

				    break;
			    case (int)LimitType.functionId:
				    if (!Singleton<FunOpenManager>.Instance.CheckFunOpen((EnumFunctionId)value, false))
				    {
					    //功能未开放
					    return false;
				    }

				    break;
		    }
	    }

	    return true;
    }
	
	private void CheckGuide(GuideTriggerType triggerType, string parm)
	{
		// Builds the index lazily if a check arrives before role info.
		if (_guideDatas == null)
		{
			InitData();
		}

		if (!_guideDatas.TryGetValue(triggerType, out Dictionary<string, List<int>> triggerGuides))
		{
			return;
		}

		//完全匹配

		if (triggerGuides.ContainsKey(parm))
		{
			// An exact parameter match takes precedence; for Level triggers it stops the range
			// scan below.
			StartGuide(triggerType, parm);
			return;
		}

		//等级引导

		if (triggerType == GuideTriggerType.Level)
		{
			//检查是否有比自己等级小的
			if (!int.TryParse(parm, out int pLv))
			{
				// On a failed parse, TryParse leaves pLv at 0, and the loop still runs.
				DebugLog($"指引配置错误：无法转为int，TriggerParm：{parm}  ", LogType.Error);
			}

			// Every configured level at or below the player's is tried; for example, at level 12
			// with keys "5", "10" and "15", StartGuide runs for "5" and "10". Non-level triggers
			// without an exact match do nothing.
			foreach (var triggerGuide in triggerGuides)
			{
				if (!int.TryParse(triggerGuide.Key, out int pLvCfg))
				{
					// An unparsable key becomes 0, so it counts as reached at any level.
					DebugLog($"指引配置错误：无法转为int，TriggerParm：{triggerGuide.Key}  ", LogType.Error);
				}

				if (pLv >= pLvCfg)
				{
					StartGuide(triggerType, triggerGuide.Key);
				}
			}

			return;
		}
		
	}

	public void CheckPlayerLevel()
	{
		int playerLv = Singleton<HeroModel>.Instance.GetLevel();
		string parm;
		using (zstring.Block())
		{
			// Interns the level string so it outlives the zstring block; it must match the table's
			// TriggerParm text, for example "12".
			parm = ((zstring)playerLv).Intern();
		}

		//检查玩家级别
		CheckGuide(GuideTriggerType.Level, parm);
	}

	/// <summary>
	/// 检查任务引导
	/// </summary>
	/// <param name="parm"></param>
	public void CheckTaskAcceptGuide(string parm)
	{
		//检查任务接取引导
		CheckGuide(GuideTriggerType.TaskAccept, parm);
	}

	/// <summary>
	/// 检查任务完成引导
	/// </summary>
	/// <param name="parm"></param>
	public void CheckTaskFinishGuide(string parm)
	{
		//检查任务完成引导
		CheckGuide(GuideTriggerType.TaskFinish, parm);
	}

	/// <summary>
	/// Like the wrappers around it, this only picks the trigger type; parm must equal the
	/// configured TriggerParm text exactly.
	/// </summary>
	public void CheckTaskClickGuide(string parm)
	{
		//检查任务点击引导
		CheckGuide(GuideTriggerType.TaskClick, parm);
	}

	public void CheckMapPosGuide(string parm)
	{
		//检查地图坐标到达引导
		CheckGuide(GuideTriggerType.GetUpMapPos, parm);
	}

	public void CheckMapGuide(string parm)
	{
		//检查地图召唤进入地图引导
		CheckGuide(GuideTriggerType.GetUpMap, parm);
	}

	public void CheckDuplicateComp(string parm)
	{
		//检查副本完成
		CheckGuide(GuideTriggerType.DuplicateComp, parm);
	}

	public void CheckDuplicateStart(string parm)
	{
		//检查副本开始
		CheckGuide(GuideTriggerType.DuplicateStart, parm);
	}

	public void CheckFunctionOpenGuide(string parm)
	{
		//检查功能开放
		CheckGuide(GuideTriggerType.FunctionOpen, parm);
	}
	public void CheckGetItemGuide(string parm)
	{
		//检查获取物品
		CheckGuide(GuideTriggerType.GetItem, parm);
	}

	#endregion

	#region 不被外部调用的函数

	private void ClearNextGuide()
	{
		// Captures the count first because each dequeue shrinks the queue; the broadcast is sent
		// even when the queue was already empty.
		int index = _nextGuide.Count;
		for (int i = 0; i < index; i++)
		{
			EnqueueGuideInfo(_nextGuide.Dequeue());
		}
		Singleton<EventCenter>.Instance.Broadcast(EventEnum.UserguildWaitUpdata);
	}

	private void EnqueueGuideInfo(GuideInfo old)
	{
		// Entries are cleared before pooling so that no stale trigger data is reused.
		old.Clear();
		_poolGuideInfo.Enqueue(old);
	}

	private GuideInfo DequeueGuideInfo()
	{
		// A new entry is created only when the pool is empty.
		if (_poolGuideInfo.Count == 0)
		{
			return new GuideInfo();
		}

		return _poolGuideInfo.Dequeue();
	}
	
	#endregion

	/// <summary>
		/// 添加守候指引
		/// </summary>
		/// <param name="key"></param>
		/// <param name="des"></param>
		public void AddHoldGuide(string key, string des)
		{
			// A duplicate key keeps its first description; CheckIsWait runs either way.
			if (!HoldGuideMap.ContainsKey(key))
			{
				HoldGuideMap.Add(key, des);
			}
			CheckIsWait();
		}

		/// <summary>
		/// 移除守候指引
		/// </summary>
		/// <param name="key"></param>
		public void RemoveHoldGuide(string key)
		{
			// Once the last key is removed, CheckIsWait can resume the queue if no guide is
			// running.
			if (HoldGuideMap.ContainsKey(key))
			{
				HoldGuideMap.Remove(key);
			}
			CheckIsWait();
		}

	/// <summary>
	/// 引导是否已完成、正在进行或在等待队列中
	/// </summary>
	/// <param name="guideId"></param>
	public bool IsFinishOrStartGuide(int guideId)
	{
		UserGuideDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.UserGuideDB) as UserGuideDao;

		bool isFinish = false;

		// Guide id 0 always counts as finished; otherwise the converted step-1 id is checked
		// against the marks, then the running id, then the queue.
		if (guideId == 0)
		{
			isFinish = true;
		}
		else if(CheckGuideFinish(UserGuideDao.ConvertId(guideId, 1)))
		{
			isFinish = true;
		}
		else if(guideId == _curGuideId)
		{
			isFinish = true;
		}
		else if(IsInNextGuide(guideId))
		{
			isFinish = true;
		}
		return isFinish;
	}

	public bool IsInNextGuide(int guideId)
	{
		bool isIn = false;
		if (_nextGuide.Count > 0)
		{
			// Dequeues and re-enqueues Count times, so the queue ends in its original order; the
			// loop deliberately does not stop early.
			for (int i = 0; i < _nextGuide.Count; i++)
			{
				GuideInfo info = _nextGuide.Dequeue();
				_nextGuide.Enqueue(info);

				if (guideId == info.guideId)
				{
					isIn = true;
				}
			}
		}

		return isIn;
	}
}


/// <summary>
/// 引导传入信息
/// </summary>
class GuideInfo
{
    /// <summary>
    /// Instances are reused through the module's pool, so the setters are private and changed only
    /// by SetData and Clear.
    /// </summary>
    public GuideTriggerType triggerType { get; private set; }
    public string parm { get; private set; }
    public int guideId { get; private set; }

	public void SetData(GuideTriggerType triggerType, string parm, int guideId)
	{
		this.triggerType = triggerType;
		this.parm = parm;
		this.guideId = guideId;
	}

	public void Clear()
	{
		triggerType = GuideTriggerType.None;
		parm = null;
		guideId = 0;
	}
}

/// <summary>
/// 引导打开参数
/// </summary>
public class UserGuideOpenParm
{
	/// <summary>
	/// The guides list holds every step of the guide, as returned by GetGuideLines.
	/// </summary>
	public int guideId { get; private set; }
	public List<UserGuideMeta> guides { get; private set; }
	public GuideTriggerType triggerType { get; private set; }

	public UserGuideOpenParm(int _guideId, List<UserGuideMeta> _guides, GuideTriggerType _triggerType)
	{
		guideId = _guideId;
		guides = _guides;
		triggerType = _triggerType;
	}
}

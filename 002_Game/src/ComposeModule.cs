/*
 * Tracks which crafting recipes the local player has unlocked, how many times each was made today,
 * and a per-recipe red-dot state behind the Compose red point. Init registers the day-change,
 * network and property listeners, then loads every recipe row from the config table. The unlocked
 * set is rebuilt from level range and job in InitMyComposeId and adjusted by server Add and Remove
 * lists in OnComposeData. CheckCompose reads that set along with energy, materials and daily
 * counts, and UpdateRedPoint turns each recipe's result into an Add, Make or None state that the
 * query methods read. SendCompose posts a craft request, and OnComposeAck passes the reply on to
 * the UI as an event.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using NetCmd;
using SDK;
using UnityEngine;

/// <summary>
/// 工艺系统Module
/// </summary>
public class ComposeModule : Singleton<ComposeModule>
{
    /// <summary>
    /// 工艺配置数据
    /// </summary>
    private List<ComposeMeta> _listComposeMeta = new List<ComposeMeta>();

    /// <summary>
    /// Threshold compared against Time.deltaTime in OnLevelChange to decide whether the level-up
    /// effect and sound play; starts at 0.
    /// </summary>
    private float _lastLevelChangeTime;

    /// <summary>
    /// 工艺key：工艺Id，value：工艺状态（有解锁和可制作两种）
    /// </summary>
    private Dictionary<int, EComposeRedState> _dictRedState = new Dictionary<int, EComposeRedState>();

    /// <summary>
    /// 记录有哪些已解锁的工艺记录 
    /// </summary>
    private HashSet<int> _hSetMyComposeId = new HashSet<int>();

    /// <summary>
    /// Today's craft count per recipe id, filled only from the server's daily map and emptied on
    /// day change or Clear; missing ids read as 0.
    /// </summary>
    private Dictionary<int, int> composeCountDict = new Dictionary<int, int>();

    /// <summary>
    /// Listeners go in before InitData so the red-point callback is registered with RedManager
    /// before it is told which item ids and levels should trigger it.
    /// </summary>
    public override void Init()
    {
        UIMgr.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
        // 工艺合成
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_TECH_COMPOSE_ACK, OnComposeAck);
        // 工艺数据下发
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_TECH_DATA_NTF, OnComposeData);

        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_Tili, OnEnergyChange);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_Lev, OnLevelChange);

        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.Compose, UpdateRedPoint, EnumFunctionId.Compose);

        InitData();
    }

    /// <summary>
    /// A new day resets every daily count to 0, so the Compose red point is recomputed because
    /// daily limits may no longer block crafting.
    /// </summary>
    private void OnDayChange(object obj)
    {
        composeCountDict.Clear();
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.Compose);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        // Rebuilds the recipe list from the config table and tells RedManager to refresh the
        // Compose red point whenever any cost item count or any recipe's unlock level changes.
        _listComposeMeta.Clear();
        var updateItemIds = new HashSet<int>();
        var updateLevel = new HashSet<int>();
        List<IMeta> listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.ComposeDB);
        _listComposeMeta.Clear();
        for (int i = 0; i < listMeta.Count; i++)
        {
            var meta = listMeta[i] as ComposeMeta;
            _listComposeMeta.Add(meta);
            foreach (RuneItemInfo item in meta.CostItemList)
            {
                updateItemIds.Add(item.itemId);
            }
            updateLevel.Add(meta.Level);
        }
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(EnumRedType.Compose, updateItemIds);
        Singleton<RedManager>.Instance.AddRedTypeUpdateLevels(EnumRedType.Compose, updateLevel);
    }

    /// <summary>
    /// 刷新我的工艺合成职业数据
    /// </summary>
    private void InitMyComposeId()
    {
        // Unlocked means level within [Level, MaxLevel] and a menu whose job set holds the hero's
        // job or EnumJob.None. Only recipes with HasInit equal to 1 are added here, while any
        // recipe failing the test is removed, even one the server added.
        List<IMeta> listMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.ComposeDB);
        int lvl = Singleton<HeroModel>.Instance.GetLevel();
        for (int i = 0; i < listMeta.Count; i++)
        {
            var meta = (ComposeMeta)listMeta[i];
            bool unlock = lvl >= meta.Level && lvl <= meta.MaxLevel &&
                          CheckConformJob(meta.ComposeMenuID, Singleton<HeroModel>.Instance.GetJob(true));
            if (unlock)
            {
                if (meta.HasInit == 1 && !_hSetMyComposeId.Contains(meta.ComposeID))
                {
                    _hSetMyComposeId.Add(meta.ComposeID);
                    // Key is "playerId&composeId", so the new-recipe flag is stored once per
                    // player and recipe; once set, later logins find a nonzero value and skip the
                    // Add state.
                    var key = $"{Singleton<HeroModel>.Instance.heroData.GetPlayerId()}&{meta.ComposeID.ToString()}";
                    if (Singleton<ClientDataManager>.Instance.GetInt(key) == 0)
                    {
                        Singleton<ClientDataManager>.Instance.SetInt(key, (int) EComposeRedState.Add);
                        _dictRedState[meta.ComposeID] = EComposeRedState.Add;
                    }
                }
            }
            else
            {
                if (_hSetMyComposeId.Contains(meta.ComposeID))
                {
                    _hSetMyComposeId.Remove(meta.ComposeID);
                }
            }
        }
    }

    /// <summary>
    /// 工艺数据下发
    /// </summary>
    private void OnComposeData(IMessage data)
    {
        // Taken before the local refresh and the list are applied. On the first sync the set is
        // empty, so server-added recipes are not flagged as new.
        bool hadData = _hSetMyComposeId.Count > 0;
        // The local level and job pass runs first, so the server list below can still add or
        // remove ids on top of it.
        InitMyComposeId();
        UpdateRedPoint();
        var netData = data as NetCmd.TechData;
        for (int i = 0; i < netData.List.Count; i++)
        {
            int id = netData.List[i].Id;
            if (netData.Type == (int) ETechInfoUpdateType.Add)
            {
                if (!_hSetMyComposeId.Contains(id))
                {
                    _hSetMyComposeId.Add(id);
                    if (hadData)
                    {
                        _dictRedState[id] = EComposeRedState.Add;
                    }
                }
            }
            else if (netData.Type == (int)ETechInfoUpdateType.Remove)
            {
                if (_hSetMyComposeId.Contains(id))
                {
                    _hSetMyComposeId.Remove(id);
                }
                if (_dictRedState.ContainsKey(id))
                {
                    _dictRedState.Remove(id);
                }
            }
            
            // Tip is checked per entry, so a list of three ids with Tip above 0 shows three lines,
            // each naming one recipe.
            if (netData.Tip > 0)
            {
                var meta = Singleton<DaoManager>.Instance.Query(DBName.ComposeDB, id) as ComposeMeta;
                if (meta != null)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("ComposeModule_1", meta.ComposeName));
                    
                }
            }
        }
        // Only ids present in the map are overwritten; counts for other recipes keep their current
        // values.
        if (netData.IsUpdateDailyMake == 1)
        {
            foreach (var item in netData.MaxDailyMakeMap)
            {
                if (composeCountDict.ContainsKey(item.Key))
                {
                    composeCountDict[item.Key] = item.Value;
                }
                else
                {
                    composeCountDict.Add(item.Key, item.Value);
                }
            }
        }
        
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.Compose);
    }

    /// <summary>
    /// 查询合成是否在可合成范围里（不考虑其他条件）（有无解锁）
    /// </summary>
    public bool CheckComposeBook(int composeId)
    {
        return _hSetMyComposeId.Contains(composeId);
    }

    /// <summary>
    /// 体力变化
    /// </summary>
    private void OnEnergyChange(PropertyData.Property obj)
    {
        UpdateRedPoint();
    }

    /// <summary>
    /// 玩家等级变化
    /// </summary>
    private void OnLevelChange(PropertyData.Property obj)
    {
        // Runs only when the level goes up; equal or lower values return before any reporting or
        // refresh.
        if (obj.preIntVal >= obj.intVal) return;
        // The SDK level-up report is skipped while a record is being played back, but the recipe
        // refresh below still runs.
        if (!DeveloperMode.isPlayingRecord)
        {
            var heroData = Singleton<HeroModel>.Instance.heroData;
            if (heroData != null)
            {
                var roleData = Singleton<LoginModel>.Instance.GetRoleDataByPlayerId(heroData.GetPlayerId());
                if (roleData != null)
                {
                    MonoSingleton<SDKManager>.Instance.DoJuHeSubmitGameDataLevelup(
                        Singleton<TimeManager>.Instance.ConvertDateStringToTimestamp(roleData._szCreateTime).ToString(),
                        heroData.GetPlayerId(), heroData.GetLevel().ToString(), heroData.GetName(), GlobalVar.serverInfo.serverId.ToString(),
                        GlobalVar.serverInfo.showName, heroData.GetGuildName(), heroData.GetCombat(),
                        (int)heroData.GetIntValue(PropCode.Attr_YuanBao));
                }
                else
                {
                    Logger.LogError("升级上报数据roleData不存在");
                }
            }
            else
            {
                Logger.LogError("升级上报数据heroData不存在");
            }
        }
        InitMyComposeId();
        UpdateRedPoint();
        // When deltaTime is above the stored value, the value is set to deltaTime plus 0.15 and
        // the method returns without effect or sound; on the first level-up the stored value is 0,
        // so this branch is taken.
        if (Time.deltaTime > _lastLevelChangeTime)
        {
            _lastLevelChangeTime = Time.deltaTime + 0.15f;
            return;
        }
        Entity hero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (hero == null) return;
        hero.GetComponent<ComEffect>().PlayEffect(11);
        MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/levelup.wav", 0f, true, false, true, hero.GetPos());
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ComposeLevelChange);
    }

    /// <summary>
    /// 红点状态更新
    /// </summary>
    private bool UpdateRedPoint()
    {
        // With the Compose function closed, no states are written and false is returned.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Compose))
        {
            return false;
        }
        bool hadCanComposeId = false;
        int lvl = Singleton<HeroModel>.Instance.GetLevel();
        int energy = Singleton<HeroModel>.Instance.GetEnergy();

        foreach (var meta in _listComposeMeta)
        {
            // An Add state is kept as is and counts as a lit red point without checking
            // craftability; recipes seen for the first time start as None.
            if (_dictRedState.TryGetValue(meta.ComposeID, out EComposeRedState state))
            {
                if (state == EComposeRedState.Add)
                {
                    hadCanComposeId = true;
                    continue;
                }
            }
            else
            {
                _dictRedState.Add(meta.ComposeID, EComposeRedState.None);
            }

            // Any state other than Add, including Read, is overwritten here with Make or None, so
            // a recipe marked read lights up again on the next pass if it can still be crafted.
            if (CheckCompose(meta))
            {
                hadCanComposeId = true;
                _dictRedState[meta.ComposeID] = EComposeRedState.Make;
            }
            else if (_dictRedState[meta.ComposeID] == EComposeRedState.Add)
            {

            }
            else
            {
                _dictRedState[meta.ComposeID] = EComposeRedState.None;
            }
        }
        return hadCanComposeId;
    }

    /// <summary>
    /// 检查合成条件
    /// </summary>
    public bool CheckCompose(ComposeMeta meta, int count = 1, bool showTip = false)
    {
        // Checks run in a fixed order and stop at the first failure, showing only that failure's
        // language tip when showTip is set: unlocked, minimum level, maximum level, energy,
        // materials, job, then daily limit.
        if (meta == null)
        {
            return false;
        }
        if (!_hSetMyComposeId.Contains(meta.ComposeID))
        {
            if (showTip)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_2");
            }

            return false;
        }

        if (Singleton<HeroModel>.Instance.GetLevel() < meta.Level)
        {
            if (showTip)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_3");
            }
                
            return false;
        }
        if (Singleton<HeroModel>.Instance.GetLevel() > meta.MaxLevel)
        {
            if (showTip)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_8");
            }
                
            return false;
        }
            
        // Energy cost scales with count: CostTili 5 with count 3 needs at least 15 energy.
        if (Singleton<HeroModel>.Instance.GetEnergy() < meta.CostTili * count)
        {
            if (showTip)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_4");
            }
            return false;
        }
        if (GetMaxComposeCount(meta) < count)
        {
            if (showTip)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_5");
            }
            return false;
        }
        if (!CheckConformJob(meta.ComposeMenuID, Singleton<HeroModel>.Instance.GetJob(true)))
        {
            if (showTip)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeModule_6");
            }
                
            return false;
        }
        
        if (!CheckCompseCount(meta, count))
        {
            if (showTip)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ComposeViewResult_7");
            }

            return false;
        }
        return true;
    }

    /// <summary>
    /// 设置工艺红点已读状态
    /// </summary>
    public void SetComposeRedRead(int composeId)
    {
        // Only Add and Make become Read; ids with no state or with None or Read are left alone and
        // trigger no refresh.
        if (_dictRedState.TryGetValue(composeId, out EComposeRedState state))
        {
            if (state == EComposeRedState.Add || state == EComposeRedState.Make)
            {
                _dictRedState[composeId] = EComposeRedState.Read;
                Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.Compose);
            }
        }
    }

    /// <summary>
    /// 检查类型下的红点状态
    /// </summary>
    public bool CheckRedPointByKindAndMenu(int kindId, int menuId)
    {
        foreach (var meta in _listComposeMeta)
        {
            // A recipe matches on its exact menu id or on its kind, taken as menu id divided by
            // 100 with integer division: menu 1203 belongs to kind 12.
            if (meta.ComposeMenuID == menuId || kindId == meta.ComposeMenuID/100)
            {
                if (_dictRedState.TryGetValue(meta.ComposeID, out EComposeRedState state))
                {
                    if (state == EComposeRedState.Make || state == EComposeRedState.Add)
                    {
                        return true;    
                    }
                }
            }
        }
        return false;
    }

    public bool CheckRedPointByComposeId(int composeId)
    {
        return _dictRedState.TryGetValue(composeId, out EComposeRedState state) &&
               (state == EComposeRedState.Make || state == EComposeRedState.Add);
    }
    

    /// <summary>
    /// 获取可最大合成数量
    /// </summary>
    public int GetMaxComposeCount(ComposeMeta meta)
    {
        // Returns the smallest whole number of crafts that every cost item allows, capped at 9999,
        // so a recipe with no cost items gives 9999.
        if (meta == null)
        {
            return 0;
        }
        int maxCount = 9999;
        for (int i = 0; i < meta.CostItemList.Count; i++)
        {
            RuneItemInfo runeItemInfo = meta.CostItemList[i];
            var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, runeItemInfo.itemId) as ItemMeta;
            // Rune costs are counted only at the required rune level; other items use the plain
            // bag count.
            if (itemMeta.Kind == EnumItemKind.RUNE)
            {
                int costCount = Singleton<RuneModel>.Instance.GetRuneCountWithLevel(runeItemInfo.itemId, runeItemInfo.runeLevel);
                // Example: needing 3 of an item while holding 10 allows 10 / 3 = 3 crafts, and the
                // lowest such figure over all items wins.
                maxCount = Math.Min(maxCount, costCount / runeItemInfo.itemCount);
            }
            else
            {
                maxCount = Math.Min(maxCount, (int)Singleton<ItemModel>.Instance.GetItemCount(runeItemInfo.itemId) / runeItemInfo.itemCount);
            }
            // Once any item allows zero crafts the result cannot rise again, so the remaining
            // items are not looked up.
            if (maxCount == 0)
            {
                break;
            }
        }
        return maxCount;
    }

    /// <summary>
    /// 获取今日合成次数
    /// </summary>
    public int GetTodayComposeCount(int composeId)
    {
        if (composeCountDict.ContainsKey(composeId))
        {
            return composeCountDict[composeId];
        }
        return 0;
    }

    /// <summary>
    /// 检查符合职业
    /// </summary>
    public bool CheckConformJob(int commenuId, EnumJob jobId)
    {
        // Returns false when the menu row is missing; EnumJob.None in the menu's job set lets
        // every job through.
        var meta = Singleton<DaoManager>.Instance.Query(DBName.ComposeMenuDB, commenuId) as ComposeMenuMeta;
        if (meta != null)
        {
            if (meta.HSetJob.Contains((int)jobId) || meta.HSetJob.Contains((int)EnumJob.None))
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckCompseCount(ComposeMeta meta, int count)
    {
        // MaxDailyMake of 0 means no daily limit, so any count passes.
        if (meta.MaxDailyMake == 0)
        {
            return true;
        }
        var madeCount = GetTodayComposeCount(meta.ComposeID);
        // Remaining crafts today: with MaxDailyMake 5 and 3 made, r is 2, so a count of 2 passes
        // and 3 fails.
        var r = meta.MaxDailyMake - madeCount;
        if (count <= r)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Despite the name, returns crafts left today rather than crafts made: -1 when there is no
    /// daily limit, otherwise MaxDailyMake minus today's count.
    /// </summary>
    public int GetTodayComposeCount(ComposeMeta meta)
    {
        int leftCount = 0;
        if (meta.MaxDailyMake == 0)
        {
            leftCount = -1;
        }
        else
        {
            int count = GetTodayComposeCount(meta.ComposeID);
            leftCount = meta.MaxDailyMake - count;
        }
        
        return leftCount;
    }
    /// <summary>
    /// The answer arrives through the S_TECH_COMPOSE_ACK listener registered in Init and handled by
    /// OnComposeAck.
    /// </summary>
    public void SendCompose(int composeId, int count)
    {
        TechComposeReq req = new TechComposeReq();
        req.Id = composeId;
        req.Count = count;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TECH_COMPOSE_REQ, req);
        Logger.LogDebug("发送工艺合成消息");
    }
    
    private void OnComposeAck(IMessage obj)
    {
        // The reply is read as a TechComposeReq message and broadcast to the UI unchanged.
        var netData = obj as NetCmd.TechComposeReq;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnComposeAck, netData);
        Logger.LogDebug("收到工艺合成回包");
    }

    /// <summary>
    /// Clears only per-player state; the recipe list loaded by InitData stays, so a new login does
    /// not need to reload the config.
    /// </summary>
    public void Clear()
    {
        _dictRedState.Clear();
        _hSetMyComposeId.Clear();
        composeCountDict.Clear();
    }

    public override void Dispose()
    {
    }
}

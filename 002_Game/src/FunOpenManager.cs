/*
 * Tracks which game functions the player has unlocked by keeping one FunOpenInfo, with a cached
 * open flag, for each row of the function unlock table. InitData builds the table and a
 * child-to-parent map. Level-up, task completion, day change, scene change and a frame-based poll
 * then call UpdateFunOpenInfo. That method recomputes a flag through FunOpenInfo.UpdateOpenState
 * and, when the flag flips, climbs to the parent. CheckFunOpen only reads the cached flag, so a
 * function reads as closed until some update has run on it. The class also derives skill-slot lock
 * states from the character creation config and orders herald entries for an icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Proto;
using UnityEngine;

/// <summary>
/// Init must run after the DAO configs are loaded, because InitData reads the function unlock table
/// straight away.
/// </summary>
public class FunOpenManager : Singleton<FunOpenManager>
{
    // 功能开放表
    Dictionary<EnumFunctionId, FunOpenInfo> _dictFunOpenInfo = new Dictionary<EnumFunctionId, FunOpenInfo>();
    /// <summary>
    /// Holds the same FunOpenInfo objects as the dictionary, in build order: all leaf rows first,
    /// then rows with children. A full pass over this list therefore refreshes children before
    /// their parents.
    /// </summary>
    List<FunOpenInfo> _listFunOpenInfo = new List<FunOpenInfo>();

    /// <summary>
    /// Holds the ids of functions whose meta sets CheckRealTime. OnUpdate polls these periodically
    /// instead of waiting for an event.
    /// </summary>
    List<EnumFunctionId> _listCheckRealTimeFunId = new List<EnumFunctionId>();

    // 技能栏解锁状态：key为技能栏index，value为解锁状态
    Dictionary<int, EnumSkillSlotState> _dicSkillSlotState = new Dictionary<int, EnumSkillSlotState>();

    // 功能父节点信息
    Dictionary<EnumFunctionId, EnumFunctionId> _dictParentInfo = new Dictionary<EnumFunctionId, EnumFunctionId>();

    #region FunOpenInfo class
    /// <summary>
    /// Wraps one FunctionUnlockMeta with a cached open flag. The flag changes only through
    /// UpdateOpenState and ClearOpenState.
    /// </summary>
    public class FunOpenInfo
    {
        private FunctionUnlockMeta _funMeta;
        public FunctionUnlockMeta funMeta { get { return _funMeta; } }

        /// <summary>
        /// IsOpen returns this cached value and never recomputes it, so callers see the state from
        /// the last UpdateOpenState.
        /// </summary>
        private bool _isOpen = false;

        public FunOpenInfo(FunctionUnlockMeta meta)
        {
            _funMeta = meta;
        }

        /// <summary>
        /// Resets silently, with no broadcast. The next update that finds the function open then
        /// counts as a change and fires every notification again.
        /// </summary>
        public void ClearOpenState()
        {
            _isOpen = false;
        }

        // isHandleChanged:状态变更是否需要广播信息
        public void UpdateOpenState(bool isHandleChanged, bool isShowFunOpenTipView, bool isNoCheckTaskByGM)
        {
            // All three checks must pass, and && stops at the first failure. So the module queries
            // in IsOpenByFunSelf and the child lookups run only when the table conditions already
            // hold.
            bool isOpen = false;
            if (IsOpenByMeta(isNoCheckTaskByGM) && IsOpenByFunSelf() && IsOpenByChildren())
            {
                isOpen = true;
            }

            // Acts only on a transition. Recomputing the same result leaves everything untouched
            // and fires nothing.
            if (_isOpen != isOpen)
            {
                _isOpen = isOpen;

                // When isHandleChanged is false, the flag still updates, but no broadcast, red-dot
                // update, tip or guide check runs.
                if (isHandleChanged)
                {
                    // 广播功能开放发生变化
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFunOpenChange, _funMeta.FunctionId);
                    
                    RedManager.Instance.OnFunUnLockChange(_funMeta.FunctionId);

                    // 如果是从关闭到开放，弹出功能开启提示界面
                    if (isShowFunOpenTipView && _funMeta.IsShow && _funMeta.Level != 1 && _isOpen)
                    {
                        // Runs only on a closed-to-open change (_isOpen is true at this point),
                        // only for metas with IsShow set, and only when Level is not 1.
                        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FunOpenTipView, 0, false, _funMeta, true);
                    }

                    // Runs on both directions of change, closing as well as opening.
                    UserGuideModule.Instance.CheckFunctionOpenGuide(_funMeta.FunctionId.ToString());
                }
            }
        }

        // 结合configBase及meta的判断，判断是否开放
        private bool IsOpenByMeta(bool isNoCheckTaskByGM = false)
        {
            // Each condition returns false as soon as it fails. The first four mirror the reasons
            // IsOpen reports in its tip.
            if (_funMeta.CheckIsClose()) return false;

            if (!_funMeta.IsOpenByArea()) return false;

            if (_funMeta.Level > HeroModel.Instance.GetLevel()) return false;
            
            // An OpenDay of 0 means no day requirement. Example: OpenDay 3 stays closed on server
            // day 2 and passes from day 3.
            if (_funMeta.OpenDay > 0 && _funMeta.OpenDay > TimeManager.Instance.GetServerOpenDayCount()) return false;
            
            // A TaskId of 0 means no task requirement. The GM flag skips this task check for every
            // function.
            if (!isNoCheckTaskByGM && _funMeta.TaskId > 0 && !TaskModule.Instance.CheckTaskIsFinish(_funMeta.TaskId)) return false;

            if (!_funMeta.CheckOpenTime())
                return false;

            //门派争霸开启时间 和 跨服的屏蔽开启设置 相同 功能需要求并集
            if (_funMeta.KfHide)
            {
                // KfHide functions close while on a cross-server map. OnSceneChangeFinish
                // refreshes exactly these functions.
                if (MapModel.Instance.IsKFMap())
                {
                    return false;
                }
            }

            // 赛季判断与新平台key判断不冲突
            if (_funMeta.Season > 0)
            {
                // A function for a later season is closed. In the same season it also needs the
                // current season day to reach SeasonDay. An earlier season passes with no day
                // check. Example: Season 2, SeasonDay 5 is closed on season 2 day 3 and open in
                // season 3.
                int currSeason = SeasonModel.Instance.GetCurSeason();
                if (_funMeta.Season > currSeason)
                {
                    return false;
                }

                int currSeasonDay = SeasonModel.Instance.GetCurSeasonDay();
                if (_funMeta.Season == currSeason && _funMeta.SeasonDay > currSeasonDay)
                {
                    return false;
                }
            }
            
            // 判断该功能是否在该时间点开放
            if (!IsOpenBySeason((int)_funMeta.FunctionId))
            {
                return false;
            }

            if (!IsSpecialEventsOpen(_funMeta.FunctionId))
            {
                return false;
            }
            
            return true;
        }

        //判断是否可以开启
        private bool IsOpenBySeason(int funId)
        {
            // Looks up a per-season row keyed by the current season and the function id. When no
            // row exists, there is no extra restriction. Otherwise the current season day must be
            // at least the row's SeasonDay.
            long id = SeasonFunctionUnlockDao.ConvertId(SeasonModel.Instance.GetCurSeason(), funId);
            SeasonFunctionUnlockMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SeasonFunctionUnlockDB, id, false) as SeasonFunctionUnlockMeta;
            if (meta == null)
            {
                return true;
            }

            return SeasonModel.Instance.GetCurSeasonDay() >= meta.SeasonDay;
        }

        // 判断该功能自己的逻辑是否开放
        private bool IsOpenByFunSelf()
        {
            // Holds the functions whose openness depends on their own module state. Any function
            // not listed passes this check, through the return true at the end.
            switch (_funMeta.FunctionId)
            {
                case EnumFunctionId.FirstCharge:
                    return !FirstChargeModel.Instance.IsGetAllFirstReward();

                case EnumFunctionId.GlobalBoss:
                    // GlobalBoss and GlobalBossTips read the same notice row and are
                    // complementary. Example: with ForeshowDay 5, server day 4 opens only the tips
                    // and day 5 onward opens only the boss.
                    TimeLimitNoticeMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TimeLimitNoticeDB, 400, true) as TimeLimitNoticeMeta;
                    if (meta.ForeshowDay <= TimeManager.Instance.GetServerOpenDayCount())
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case EnumFunctionId.GlobalBossTips:
                    TimeLimitNoticeMeta gmeta = Singleton<DaoManager>.Instance.Query(DBName.TimeLimitNoticeDB, 400, true) as TimeLimitNoticeMeta;
                    if (TimeManager.Instance.GetServerOpenDayCount() < gmeta.ForeshowDay)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case EnumFunctionId.DailyRecharge:
                    return RechargeModule.Instance.IsDailyRechargeOpen();

                case EnumFunctionId.Pass:
                    return BattlePassModel.Instance.IsSeasonBattlePassFuncOpen();

                case EnumFunctionId.ActivityPass:
                    return BattlePassModel.Instance.IsActivityBattlePassFuncOpen();

                case EnumFunctionId.DailyGift:
                    return DailyGiftModel.Instance.IsDailyGiftOpen();
                
                case EnumFunctionId.TotoroTreasure:
                    return TotoroTreasuryModel.Instance.IsOpen(true);
                
                case EnumFunctionId.ZeroBuy:
                    return ZeroBuyModel.Instance.IsFunOpen();
                
                case EnumFunctionId.DiscountGift:
                    return DiscountGiftModule.Instance.IsFunOpen();
                
                case EnumFunctionId.AddUpLimit:
                    return RechargeModule.Instance.LimitAddUpIsFunOpen();
                
                case EnumFunctionId.GodMoon:
                    return RechargeModule.Instance.CheckGodMoonOpen(CarnivalOpenType.Item);

                case EnumFunctionId.LimitConsumption:
                    return ConsumptionModule.Instance.IsOpen();

                case EnumFunctionId.FuncSwitchNewTTL:
                    return TaoTaoModel.Instance.IsOpen();
                
                case EnumFunctionId.ContinuousRecharge:
                    return SevenDayRechargeModel.Instance.IsNewSevenDayOpen();
                
                case EnumFunctionId.WeChatChannelVip:
                    return RechargeModule.Instance.IsWeChatVipShow();

                case EnumFunctionId.MagicBox:
                    return MagicBoxModel.Instance.IsOpen();
                
                case EnumFunctionId.WeChatPointGift:
                    return WeChatPointGiftModel.Instance.IsOpen();

                case EnumFunctionId.OpenServerRushRank:
                    return RushRankModel.Instance.IsOpenServerRushRankOpen();

                case EnumFunctionId.SeasonRush:
                    return RushRankModel.Instance.IsSeasonRushRankOpen();

                case EnumFunctionId.FestivalExchange:
                    return FestivalExchangeModel.Instance.IsOpen(EnumFestivalExchangeType.TYPE_1);

                case EnumFunctionId.FestivalLoginRewards:
                    return FestivalLoginRewardsModel.Instance.IsOpen();
                
                case EnumFunctionId.FestivalActivityPet:
                    return FestivalActivityPetConChargeModel.Instance.IsOpen();
                
                case EnumFunctionId.FestivalActivityBingo:
                    return FestivalActivityBingoConChargeModel.Instance.IsOpen();
                
                case EnumFunctionId.FestivalGift:
                    return FestivalGiftModel.Instance.IsOpen();
                
                case EnumFunctionId.FestivalFashionPack:
                    return FestivalFashionPackModel.Instance.IsOpen();
                
                case EnumFunctionId.FestivalActivityConCharge:
                    return FestivalActivityConChargeModel.Instance.IsOpen();
                
                case EnumFunctionId.FestivalQksBox:
                    return QksBoxModel.Instance.IsOpen();
                
                case EnumFunctionId.FestivalRefMonsterModel:
                    return FestivalRefMonsterModel.Instance.IsOpen();
                
                case EnumFunctionId.Wish:
                    return WishModule.Instance.IsOpen();
                
                case EnumFunctionId.CandyHouse:
                    return CandyHouseModel.Instance.IsOpen();
                
                case EnumFunctionId.AoKeLa:
                    return AoKeLaModel.Instance.IsActFunOpen();
                
                case EnumFunctionId.AliceGift:
                    return OlympicModule.Instance.CheckAliceGiftOpen();
                
                case EnumFunctionId.Challenger:
                    // Challenger counts as open whenever the fortress control config comes back
                    // non-null.
                    var fortressMeta = ChallengerModel.Instance.GetChallengerFortressControlCfg();
                    return fortressMeta != null;
                
                case EnumFunctionId.LuckyBingo:
                    return LuckyBingoModel.Instance.IsOpen();
                
                case EnumFunctionId.Championships:
                    return ChampionshipsModel.Instance.IsChampionshipsOpen();
                
                case EnumFunctionId.FestivalWeaponPack:
                    return FestivalWeaponPackModel.Instance.IsOpen();
                
                case EnumFunctionId.FragmentInlayChange:
                    return FestivalExchangeModel.Instance.IsOpen(EnumFestivalExchangeType.TYPE_2);

                case EnumFunctionId.FestivalExchange_3:
                    return FestivalExchangeModel.Instance.IsOpen(EnumFestivalExchangeType.TYPE_3);
                
                case EnumFunctionId.BindPhone:
                    // Open while bit 0 of that property is clear. Example: value 1 closes
                    // BindPhone, and value 2 leaves it open. OnGetOneTimeReward refreshes it when
                    // the property changes.
                    return (HeroModel.Instance.GetIntProp(PropCode.Attr_GetOneTimeReward) & 1) == 0;

                case EnumFunctionId.FestivalActivityDraw:
                    return RechargeModule.Instance.CheckGodMoonOpen(CarnivalOpenType.Recharge);
                
                case EnumFunctionId.FestivalActivityDailyCharge:
                    return FestivalActivityDailyChargeModel.Instance.IsDailyRechargeOpen();
                
                case EnumFunctionId.PddShop:
                    return PddShopModel.Instance.IsOpen();

                case EnumFunctionId.LibraAct:
                    return LibraActModel.Instance.IsActOpen();
                
                case EnumFunctionId.FestivalFindNpc:
                    return FestivalFindNpcModel.Instance.IsOpen();
                
                case EnumFunctionId.LibraAddUp:
                    return LibraActModel.Instance.IsAddUpOpen();
                
                case EnumFunctionId.FestivalDailyGift:
                    return FestivalDailyGiftModel.Instance.IsFestivalDailyGiftOpen();
            }

            return true;
        }

        // 判断其子节点是否开启
        private bool IsOpenByChildren()
        {
            // A function with no children passes. Otherwise at least one child must be open. This
            // reads the children's cached flags, so a child must be updated before its parent to
            // count.
            int cnt = funMeta.Subset.Count;

            if (cnt == 0)
            {
                return true;
            }
            
            for (int i = 0; i < cnt; i++)
            {
                // A child id missing from the manager logs an error and counts as closed.
                if (FunOpenManager.Instance.CheckFunOpen(funMeta.Subset[i]))
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsSpecialEventsOpen(EnumFunctionId functionId)
        {
            return Singleton<DaoManager>.Instance.GetDao<SpecialEventsDao>(DBName.SpecialEventsDB).IsOpenBySpecialEventsDB((int)functionId);
        }

        /// <summary>
        /// When the function is closed and tips are requested, exactly one reason is shown, in
        /// priority order: config close, cross-server hiding, level, server open day. Any other
        /// cause, such as task, season or the function's own logic, falls back to the generic close
        /// message.
        /// </summary>
        public bool IsOpen(bool isShowNoOpenTips = false)
        {
            if (!_isOpen)
            {
                if (isShowNoOpenTips)
                {
                    if (funMeta.CheckIsClose())
                    {
                        ToolManager.Instance.ShowLineTip(LanguageManager.Get("FunOpenUnlock_Close"));
                    }
                    else if (funMeta.KfHide && MapModel.Instance.IsKFMap())
                    {
                        ToolManager.Instance.ShowLineTip(LanguageManager.Get("FunOpenUnlock_Close_KuaFu"));
                    }
                    else if (funMeta.Level > HeroModel.Instance.GetLevel())
                    {
                        ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("FunOpenUnlockLevel", funMeta.Level));
                    }
                    else if (funMeta.OpenDay > 0 && funMeta.OpenDay > TimeManager.Instance.GetServerOpenDayCount())
                    {
                        ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("FunOpenUnlock_ServerOpenDays", funMeta.OpenDay));
                    }
                    else
                    {
                        ToolManager.Instance.ShowLineTip(LanguageManager.Get("FunOpenUnlock_Close"));
                    }
                }

                return false;
            }
            else
                return true;
        }
    }
    #endregion FunOpenInfo class

    public override void Init()
    {
        // Registers the level-up and one-time-reward handlers as property listeners. It does not
        // compute any open state; flags stay false until an update runs.
        PropertyObserverManager.Instance.AddMineListener(101, OnLevelUp);
        PropertyObserverManager.Instance.AddMineListener(1534, OnGetOneTimeReward);
        
        // 通知FunOpenCheck重新刷新一次
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
                // 通知FunOpenCheck重新刷新一次
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
        
        // Builds the table after the listeners are registered.
        InitData();
    }

    //Dao加载完配置才能调用，在ready中
    private void InitData()
    {
        // Two passes follow. Leaf rows go in first, so when a parent row is processed its children
        // can already be found in the dictionary.
        _dictFunOpenInfo.Clear();
        _listFunOpenInfo.Clear();
        
        _dictParentInfo.Clear();
        
        // 先加入无子节点的记录
        List<IMeta> metaList = Singleton<DaoManager>.Instance.QueryAll(DBName.FunctionUnlockDB);
        FunctionUnlockMeta meta;
        FunOpenInfo info;
        for (int i = 0, cnt = metaList.Count; i < cnt; ++i)
        {
            meta = metaList[i] as FunctionUnlockMeta;
            // A row with an empty Subset is a leaf.
            if (meta.Subset.Count <= 0)
            {
                info = new FunOpenInfo(meta);
                // Dictionary.Add throws ArgumentException on a FunctionId that appears twice in
                // the table, which stops the build.
                _dictFunOpenInfo.Add(meta.FunctionId, info);
                _listFunOpenInfo.Add(info);

                if (meta.CheckRealTime)
                {
                    _listCheckRealTimeFunId.Add(meta.FunctionId);
                }
            }
        }

        // 再加入有子节点的记录
        for (int i = 0, cnt = metaList.Count; i < cnt; ++i)
        {
            meta = metaList[i] as FunctionUnlockMeta;
            if (meta.Subset.Count != 0)
            {
                info = new FunOpenInfo(meta);

                // 建立该功能的子功能的索引
                for (int t = 0; t < meta.Subset.Count; t++)
                {
                    // A child id not yet in the dictionary is only logged. The build continues and
                    // the id is still entered in the parent map.
                    if (!_dictFunOpenInfo.ContainsKey(meta.Subset[t]))
                    {
                        Logger.LogError(string.Format("功能{0}的子功能{1}不存在", (int)meta.FunctionId, (int)meta.Subset[t]));
                    }

                    // TryAdd keeps the first parent when several rows list the same child. Only
                    // that parent is refreshed when the child's state flips.
                    _dictParentInfo.TryAdd(meta.Subset[t], meta.FunctionId);
                }

                _dictFunOpenInfo.Add(meta.FunctionId, info);
                _listFunOpenInfo.Add(info);

                if (meta.CheckRealTime)
                {
                    _listCheckRealTimeFunId.Add(meta.FunctionId);
                }
            }
        }
    }

    // isShowNoOpenTips 未开放功能时，是否显示未开放tips
    public bool CheckFunOpen(EnumFunctionId funId, bool isShowNoOpenTips = false)
    {
        // Null always counts as open. An id that is not in the table logs an error and returns
        // false.
        if (funId == EnumFunctionId.Null)
        {
            return true;
        }

        if (_dictFunOpenInfo.TryGetValue(funId, out FunOpenInfo info))
        {
            return info.IsOpen(isShowNoOpenTips);
        }

        Logger.LogError(string.Format("功能开放表中未找到funcionId:{0}", funId));
        return false;
    }

    // 刷新所有功能开放
    public void UpdateAllFunOpenInfo()
    {
        // Uses the default arguments, so isHandleChanged is false and flags are filled in
        // silently, with no broadcasts or tips.
        for (int i = 0, cnt = _listFunOpenInfo.Count; i < cnt; i++)
        {
            UpdateFunOpenInfo(_listFunOpenInfo[i].funMeta.FunctionId);
        }
    }

    private void OnSceneChangeFinish(object obj)
    {
        if (LoadSceneManager.Instance.sceneId == "52")  //跳过登陆场景
        {
            return;
        }
        
        // Only KfHide functions depend on the current map, so only they are rechecked. Broadcasts
        // fire, but the tip view is suppressed.
        for (int i = 0, cnt = _listFunOpenInfo.Count; i < cnt; i++)
        {
            if (_listFunOpenInfo[i].funMeta.KfHide)
            {
                UpdateFunOpenInfo(_listFunOpenInfo[i].funMeta.FunctionId, true, false);
            }
        }
    }

    // 玩家升级触发功能开启检查
    private void OnLevelUp(PropertyData.Property obj)
    {
        // 所有未开放功能进行Level检查
        for (int i = 0, cnt = _listFunOpenInfo.Count; i < cnt; i++)
        {
            // Only closed functions are rechecked, so a level-up never closes an open one. Rows
            // with children are included because a child may just have opened.
            if (!_listFunOpenInfo[i].IsOpen())
            {
                if (_listFunOpenInfo[i].funMeta.Level > 0 || _listFunOpenInfo[i].funMeta.Subset.Count > 0)
                {
                    UpdateFunOpenInfo(_listFunOpenInfo[i].funMeta.FunctionId, true, true);
                }
            }
        }

        // Skill slot states depend on level, so they are recomputed on every level-up.
        UpdateSkillSlot();
    }
    
    // 在玩家获取的玩家手机号绑定奖励后触发功能开启检查
    private void OnGetOneTimeReward(PropertyData.Property obj)
    {
        // Uses the default isShowFunOpenTipView of true, so a change here can show the tip view.
        UpdateFunOpenInfo(EnumFunctionId.BindPhone, true);
    }

    /// <summary>
    /// Rebuilds the state of slots 0 to 7. A slot missing from SkillOpen is unlocked. A slot whose
    /// level requirement is met is unlocked. The locked slot directly after the last unlocked one
    /// is NextUnLock, and any other locked slot is Lock.
    /// </summary>
    private void UpdateSkillSlot()
    {
        _dicSkillSlotState.Clear();
        int id = CharacterCreationDao.ConvertId((int)HeroModel.Instance.GetSex(), (int)HeroModel.Instance.GetJob(true));
        CharacterCreationMeta creationMeta = Singleton<DaoManager>.Instance.Query(DBName.CharacterCreationDB, id, true) as CharacterCreationMeta;
        int level = HeroModel.Instance.GetLevel();
        int nextIdx = 0;
        // Example: SkillOpen {0:1, 1:10, 2:20} at level 12 gives slots 0 and 1 UnLock (nextIdx 2),
        // and slot 2 NextUnLock. Slots 3 to 7 have no entry, so they are UnLock.
        for (int i = 0; i < 8; i++)
        {
            int needLevel;
            if (creationMeta.SkillOpen.TryGetValue(i, out needLevel))
            {
                if (needLevel <= level)
                {
                    nextIdx = i + 1;
                    _dicSkillSlotState.Add(i, EnumSkillSlotState.UnLock);
                }
                else if(nextIdx == i)
                {
                    _dicSkillSlotState.Add(i, EnumSkillSlotState.NextUnLock);
                }
                else
                {
                    _dicSkillSlotState.Add(i, EnumSkillSlotState.Lock);
                }
            }
            else
            {
                nextIdx = i + 1;
                _dicSkillSlotState.Add(i, EnumSkillSlotState.UnLock);
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnPadSkillChange, null);
    }

    public EnumSkillSlotState GetSkillSlotState(int slotIdx)
    {
        if (_dicSkillSlotState.Count == 0)
        {
            // An empty dictionary, such as after Clear, triggers a lazy rebuild. An index with no
            // entry reads as Lock.
            UpdateSkillSlot();
        }
        if (_dicSkillSlotState.TryGetValue(slotIdx, out var state))
        {
            return state;
        }
        else
        {
            return EnumSkillSlotState.Lock;
        }
    }

    // 玩家日相关活动刷新触发功能开启检查
    private void OnDayChange(object obj)
    {
        for (int i = 0, cnt = _listFunOpenInfo.Count; i < cnt; i++)
        {
            // Every function is refreshed, open ones included, because day-driven conditions can
            // flip in either direction.
            UpdateFunOpenInfo(_listFunOpenInfo[i].funMeta.FunctionId, true, true);
        }
    }

    // 任务完成时的功能检查
    public void OnTaskFinish(int taskId)
    {
        // 检查所有未开放的功能
        for (int i = 0, cnt = _listFunOpenInfo.Count; i < cnt; i++)
        {
            if (!_listFunOpenInfo[i].IsOpen())
            {
                // Only closed functions are rechecked: those gated by this task, and those with
                // children that the task may have opened.
                if (_listFunOpenInfo[i].funMeta.TaskId == taskId || _listFunOpenInfo[i].funMeta.Subset.Count > 0)
                {
                    UpdateFunOpenInfo(_listFunOpenInfo[i].funMeta.FunctionId, true, true);
                }
            }
        }
    }

    public void OnUpdate(float deltaTime)
    {
        // 以sdk广告来源的功能采用这种方式检查
        if (Time.frameCount % 300 == 7)
        {
            // Runs on one frame in every 300, where the remainder is 7. Example: frames 7, 307 and
            // 607.
            for (int i = 0, cnt = _listCheckRealTimeFunId.Count; i < cnt; ++i)
            {
                UpdateFunOpenInfo(_listCheckRealTimeFunId[i], true, true);
            }
        }
    }

    /// <summary>
    /// An id not in the table is ignored silently. When the flag flips, the parent is updated with
    /// the same flags. The climb continues until some level does not flip or there is no parent.
    /// </summary>
    public void UpdateFunOpenInfo(EnumFunctionId funId, bool isHandleChanged = false, bool isShowFunOpenTipView = true)
    {
        if (_dictFunOpenInfo.TryGetValue(funId, out FunOpenInfo info))
        {
            bool isOldOpen = info.IsOpen();
            // Passes the manager's GM flag down, so every recompute honours the task-check bypass.
            info.UpdateOpenState(isHandleChanged, isShowFunOpenTipView, _isNoCheckTaskByGM);

            // 更新父节点(有性能损耗)
            if (isOldOpen != info.IsOpen())
            {
                if (_dictParentInfo.TryGetValue(funId, out EnumFunctionId pFunId))
                {
                    UpdateFunOpenInfo(pFunId, isHandleChanged, isShowFunOpenTipView);
                }
            }
        }
    }

    public List<FunctionUnlockMeta> GetOpenFunsByPos(EMenuPosType pType)
    {
        // Returns a new list in table order (leaves first) holding only functions whose cached
        // flag is open.
        List<FunctionUnlockMeta> retMetas = new List<FunctionUnlockMeta>();
        for (int i = 0, cnt = _listFunOpenInfo.Count; i < cnt; i++)
        {
            if (_listFunOpenInfo[i].funMeta.AreaPosType == pType && _listFunOpenInfo[i].IsOpen())
            {
                retMetas.Add(_listFunOpenInfo[i].funMeta);
            }
        }

        return retMetas;
    }

    // 仅用于拉取图标展示
    public FunctionUnlockMeta GetShowIcon()
    {
        var metas = Singleton<DaoManager>.Instance.GetDao<FunctionUnlockDao>(DBName.FunctionUnlockDB).GetHeraldList();
        var heroLevel = HeroModel.Instance.GetLevel();
        // Sorts the herald list with SortFunList. The first entry is returned if its prize is
        // unclaimed or it is not open yet; otherwise the result is null.
        metas.Sort(SortFunList);

        if (!FunOpenModule.Instance.IsGetPrize( metas[0].FunctionId) || !CheckFunOpen(metas[0].FunctionId))
        {
            return metas[0];
        }

        return null;
    }

    /// <summary>
    /// When both are open, the one with an unclaimed prize comes first, then lower FunctionId.
    /// </summary>
    private int SortFunList(FunctionUnlockMeta x, FunctionUnlockMeta y)
    {
        // 功能解锁排前面
        bool isXOpen = FunOpenManager.Instance.CheckFunOpen(x.FunctionId);
        bool isYOpen = FunOpenManager.Instance.CheckFunOpen(y.FunctionId);
        if (isXOpen && isYOpen)
        {
            // 插图没看过的排前面
            bool isXGetPrize = FunOpenModule.Instance.IsGetPrize(x.FunctionId);
            bool isYGetPrize = FunOpenModule.Instance.IsGetPrize(y.FunctionId);
            if (!isXGetPrize && isYGetPrize)
            {
                return -1;
            }

            if (isXGetPrize && !isYGetPrize)
            {
                return 1;
            }

            return x.FunctionId.CompareTo(y.FunctionId);
        }

        // When only y is open, x goes first if y's prize is claimed, and after y otherwise.
        if (!isXOpen && isYOpen)
        {
            bool isYGetPrize = FunOpenModule.Instance.IsGetPrize(y.FunctionId);
            return isYGetPrize ? -1 : 1;
        }

        // When only x is open, x goes after y if x's prize is claimed, and first otherwise.
        if (isXOpen && !isYOpen)
        {
            bool isXGetPrize = FunOpenModule.Instance.IsGetPrize(x.FunctionId);
            return isXGetPrize ? 1 : -1;
        }


        // 按任务进度剩余任务数升序
        var xTask = x.TaskId;
        var yTask = y.TaskId;

        // When neither is open, rows with a TaskId come before rows without.
        if (xTask > 0 && yTask == 0)
        {
            return -1;
        }

        if (xTask == 0 && yTask > 0)
        {
            return 1;
        }

        if (xTask == 0 && yTask == 0)
        {
            // When neither row has a task, the lower Level comes first.
            return x.Level.CompareTo(y.Level);
        }

        var taskDao = (Singleton<DaoManager>.Instance.GetDao(DBName.TaskOpenDB) as TaskOpenDao);
        // When both rows have tasks, the one with fewer remaining tasks, as TaskOpenDao counts
        // them, comes first.
        var xTaskCnt = taskDao.GetLeftTaskCount(xTask);
        var yTaskCnt = taskDao.GetLeftTaskCount(yTask);
        return xTaskCnt.CompareTo(yTaskCnt);
    }
    
    //重置解锁状态
    public void Clear()
    {
        // Resets the GM bypass, the skill slots and every cached flag silently. Later updates then
        // report each function that is open as newly opened.
        _isNoCheckTaskByGM = false;
        
        // 重置技能开启状态，重新登陆时重新计算
        _dicSkillSlotState.Clear();
        
        for (int i = 0, cnt = _listFunOpenInfo.Count; i < cnt; i++)
        {
            _listFunOpenInfo[i].ClearOpenState();
        }

        
    }


    /// <summary>
    /// Set only by GMCloseTaskCheck and reset by Clear. It is passed into every UpdateOpenState and
    /// makes IsOpenByMeta skip the TaskId requirement.
    /// </summary>
    private bool _isNoCheckTaskByGM = false;

    // 用于gm -lockfunction犯了错误，触发该逻辑（因为解锁顺序被打乱，很可能导致死循环）
    public void GMCloseTaskCheck()
    {
        Singleton<UserGuideModule>.Instance.SetFinishAll();
        ChatModule.Instance.DoGMCode("@make 5 999999999");
        ChatModule.Instance.DoGMCode("@make 1 10000");
        ChatModule.Instance.DoGMCode("@make 2 10000");
        ChatModule.Instance.DoGMCode("@make 3 1000000");
        ItemModule.Instance.SendUnlockPackage(500);
        ChatModule.Instance.DoGMCode("@dotaskto 11610");

        // The flag is set before the refresh loop, so each function is recomputed without its task
        // condition, with broadcasts and tips enabled.
        _isNoCheckTaskByGM = true;
        for (int i = 0, cnt = _listFunOpenInfo.Count; i < cnt; i++)
        {
            UpdateFunOpenInfo(_listFunOpenInfo[i].funMeta.FunctionId, true, true);
        }
    }
}

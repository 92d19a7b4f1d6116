/*
 * Drives the game's startup, per-frame ticking and logout reset. GameInit stores a completion
 * callback and starts a coroutine. The coroutine loads the config tables through DaoManager and
 * waits until all are loaded. It then calls Startup on managers, models and modules in a fixed
 * order, and finally invokes the callback. Update does nothing until those tables are loaded;
 * after that it ticks a set of singletons with unscaled frame time, polls server time every 30
 * seconds while polling is enabled, and frees memory every 120 seconds. Clear resets player data
 * on logout and turns server time polling off.
 */
using System;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using LGame;
using HotUpdate.Scripts.Modules;
/// <summary>
/// 游戏相关管理类
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    #region 初始化及相关接口
    /// <summary>
    /// Completion callback for the current initialization run; GameInit sets it, and AsyncGameInit
    /// invokes it once the last Startup call has returned.
    /// </summary>
    System.Action _finishCallback = null;
    /// <summary>
    /// 游戏初始化入口
    /// </summary>
    /// <param name="finishCallback"></param>
    public void GameInit(System.Action finishCallback)
    {
        // Calling GameInit again replaces this callback and starts a second coroutine, which
        // repeats every Startup call, so it is meant to be called once per session.
        _finishCallback = finishCallback;
        StartCoroutine(AsyncGameInit());
    }

    /// <summary>
    /// Runs over several frames. The wait loop yields one frame at a time until DaoManager reports
    /// every table loaded, and everything after the loop then runs within that one later frame. If
    /// any Startup call throws, Unity stops the coroutine and the finish callback is never invoked.
    /// </summary>
    IEnumerator AsyncGameInit()
    {
        //Database 更新/加载------------------
        DaoManager.InitDao();
        //确保表加载完成
        while (!DaoManager.isLoadedAll)
        {
            // Yielding null resumes on the next frame, so table loading proceeds without blocking
            // the main thread.
            yield return null;
        }
        // Placed after the wait so that effect preloading and every Startup call below run only
        // once all tables are loaded.
        LockTargetData.PreLoadEffect();

        //Manager初始化----------------------
        Singleton<FunOpenManager>.Instance.Startup();
        MonoSingleton<AIManager>.Instance.PreLoad();
        MonoSingleton<ByteDanceLogManager>.Instance.Startup();
        MonoSingleton<FirstEnterManager>.Instance.Startup();
        MonoSingleton<LoadCharManager>.Instance.Startup();
        Singleton<ShaderManager>.Instance.Startup();

        //Model初始化------------------------
        Singleton<UIModelManager>.Instance.Startup();
        // The whole model block starts before the module block below, so each module's Startup
        // runs after these models have already started.
        Singleton<ACModel>.Instance.Startup();
        Singleton<CandyHouseModule>.Instance.Startup();
        Singleton<ChallengerEquipModel>.Instance.Startup();
        Singleton<DailyGiftModel>.Instance.Startup();
        Singleton<DungeonModel>.Instance.Startup();
        Singleton<EquipStrengthModel>.Instance.Startup();
        Singleton<FestivalActivityConChargeModel>.Instance.Startup();
        Singleton<FestivalActivityModel>.Instance.Startup();
        Singleton<FestivalDailyGiftModel>.Instance.Startup();
        Singleton<FestivalExchangeModel>.Instance.Startup();
        Singleton<FirstChargeModel>.Instance.Startup();
        Singleton<FragmentInlayModel>.Instance.Startup();
        Singleton<FriendModel>.Instance.Startup();
        Singleton<GoldEquipModel>.Instance.Startup();
        Singleton<GuildModel>.Instance.Startup();
        Singleton<LuckyBingoModel>.Instance.Startup();
        Singleton<LibraActModel>.Instance.Startup();
        Singleton<MagicBoxModel>.Instance.Startup();
        Singleton<PostureModel>.Instance.Startup();
        Singleton<QksBoxModel>.Instance.Startup();
        Singleton<RechargeActivityModel>.Instance.Startup();
        Singleton<RidingModel>.Instance.Startup();
        Singleton<RuneModel>.Instance.Startup();
        Singleton<SevenDayRechargeModel>.Instance.Startup();
        Singleton<WardrobeModel>.Instance.Startup();
        Singleton<WeChatPointGiftModel>.Instance.Startup();
        Singleton<WingModel>.Instance.Startup();
        Singleton<ZeroBuyModel>.Instance.Startup();

        //Module初始化-----------------------
        Singleton<ACModule>.Instance.Startup();
        Singleton<AoKeLaModule>.Instance.Startup();
        // A few models, such as this one, ChallengerModel and GuildDungeonModel, are started
        // inside the module block immediately before their matching module rather than in the
        // model block.
        Singleton<BattlePassModel>.Instance.Startup();
        Singleton<BattlePassModule>.Instance.Startup();
        Singleton<BlessModule>.Instance.Startup();
        Singleton<BountyTaskModule>.Instance.Startup();
        Singleton<ChallengerEquipModule>.Instance.Startup();
        Singleton<ChallengerModel>.Instance.Startup();
        Singleton<ChallengerModule>.Instance.Startup();
        Singleton<ChampionshipsModule>.Instance.Startup();
        Singleton<CharModule>.Instance.StartUp();
        Singleton<ChatModule>.Instance.Startup();
        Singleton<ComposeModule>.Instance.Startup();
        Singleton<ConstellationModule>.Instance.Startup();
        Singleton<ConsumptionModule>.Instance.Startup();
        Singleton<DailyActivitiesModule>.Instance.Startup();
        Singleton<DiscountGiftModule>.Instance.Startup();
        Singleton<DungeonModule>.Instance.Startup();
        Singleton<EquipStrengthModule>.Instance.Startup();
        Singleton<FestivalActivityModule>.Instance.Startup();
        Singleton<FragmentInlayModule>.Instance.Startup();
        Singleton<FunOpenModule>.Instance.Startup();
        Singleton<GameModule>.Instance.StartUp();
        Singleton<GoldEquipModule>.Instance.Startup();
        Singleton<GuildDungeonModel>.Instance.Startup();
        Singleton<GuildDungeonModule>.Instance.Startup();
        Singleton<GuildModule>.Instance.Startup();
        Singleton<ItemModule>.Instance.StartUp();
        Singleton<LuckyBingoModule>.Instance.Startup();
        Singleton<LibraActModule>.Instance.Startup();
        Singleton<MagicBoxModule>.Instance.Startup();
        Singleton<MarketModule>.Instance.Startup();
        Singleton<MonsterSiegeModule>.Instance.Startup();
        Singleton<OlympicModule>.Instance.Startup();
        Singleton<OnlineRewardModule>.Instance.Startup();
        Singleton<OrnamentModule>.Instance.Startup();
        Singleton<GuardModule>.Instance.Startup();
        Singleton<PetModule>.Instance.Startup();
        Singleton<PostureModule>.Instance.Startup();
        Singleton<PddShopModule>.Instance.Startup();
        Singleton<QksBoxModule>.Instance.Startup();
        Singleton<RechargeModule>.Instance.Startup();
        Singleton<RidingModule>.Instance.Startup();
        Singleton<RuneModule>.Instance.Startup();
        Singleton<SeasonModule>.Instance.Startup(); //赛季需要放在社交模块之前，社交模块需要引用赛季信息
        Singleton<SevenDayRechargeModule>.Instance.Startup();
        Singleton<SignModule>.Instance.Startup();
        Singleton<SignInModule>.Instance.Startup();
        Singleton<SkillModule>.Instance.Startup();
        Singleton<StageModule>.Instance.Startup();
        Singleton<StoreModule>.Instance.Startup();
        Singleton<TaoTaoModule>.Instance.Startup();
        Singleton<TaskModule>.Instance.Startup();
        Singleton<TeamModule>.Instance.Startup();
        Singleton<TerritoryModule>.Instance.Startup();
        Singleton<TitleModule>.Instance.Startup();
        Singleton<TotoroTreasuryModule>.Instance.Startup();
        Singleton<TreasureBoxModule>.Instance.Startup();
        Singleton<WarehouseModule>.Instance.Startup();
        Singleton<WingModule>.Instance.Startup();
        Singleton<WishModule>.Instance.Startup();
        Singleton<ZeroBuyModule>.Instance.Startup();
        Singleton<RewardRecoveryModule>.Instance.Startup();
        Singleton<SeasonPrivilegeModule>.Instance.Startup();
        Singleton<SeasonMedalModule>.Instance.Startup();


        // The callback fires only after every Startup above has returned; a null callback simply
        // skips the notification.
        if (_finishCallback != null)
            _finishCallback();
    }

    /// <summary>
    /// Does nothing, so disposing GameManager does not clear or dispose any of the singletons
    /// started in AsyncGameInit.
    /// </summary>
    public override void Dispose()
    {
    }
    #endregion

    #region 进入场景/退出场景流程
    /// <summary>
    /// Turns on the 30-second server time polling in Update; Clear sets it back to false on logout.
    /// </summary>
    public bool isRequestServerTime = false;
    //请求时间间隔
    float _nextRequestTime = 0;
    /// <summary>
    /// Real time in seconds of the last memory cleanup; because it starts at 0, the first cleanup
    /// happens once 120 seconds have passed since startup.
    /// </summary>
    private float _clearTime = 0;
    /// <summary>
    /// Unity calls this every frame because GameManager is a MonoBehaviour, as its use of
    /// StartCoroutine shows.
    /// </summary>
    public void Update()
    {
        // 需要所有配置表加载完成
        if (!DaoManager.isLoadedAll)
        {
            // Until the tables are ready, none of the singletons below are ticked and no server
            // time or memory work happens.
            return;
        }

        // Unscaled frame time keeps these updates running at real speed even when Time.timeScale
        // is changed or set to zero.
        var updateTime = Time.unscaledDeltaTime;
        Singleton<EffectManager>.Instance.OnUpdate(updateTime);
        Singleton<TimeManager>.Instance.OnUpdate(updateTime);
        Singleton<FunOpenManager>.Instance.OnUpdate(updateTime);
        MonoSingleton<AIManager>.Instance.OnUpdate(updateTime);
        Singleton<TerrainManager>.Instance.OnUpdate(updateTime, false);
        Singleton<ChallengerModule>.Instance.OnUpdate();
        Singleton<ChampionshipsModule>.Instance.OnUpdate();
        Singleton<CharModel>.Instance.OnUpdate(updateTime);

        //每30秒请求一次服务器时间
        if (isRequestServerTime)
        {
            // realtimeSinceStartup is also independent of time scale. _nextRequestTime starts at
            // 0, so the first request goes out on the first frame that polling is on. For example,
            // a request at 100.2 s schedules the next one for after 130.2 s. Clear does not reset
            // _nextRequestTime, so after logging in again the next request waits until the old
            // schedule has passed.
            float realTime = Time.realtimeSinceStartup;
            if (realTime > _nextRequestTime)
            {
                Singleton<GameModule>.Instance.RequestServerTime();
                _nextRequestTime = realTime + 30;
            }
        }
        // Runs every frame once tables are loaded, whether or not server time polling is on; the
        // 120-second gate is inside ClearMemory.
        ClearMemory();
    }

    private void ClearMemory()
    {
        float realTime = Time.realtimeSinceStartup;
        // Example: with _clearTime at 0, a frame at 121.0 s runs the cleanup and sets _clearTime
        // to 121.0, so the next cleanup happens only after 241.0 s.
        if (realTime > _clearTime + 120)
        {
            _clearTime = realTime;
            // UnloadUnusedAssets starts an asynchronous unload that is not awaited here, so the
            // collection below runs while the unload may still be in progress.
            Resources.UnloadUnusedAssets();
            GC.Collect();
            // Blocks the main thread until the finalizers queued by the collection have run, so
            // each cleanup costs a stall on the frame it happens.
            GC.WaitForPendingFinalizers();
        }
    }

    #endregion

    #region 退出登录时才调用此接口清除玩家信息

    /// <summary>
    /// Called on logout. Turning polling off here means Update sends no server time requests until
    /// isRequestServerTime is set true again. Most entries use Clear, but GuildModel is reset
    /// through ClearData, SkillModule through Reset, and TeamModel through Clear(false).
    /// </summary>
    public void Clear()
    {
        isRequestServerTime = false;
        MonoSingleton<FirstEnterManager>.Instance.Clear();
        Singleton<FunOpenManager>.Instance.Clear();
        Singleton<RedManager>.Instance.Clear();
        //model
        Singleton<UIModelManager>.Instance.Clear();
        Singleton<ACModel>.Instance.Clear();
        Singleton<AoKeLaModel>.Instance.Clear();
        Singleton<CandyHouseModel>.Instance.Clear();
        Singleton<ChampionshipsModel>.Instance.Clear();
        Singleton<CharModel>.Instance.Clear();
        Singleton<ChatModel>.Instance.Clear();
        Singleton<DungeonModel>.Instance.Clear();
        Singleton<EquipModel>.Instance.Clear();
        Singleton<FestivalActivityConChargeModel>.Instance.Clear();
        Singleton<FestivalLoginRewardsModel>.Instance.Clear();  // 神殿签到
        Singleton<FestivalActivityPetConChargeModel>.Instance.Clear();
        Singleton<FestivalDailyGiftModel>.Instance.Clear();
        Singleton<FestivalActivityDailyChargeModel>.Instance.Clear();
        Singleton<FestivalActivityBingoConChargeModel>.Instance.Clear();
        Singleton<FirstChargeModel>.Instance.Clear();
        Singleton<FragmentInlayModel>.Instance.Clear();
        Singleton<FriendModel>.Instance.Clear();
        Singleton<GuildDungeonModel>.Instance.Clear();
        Singleton<GuildModel>.Instance.ClearData();
        Singleton<HeroModel>.Instance.Clear();
        Singleton<ItemModel>.Instance.Clear();
        Singleton<LimitEventModel>.Instance.Clear();
        Singleton<LibraActModel>.Instance.Clear();
        Singleton<PetModel>.Instance.Clear();
        Singleton<PostureModel>.Instance.Clear();
        Singleton<PddShopModel>.Instance.Clear();
        Singleton<QksBoxModel>.Instance.Clear();
        Singleton<RushRankModel>.Instance.Clear();
        Singleton<SeasonModel>.Instance.Clear();
        Singleton<SeasonPrivilegeModel>.Instance.Clear();
        Singleton<SeasonMedalModel>.Instance.Clear();
        Singleton<TeamModel>.Instance.Clear(false);
        Singleton<TerritoryModel>.Instance.Clear();
        Singleton<TotoroTreasuryModel>.Instance.Clear();
        Singleton<WardrobeModel>.Instance.Clear();
        Singleton<WarehouseModel>.Instance.Clear();
        Singleton<WeChatPointGiftModel>.Instance.Clear();
        Singleton<ZeroBuyModel>.Instance.Clear();

        //module  
        Singleton<ChatModule>.Instance.Clear();
        Singleton<ComposeModule>.Instance.Clear();
        Singleton<DailyActivitiesModule>.Instance.Clear();
        Singleton<EMailModule>.Instance.Clear();
        Singleton<RankingModule>.Instance.Clear();
        Singleton<SkillModule>.Instance.Reset();
        Singleton<StoreModule>.Instance.Clear();
        Singleton<TaskModule>.Instance.Clear();
        Singleton<DiscountGiftModule>.Instance.Clear();
        Singleton<RechargeModule>.Instance.Clear();
        Singleton<BattlePassModel>.Instance.Clear();
        Singleton<TaskModule>.Instance.Clear();
        Singleton<ConsumptionModule>.Instance.Clear();
        Singleton<MapModel>.Instance.Clear();

        // 装扮
        Singleton<OrnamentModel>.Instance.Clear();

        // 奥林匹斯
        Singleton<OlympicModule>.Instance.Clear();

  
        // 挑战连胜
        Singleton<ChallengerModule>.Instance.Clear();
        Singleton<ChallengerModel>.Instance.Clear();

        Singleton<RewardRecoveryModel>.Instance.Clear();

        //其他的之前有
        Singleton<WingModel>.Instance.Clear();
        Singleton<SkillDpsModel>.Instance.Clear();
        Singleton<TrajectoryModel>.Instance.Clear();

    }

    #endregion

}

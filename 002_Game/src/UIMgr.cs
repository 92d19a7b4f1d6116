/*
 * Manages every FairyGUI panel on one singleton: Init builds one sorted layer per UILayerType,
 * fixes a uniform UI scale and registers the custom component classes, so it must run before any
 * panel is shown. ShowPanel either reuses a registered panel or goes through CreatePanel, which
 * resolves the view class by name, loads its packages with counting callbacks, builds the view and
 * only then hands the panel back to be shown. Panels live in dictAllPanel and panelKeyList, which
 * stay in step, and shown panels are also kept newest first in _uiList. Each panel's panelState
 * lets hide, show and destroy requests that arrive while it is still loading take effect once
 * loading ends. A separate lock mask on the Top layer stays visible while any timed lock key is
 * held, and stage clicks are relayed to listeners through a string-keyed messenger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using LGame;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using HotUpdate;

/// <summary>
/// The class keeps all registry, layer, navigation and lock state in instance fields of this
/// singleton, so other code reaches it through MonoSingleton&lt;UIMgr&gt;.Instance rather than
/// holding its own copies.
/// </summary>
public class UIMgr : MonoSingleton<UIMgr>
{
    private const string PACKAGE_PATH = "UIPackages";

    //需要预加载，核心公共包
    private List<string> PRELOAD_CORE_PACKAGES_NAME = new List<string>
    {
        "Audio",
        "Common",
    };
    
    //需要预加载，普通公共包
    private List<string> PRELOAD_NORMAL_PACKAGES_NAME = new List<string>
    {
        "CommonHeadBar",
        "CommonHeadNpc",
        "CommonJobIcon",
        "CommonMainIcon",
        "CommonMap",
        "CommonHeadPet",
    };
    
    /// <summary>
    /// Current panel of the Normal layer. ShowPanel sets it only for Normal panels and ClosePanel
    /// clears it, and its lastUICtrl is the single step of back navigation.
    /// </summary>
    private UIPanelBase _curPanelCtrl;
    
    //ui层级管理
    private Dictionary<UILayerType, GComponent> _uiLayers = new();
    /// <summary>
    /// Registry keyed by panelType.name; a panel is added here as soon as CreatePanel starts, long
    /// before its view exists, so lookups can see half-loaded panels.
    /// </summary>
    public Dictionary<string, UIPanelBase> dictAllPanel = new();
    /// <summary>
    /// Same keys as dictAllPanel in insertion order, kept in step by AddPanel and RemovePanel so
    /// Update can walk the panels by index.
    /// </summary>
    public List<string> panelKeyList = new();
    /// <summary>
    /// Shown panels with the most recently shown at index 0; AddUI moves a panel to the front and
    /// RemoveUI drops it, so no panel appears twice.
    /// </summary>
    private List<UIPanelBase> _uiList = new();
    
    /// <summary>
    /// Uniform scale computed in Init and applied to every view CreatePanel builds; it stays (1, 1)
    /// until Init runs.
    /// </summary>
    private Vector2 _uiScale = Vector2.one;
    /// <summary>
    /// Messenger whose event keys are the UIEventType names, so AddListener, Broadcast and
    /// RemoveListener must be given the same enum value to meet.
    /// </summary>
    private Messenger<object> _uiMessager = new();
    
    //依赖3D场景或者特效的UI需要的相机相对原点的z轴距离(当前场景)
    private float _camDefaultZ = 250f;

    public float CamDefaultZ => _camDefaultZ;

    /// <summary>
    /// Chooses which event a stage click is broadcast as: OnClickUi while guiding, the ordinary
    /// click event otherwise.
    /// </summary>
    public UserGuideState UserGuideState;

    /// <summary>
    /// Balance of AddListener against RemoveListener calls, shared across all event types rather
    /// than counted per type.
    /// </summary>
    private int _stageListenerCount;

    /// <summary>
    /// The listener is stored under eType.ToString(), so only Broadcast calls with that same enum
    /// value reach it.
    /// </summary>
    public void AddListener(UIEventType eType, Action<object> eListener)
    {
        // The stage click and touch handlers are added on every AddListener call and removed
        // only when RemoveListener has balanced every AddListener call.
        _stageListenerCount++;
        Stage.inst.onClick.Add(OnClickButton);
        Stage.inst.onTouchBegin.Add(OnClickToggleBegin);
        _uiMessager.AddListener(eType.ToString(), eListener);
    }

    /// <summary>
    /// Delivers param to every listener registered for eType; the key is the enum name, as in
    /// AddListener.
    /// </summary>
    public void Broadcast(UIEventType eType, object param = null)
    {
        _uiMessager.Broadcast(eType.ToString(), param);
    }

    /// <summary>
    /// Each call lowers the shared count whatever the event type, so removing listeners of one type
    /// can detach the stage handlers while listeners of another type remain registered.
    /// </summary>
    public void RemoveListener(UIEventType eType, Action<object> eListener)
    {
        _stageListenerCount--;
        if (_stageListenerCount <= 0)
        {
            // Clamped so surplus RemoveListener calls cannot push the count below zero and make a
            // later AddListener fail to count back up.
            _stageListenerCount = 0;
            Stage.inst.onClick.Remove(OnClickButton);
            Stage.inst.onTouchBegin.Remove(OnClickToggleBegin);
        }
        _uiMessager.RemoveListener(eType.ToString(), eListener);
    }
    
    /// <summary>
    /// Runs on every touch begin and reports the touched object's owner; a touch that hits no
    /// FairyGUI object with an owner broadcasts nothing.
    /// </summary>
    private void OnClickToggleBegin(EventContext context) //UGUI元素
    {
        var ugui = Stage.inst?.touchTarget?.gOwner; //目前没法区分是否是UGUI的
        if (ugui != null)
        {
            Broadcast(UIEventType.OnClickOrToggleBeginOrdinaryUi, ugui); //点击引导屏蔽检查
        }
    }
    
    /// <summary>
    /// Runs on every stage click. Outside guiding, a tap that ends in a click has already sent the
    /// ordinary event from OnClickToggleBegin, so listeners of that event can hear one tap twice.
    /// </summary>
    private void OnClickButton(EventContext context)
    {
        var fgui = Stage.inst?.touchTarget?.gOwner;
        if (fgui != null)
        {
            if (UserGuideState == UserGuideState.Guiding)
            {
                Broadcast(UIEventType.OnClickUi, fgui);
            }
            else
            {
                Broadcast(UIEventType.OnClickOrToggleBeginOrdinaryUi,fgui);
            }
        }
    }

    /// <summary>
    /// Calls OnUpdate on each visible registered panel each frame, in the order the panels were
    /// registered.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < panelKeyList.Count; i++)
        {
            string key = panelKeyList[i];
            // The indexer assumes panelKeyList and dictAllPanel hold the same keys; a key in the
            // list but not the dictionary would throw here.
            UIPanelBase ui = dictAllPanel[key];
            if (ui.visible)
            {
                ui.OnUpdate();
            }
        }
    }

    /// <summary>
    /// Must run before ShowPanel or ShowUILockMask, because both add views to layers that only
    /// exist once this has run.
    /// </summary>
    protected override void Init()
    {
        Logger.Log("#### UIMgr.Init");
        //初始化ui组件工厂
        InitPackageItemExtension();
        //缩放比适配宽屏或窄屏
        var isWide = GRoot.inst.width / GRoot.inst.height > 16f / 9f ? true : false;
        if (isWide)
        {
            //横屏
            _uiScale = new Vector2(GRoot.inst.height / 1080f, GRoot.inst.height / 1080f);
        }
        else
        {
            //竖屏
            _uiScale = new Vector2(GRoot.inst.width / 1920f, GRoot.inst.width / 1920f);
        }

        //韩国审核-核弹打击时 需要调整距离
        StageCamera.main.nearClipPlane = -100;
        //初始化ui图层
        var values = Enum.GetValues(typeof(UILayerType));
        // One full-screen container per enum value. Enum.GetValues also returns aliases, and an
        // alias sharing a value would make the dictionary Add below throw.
        foreach (UILayerType value in values)
        {
            GComponent layer = new GComponent();
            layer.gameObjectName = value.ToString();
            layer.SetSize(GRoot.inst.width, GRoot.inst.height, false);
            // Each layer gets its own block of sorting orders, e.g. value 2 gives 2001, so every
            // panel in a higher layer draws above every panel in a lower one.
            layer.sortingOrder = (int)value * 1000 + 1;
            layer.fairyBatching = true;
            // Higher layers are moved 200 units per value toward the negative z side, e.g. value 3
            // sits at z = -600.
            layer.z = -(int)value * 200;
            GRoot.inst.AddChild(layer);
            _uiLayers.Add(value, layer); //唯一性
        }

        //为了1比1, 在测试设备传1 ,然后 Edit/Project/UIConfig 设置contentScaleFactor=960
        _camDefaultZ = 0.1f/Stage.inst.scaleX;
        
        //ui加载管理初始化
        UIUnloadManager.Init();
        //开启全局计时，定时检查UI自动卸载
        Timers.inst.Add(5f, -1, UIUnloadManager.CheckUnload);
    }
    
    //初始化ui组件工厂
    private void InitPackageItemExtension()
    {
        //ui://Common/objItem
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommonItemCom", typeof(CommonItemCom));
        // Each call binds a package item URL to a GComponent subclass, so UIPackage.CreateObject
        // builds that class for the item. These calls run in Init, before any of these items can
        // be created, and each URL has to match the editor item's package and name exactly.
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommonItemCostCom", typeof(CommonItemCostCom));
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommonItemCountCom", typeof(CommonItemCountCom));
        //ui://Common/objEquip
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommonEquipCom", typeof(CommonEquipCom));
        //ui://Common/objBgStar
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommmonBgCom", typeof(CommmonBgCom));
        //ui://Common/objedge2
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommmonBgCom2", typeof(CommmonBgCom2));
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommmonBgCom3", typeof(CommmonBgCom3));
        //ui://Common/CommonPlayerHeadCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommonPlayerHeadCom", typeof(CommonPlayerHeadCom));
        //ui://Common/CommonModelCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommonModelCom", typeof(CommonModelCom));
        // A binding can point into any package, not only Common; this one targets an item in the
        // Tips package.
        UIObjectFactory.SetPackageItemExtension("ui://Tips/QuickEquipCom", typeof(QuickEquipCom));//一键穿戴
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommonPetCom", typeof(CommonPetCom));
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommonPrizeCom", typeof(CommonPrizeCom));
        //ui://Common/CommonScrollingTextCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommonScrollingTextCom", typeof(CommonScrollingTextCom));
        //ui://Common/CommonTitleCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/CommonTitleCom", typeof(CommonTitleCom));
        //ui://Common/EquipSkillCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/EquipSkillCom", typeof(EquipSkillCom));
        //ui://Tips/BuffTipsItemCom
        UIObjectFactory.SetPackageItemExtension("ui://Tips/BuffTipsItemCom", typeof(BuffTipsItemCom));
        //ui://Main/objRightItem
        UIObjectFactory.SetPackageItemExtension("ui://Main/objRightItem", typeof(MainRightItemCom));
        //ui://Main/MainBuffCom
        UIObjectFactory.SetPackageItemExtension("ui://Main/MainBuffCom", typeof(MainBuffCom));
        //ui://Main/MainBuffItemCom
        UIObjectFactory.SetPackageItemExtension("ui://Main/MainBuffItemCom", typeof(MainBuffItemCom));
        //ui://Main/MainPunishTImeCom
        UIObjectFactory.SetPackageItemExtension("ui://Main/MainPunishTImeCom", typeof(MainPunishTImeCom));
        //ui://Main/MainRankListCom
        UIObjectFactory.SetPackageItemExtension("ui://Main/MainRankListCom",typeof(MainRankListCom));
        //ui://Main/ComSelectTarget
        UIObjectFactory.SetPackageItemExtension("ui://Main/ComSelectTarget",typeof(ComSelectTarget));
        //ui://Main/ComTargetItem
        UIObjectFactory.SetPackageItemExtension("ui://Main/ComTargetItem",typeof(ComTargetItem));
        //ui://Common/StoreItemCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/StoreItemCom",typeof(StoreItemCom));
        
        //ui://Bag/BagEquipInfo
        UIObjectFactory.SetPackageItemExtension("ui://Bag/BagEquipInfo", typeof(BagEquipInfo));
        //ui://Bag/objItem
        UIObjectFactory.SetPackageItemExtension("ui://Bag/StorageItemCom", typeof(BagStorageItemCom));
        //ui://Bag/BagQuickUseCom
        UIObjectFactory.SetPackageItemExtension("ui://Bag/BagQuickUseCom", typeof(BagQuickUseCom));
        //ui://Map/MapMsgListCom
        UIObjectFactory.SetPackageItemExtension("ui://Map/MapMsgListCom",typeof(MapMsgListCom));
        //ui://Map/MapMsgItemCom
        UIObjectFactory.SetPackageItemExtension("ui://Map/MapMsgItemCom",typeof(MapMsgItemCom));
        //ui://Map/MapMsgAreaCom
        UIObjectFactory.SetPackageItemExtension("ui://Map/MapMsgAreaCom",typeof(MapMsgAreaCom));
        //ui://Common/MapItemCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/MapItemCom",typeof(MapItemCom));
        //ui://Common/MapPointCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/MapPointCom",typeof(MapPointCom));
        //ui://Common/MapRangeCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/MapRangeCom",typeof(MapRangeCom));
        //ui://Map/MapWorldCom
        UIObjectFactory.SetPackageItemExtension("ui://Map/MapWorldCom",typeof(MapWorldCom));
        //ui://Map/MapWorldPointCom
        UIObjectFactory.SetPackageItemExtension("ui://Map/MapWorldPointCom",typeof(MapWorldPointCom));
        //ui://Common/MapDupPointCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/MapDupPointCom",typeof(MapDupPointCom));
        //ui://Map/MapGotoItemCom
        UIObjectFactory.SetPackageItemExtension("ui://Map/MapGotoItemCom",typeof(MapGotoItemCom));
        //ui://Common/MapChallengerPointCom
        UIObjectFactory.SetPackageItemExtension("ui://Common/MapChallengerPointCom",typeof(MapChallengerPointCom));

        //ui://Ornament/OrnamentSelMatCom
        UIObjectFactory.SetPackageItemExtension("ui://Ornament/OrnamentSelMatCom",typeof(OrnamentSelMatCom));
        //ui://Guard/GuardSelMatCom
        UIObjectFactory.SetPackageItemExtension("ui://Guard/GuardSelMatCom",typeof(GuardSelMatCom));

        //ui:// 宠  物系统
        //ui://Pet/PetStageCom
        UIObjectFactory.SetPackageItemExtension("ui://Pet/PetStageCom",typeof(PetStageCom));
        //ui://Pet/PetListCom
        UIObjectFactory.SetPackageItemExtension("ui://Pet/PetListCom",typeof(PetListCom));
        //ui://Pet/PetInfoCom
        UIObjectFactory.SetPackageItemExtension("ui://Pet/PetInfoCom",typeof(PetInfoCom));
        //ui://Pet/PetGrowUpStageCom
        UIObjectFactory.SetPackageItemExtension("ui://Pet/PetGrowUpStageCom",typeof(PetGrowUpStageCom));
        //ui://Pet/PetGrowUpPropCom
        UIObjectFactory.SetPackageItemExtension("ui://Pet/PetGrowUpPropCom",typeof(PetGrowUpPropCom));
        //ui://Pet/PetBookItemCom
        UIObjectFactory.SetPackageItemExtension("ui://Pet/PetBookItemCom",typeof(PetBookItemCom));
        //ui://Pet/PetAttackStageCom
        UIObjectFactory.SetPackageItemExtension("ui://Pet/PetAttackStageCom",typeof(PetAttackStageCom));
        //ui://Pet/PetAttackSkillBtnCom
        UIObjectFactory.SetPackageItemExtension("ui://Pet/PetAttackSkillBtnCom",typeof(PetAttackSkillBtnCom));
        //ui://Pet/PetSelAttackCom
        UIObjectFactory.SetPackageItemExtension("ui://Pet/PetSelAttackCom",typeof(PetSelAttackCom));
        //ui://Pet/PetAttackSkillItemCom
        UIObjectFactory.SetPackageItemExtension("ui://Pet/PetAttackSkillItemCom",typeof(PetAttackSkillItemCom));
        
        //ui://Skill/SkillStudyCom
        UIObjectFactory.SetPackageItemExtension("ui://Skill/SkillStudyCom",typeof(SkillStudyCom));
        //ui://Skill/SkillFactionAListCom
        UIObjectFactory.SetPackageItemExtension("ui://Skill/SkillFactionAListCom",typeof(SkillFactionAListCom));
        //ui://Skill/SkillFactionBListCom
        UIObjectFactory.SetPackageItemExtension("ui://Skill/SkillFactionBListCom",typeof(SkillFactionBListCom));
        //ui://Skill/SkillItemACom
        UIObjectFactory.SetPackageItemExtension("ui://Skill/SkillItemACom",typeof(SkillItemACom));
        //ui://Skill/SkillItemBCom
        UIObjectFactory.SetPackageItemExtension("ui://Skill/SkillItemBCom",typeof(SkillItemBCom));
        //ui://Skill/SkillExpertlyCom
        UIObjectFactory.SetPackageItemExtension("ui://Skill/SkillExpertlyCom",typeof(SkillExpertlyCom));
        //ui://SkillDps/SkillDpsItemCom
        UIObjectFactory.SetPackageItemExtension("ui://SkillDps/SkillDpsItemCom",typeof(SkillDpsItemCom));
        
        //ui://Skill/AttrMsgItemCom1
        UIObjectFactory.SetPackageItemExtension("ui://Skill/AttrMsgItemCom1",typeof(AttrMsgItemCom1));
        //ui://Skill/AttrMsgItemCom2
        UIObjectFactory.SetPackageItemExtension("ui://Skill/AttrMsgItemCom2",typeof(AttrMsgItemCom2));
        //ui://Skill/AttrOptItemCom
        UIObjectFactory.SetPackageItemExtension("ui://Skill/AttrOptItemCom",typeof(AttrOptItemCom));

        //ui://Wing/WingSkillMsgCom
        UIObjectFactory.SetPackageItemExtension("ui://Wing/WingSkillMsgCom",typeof(WingSkillMsgCom));
        //ui://Wing/WingSkillGridItemCom
        UIObjectFactory.SetPackageItemExtension("ui://Wing/WingSkillGridItemCom",typeof(WingSkillGridItemCom));
        //ui://Wing/comWingEquipItem
        UIObjectFactory.SetPackageItemExtension("ui://Wing/comWingEquipItem",typeof(ComWingEquipItem));
        
        //ui://UserGuide/UserGuideMaskCom
        UIObjectFactory.SetPackageItemExtension("ui://UserGuide/UserGuideMaskCom", typeof(UserGuideMaskCom));
        
        //ui://MonsterSiege/SnapShootCom 镜像
        UIObjectFactory.SetPackageItemExtension("ui://MonsterSiege/MonsterSiegeSnapShootCom",typeof(MonsterSiegeSnapShootCom));
        //ui://MonsterSiege/MonsterSiegeBossMsgCom
        UIObjectFactory.SetPackageItemExtension("ui://MonsterSiege/MonsterSiegeBossMsgCom",typeof(MonsterSiegeBossMsgCom));
        //ui://MonsterSiege/MonsterSiegeMsgCom
        UIObjectFactory.SetPackageItemExtension("ui://MonsterSiege/MonsterSiegeMsgCom",typeof(MonsterSiegeMsgCom));
        //ui://MonsterSiege/MonsterSiegeMsgItemCom
        UIObjectFactory.SetPackageItemExtension("ui://MonsterSiege/MonsterSiegeMsgItemCom",typeof(MonsterSiegeMsgItemCom));
        //ui://MonsterSiege/ScheduleItemCom
        UIObjectFactory.SetPackageItemExtension("ui://MonsterSiege/ScheduleItemCom",typeof(ScheduleItemCom));
        //ui://Main/MonsterSiegeCom
        UIObjectFactory.SetPackageItemExtension("ui://Main/MonsterSiegeCom",typeof(MonsterSiegeCom));
        
        //ui://AutoAttack/AutoAttackSkillSettingCom
        UIObjectFactory.SetPackageItemExtension("ui://AutoAttack/AutoAttackSkillSettingCom",typeof(AutoAttackSkillSettingCom));
        //ui://AutoAttack/AutoAttackDrugItemCom
        UIObjectFactory.SetPackageItemExtension("ui://AutoAttack/AutoAttackDrugItemCom",typeof(AutoAttackDrugItemCom));
        //ui://AutoAttack/AutoAttackSetItemCom
        UIObjectFactory.SetPackageItemExtension("ui://AutoAttack/AutoAttackSetItemCom",typeof(AutoAttackSetItemCom));
        //ui://AutoAttack/AutoAttackSkillSelCom
        UIObjectFactory.SetPackageItemExtension("ui://AutoAttack/AutoAttackSkillSelCom",typeof(AutoAttackSkillSelCom));
        
        //主场景选中目标部件
        //ui://Main/targetMonster
        UIObjectFactory.SetPackageItemExtension("ui://Main/targetMonster",typeof(ComTargetMonster));
        //ui://Main/targetPlayer
        UIObjectFactory.SetPackageItemExtension("ui://Main/targetPlayer",typeof(ComTargetPlayer));
        //ui://Main/targetNpc
        UIObjectFactory.SetPackageItemExtension("ui://Main/targetNpc",typeof(ComTargetNpc));
        // Component of the Main package, bound like the target widgets above it.
        UIObjectFactory.SetPackageItemExtension("ui://Main/MainGuildWarCom",typeof(MainGuildWarCom));

        //日常礼包
        //ui://DiscounttGift/DailyGiftItem
        UIObjectFactory.SetPackageItemExtension("ui://DiscountGift/DailyGiftItem",typeof(DailyGiftItem));

        //ui://FestivalActivity/FestivalDailyGiftItem
        UIObjectFactory.SetPackageItemExtension("ui://FestivalActivity/FestivalDailyGiftItem",typeof(FestivalDailyGiftItem));
        
        //战略系统
        //ui://Strategy/StrategyAttrPointCom
        UIObjectFactory.SetPackageItemExtension("ui://Strategy/StrategyAttrPointCom",typeof(StrategyAttrPointCom));
        
        //ui://MagicBox/comBox
        UIObjectFactory.SetPackageItemExtension("ui://MagicBox/comBox",typeof(MagicBoxItemCom));
        
        //黄金装备提升
        //ui://GoldEquipFeed/AwakenSheetCom
        UIObjectFactory.SetPackageItemExtension("ui://GoldEquipFeed/AwakenSheetCom", typeof(AwakenSheetCom));
        //ui://GoldEquipFeed/GoldSuitCom
        UIObjectFactory.SetPackageItemExtension("ui://GoldEquipFeed/GoldSuitCom", typeof(GoldSuitCom));
        //ui://GoldEquipFeed/GoldEquipEvolveTipsCom
        UIObjectFactory.SetPackageItemExtension("ui://GoldEquipFeed/GoldEquipEvolveTipsCom", typeof(GoldEquipEvolveTipsCom));
        //ui://GoldEquipFeed/GoldEquipEvolutionCom
        UIObjectFactory.SetPackageItemExtension("ui://GoldEquipFeed/GoldEquipEvolutionCom", typeof(GoldEquipEvolutionCom));
        //ui://GoldEquipFeed/GoldEquipListCom
        UIObjectFactory.SetPackageItemExtension("ui://GoldEquipFeed/GoldEquipListCom", typeof(GoldEquipListCom));
        
        //挑战者系统
        //ui://Challenger/ChallengerResultCom
        UIObjectFactory.SetPackageItemExtension("ui://Challenger/ChallengerResultCom", typeof(ChallengerResultCom));
        //ui://ChallengerEquipFeed/AwakenSheetCom
        UIObjectFactory.SetPackageItemExtension("ui://ChallengerEquipFeed/AwakenSheetCom", typeof(ChallengerEquipAwakenSheetCom));
        //ui://ChallengerEquipFeed/RefineSheetCom
        UIObjectFactory.SetPackageItemExtension("ui://ChallengerEquipFeed/RefineSheetCom", typeof(ChallengerEquipRefineSheetCom));
        //ui://ChallengerEquipFeed/ChallengerEquipSuitCom
        UIObjectFactory.SetPackageItemExtension("ui://ChallengerEquipFeed/ChallengerEquipSuitCom", typeof(ChallengerEquipSuitCom));
        //ui://ChallengerEquipFeed/ChallengerEquipEvolveTipsCom
        UIObjectFactory.SetPackageItemExtension("ui://ChallengerEquipFeed/ChallengerEquipEvolveTipsCom", typeof(ChallengerEquipEvolveTipsCom));
        //ui://ChallengerEquipFeed/ChallengerEquipEvolutionCom
        UIObjectFactory.SetPackageItemExtension("ui://ChallengerEquipFeed/ChallengerEquipEvolutionCom", typeof(ChallengerEquipEvolutionCom));
        //ui://ChallengerEquipFeed/ChallengerEquipListCom
        UIObjectFactory.SetPackageItemExtension("ui://ChallengerEquipFeed/ChallengerEquipListCom",typeof(ChallengerEquipListCom));

        //ui://RewardRecovery/RewardRecoveryItemCom
        UIObjectFactory.SetPackageItemExtension("ui://RewardRecovery/RewardRecoveryItemCom",typeof(RewardRecoveryItemCom));

        //ui://Wardrobe/ComWardrobeAttr
        UIObjectFactory.SetPackageItemExtension("ui://Wardrobe/ComWardrobeAttr",typeof(ComWardrobeAttr));
        //ui://Wardrobe/ComSelectFashion
        UIObjectFactory.SetPackageItemExtension("ui://Wardrobe/ComSelectFashion",typeof(ComSelectFashion));
        //ui://Wardrobe/ComWardrobePreinstall
        UIObjectFactory.SetPackageItemExtension("ui://Wardrobe/ComWardrobePreinstall",typeof(ComWardrobePreinstall));
    }

    /// <summary>
    /// Returns null for any layer not created by Init, which means every layer if Init has not run
    /// yet.
    /// </summary>
    public GComponent GetLayerComponent(UILayerType uType)
    {
        if (_uiLayers.ContainsKey(uType))
        {
            return _uiLayers[uType];
        }

        return null;
    }
    
    /// <summary>
    /// Returns the uniform scale from Init, the same factor CreatePanel applies to each view.
    /// </summary>
    public Vector2 GetUIScale()
    {
        return _uiScale;
    }

    /// <summary>
    /// Puts a panel's view into the layer named by its panelType.uType.
    /// </summary>
    public bool AddChild(UIPanelBase ui)
    {
        GComponent layer = GetLayerComponent(ui.panelType.uType);
        if (layer != null)
        {
            // MainView is recognised by name and put at index 0, so it stays beneath every other
            // panel in its layer.
            if (ui.panelType.name == UIDefine.MainView.name)
            {
                layer.AddChildAt(ui.view, 0);
            }
            else
            {
                layer.AddChild(ui.view);
            }
            return true;
        }

        // False only when the layer is missing; ShowPanel does not check this result.
        return false;
    }
    
    //预加载必需包
    public void PreLoadCorePackages(Action callback)
    {
        Logger.LogDebug("预加载FGUI核心公共包");
        // Audio and Common; Common holds the objMask item that ShowUILockMask creates, so this
        // load has to finish before the lock mask is used.
        LoadPackages(PRELOAD_CORE_PACKAGES_NAME, callback);
    }
    
    //预加载需要包
    public void PreLoadNormalPackages(Action callback = null)
    {
        Logger.LogDebug("预加载FGUI普通公共包");
        // Loads the shared Common* packages; IsPrePkg treats both this list and the core list as
        // preloaded.
        LoadPackages(PRELOAD_NORMAL_PACKAGES_NAME, callback);
    }
    
    //加载包
    public void LoadPackages(List<string> pkgNames, Action callback = null)
    {
        // An empty list calls back at once, on the caller's stack.
        if (pkgNames.Count == 0)
        {
            callback?.Invoke();
            return;
        }

        // The callback fires when the finish count reaches the list size, e.g. three names fire it
        // after the third load reports back. Duplicate names are counted separately, and a load
        // that never reports back means the callback never runs.
        int pkgCount = pkgNames.Count;
        int finishCount = 0;
        Action onPkgFinish = () =>
        {
            finishCount++;
            if (pkgCount == finishCount)
            {
                callback?.Invoke();
            }
        };
        
        for (int i = 0; i < pkgNames.Count; i++)
        {
            // Every request shares one counter through the closure, whatever order the loads
            // finish in.
            UIResManager.LoadUIPackage(pkgNames[i], onPkgFinish);
        }
    }

    /// <summary>
    /// Shows a panel, creating it if needed. needBack records the current Normal panel as the back
    /// target, isHide hides the current Normal panel when a different one opens, hideOthers hides
    /// almost everything instead, and callback joins the panel's showCallback, which runs once
    /// after Show.
    /// </summary>
    public void ShowPanel(UIPanelType panelType, int pageIdx = 0, bool needBack = false, object obj = null, bool isHide = true, bool hideOthers = false, Action callback = null)
    {
        if (DeveloperMode.isEnable)
        {
            Logger.LogDebug($"####打开界面->{panelType.name}");
        }
        //界面都加载之后 打开UI
        Action<UIPanelBase> _DoShowPanel = ui =>
        {
            // Loaded means ready to show. LoadedHide means a HidePanel arrived during loading, so
            // the panel is only marked Loaded and stays hidden. Panels in any other state are left
            // untouched.
            if(ui.panelState == UIPanelState.Loaded)
            {
                // Only Normal-layer panels take part in current-panel tracking and back
                // navigation; panels on other layers are just added and shown.
                if (panelType.uType == UILayerType.Normal)
                {
                    UIPanelBase backUI = null;
                    if (_curPanelCtrl != null)
                    {
                        if (needBack)
                        {
                            backUI = _curPanelCtrl;
                        }

                        // Re-showing the current panel's own type never hides it.
                        if (_curPanelCtrl.panelType != panelType && isHide)
                        {
                            if (hideOthers)
                            {
                                // These four names stay visible when hideOthers is set;
                                // HideAllExclude also keeps its own fixed package and view
                                // exclusions.
                                HashSet<string> _excludePanels = new HashSet<string>(){UIDefine.MainView.name, UIDefine.ChatView.name, UIDefine.LoadingView.name, UIDefine.UserGuideView.name};
                                HideAllExclude(_excludePanels);
                            }
                            else
                            {
                                _curPanelCtrl.HideNoBack();
                            }
                        }
                    }
                    
                    //设置当前面板
                    _curPanelCtrl = ui;
                    // Example: with A current, ShowPanel(B, needBack: true) gives B.lastUICtrl =
                    // A. Showing A again over A, or showing without needBack, leaves lastUICtrl
                    // null.
                    if (backUI != null && _curPanelCtrl.panelType != backUI.panelType)
                    {
                        _curPanelCtrl.lastUICtrl = backUI;
                    }
                    else
                    {
                        _curPanelCtrl.lastUICtrl = null;
                    }
                }

                // Attaches the view and moves the panel to the top of _uiList before Show, so code
                // run from Show already sees it as the top UI.
                AddChild(ui); ///添加UI完成显示
                AddUI(ui);      ///初始化添加层级管理
                ui.Show(pageIdx, obj);
                ui.showCallback?.Invoke();
                // Cleared after the call so each callback added through ShowPanel or CreatePanel
                // fires once.
                ui.showCallback = null;
            }
            else if (ui.panelState == UIPanelState.LoadedHide)
            {
                ui.panelState = UIPanelState.Loaded;
            }
        };

        // A registered panel may still be loading, so its state decides what happens.
        var panel = GetPanel(panelType.name);
        if (panel != null)
        {
            if (callback != null)
            {
                // Added before the state checks, so the callback still runs if the pending load
                // later reaches Show.
                panel.showCallback += callback;
            }
            // A hide queued during loading is cancelled: the state returns to Loading, and the
            // creation path shows the panel once loading ends. Returning here avoids a second show
            // attempt.
            if (panel.panelState == UIPanelState.LoadingHide)
            {
                panel.panelState = UIPanelState.Loading;
                return;
            }
            // For a panel still in Loading or marked NeedDestroy, _DoShowPanel does nothing, and
            // the pending creation decides the outcome.
            _DoShowPanel.Invoke(panel);
            return;
        }

        // The callback is passed down so CreatePanel adds it to the new panel's showCallback;
        // _DoShowPanel runs once the view and its backgrounds are ready.
        CreatePanel(panelType, _DoShowPanel, false, callback);
    }

    /// <summary>
    /// Most recently shown panel still in _uiList, or null when none is.
    /// </summary>
    public UIPanelBase GetTopUI()
    {
        if (_uiList.Count > 0)
        {
            return _uiList[0];
        }
        return null;
    }

    /// <summary>
    /// Moves an existing entry rather than duplicating it, so _uiList stays ordered by last show.
    /// </summary>
    public void AddUI(UIPanelBase uiPanel)
    {
        if (_uiList.Contains(uiPanel))
        {
            _uiList.Remove(uiPanel);
        }

        //置顶
        _uiList.Insert(0, uiPanel);
    }

    /// <summary>
    /// No-op for a panel that was never added.
    /// </summary>
    public void RemoveUI(UIPanelBase uiPanel)
    {
        if (_uiList.Contains(uiPanel))
        {
            _uiList.Remove(uiPanel);
        }
    }

    /// <summary>
    /// True as soon as any panel in _uiList, which holds only panels shown and not yet removed,
    /// passes the layer and full-screen checks below; panels without a panelType are skipped.
    /// </summary>
    public bool CheckMainViewFullCover()
    {
        foreach (var ui in _uiList)
        {
            // This relies on the enum order: only layers strictly between BackGround2 (the main UI layer) and Info count.
            // Full-screen overlays that keep the main view in use, such as chat, guide, team
            // invite and server notice, are left out.
            if (ui.panelType != null && ui.panelType.uType > UILayerType.BackGround2 && ui.panelType.uType < UILayerType.Info
                                     && ui.panelType.fullScreen
                                     && ui.panelType != UIDefine.ChatView
                                     && ui.panelType != UIDefine.UserGuideView
                                     && ui.panelType != UIDefine.TeamInvitePanel
                                     && ui.panelType != UIDefine.ServerNoticeView)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Looks only at the single top entry; if it sits on a layer outside these four, nothing
    /// closes, even if closable panels lie beneath it.
    /// </summary>
    public bool CloseTopUI()
    {
        var topUI = GetTopUI();
        if (topUI != null)
        {
            if (topUI.panelType.uType == UILayerType.Normal || topUI.panelType.uType == UILayerType.Info || topUI.panelType.uType == UILayerType.Tip || topUI.panelType.uType == UILayerType.TipTop)
            {
                // needBack true makes HidePanel call panel.Hide rather than HideNoBack.
                HidePanel(topUI.panelType, true);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// False both for unregistered panels and for registered ones whose view is not visible.
    /// </summary>
    public bool PanelIsShow(UIPanelType panelType)
    {
        var panel = GetPanel(panelType.name);
        return panel != null && panel.visible;
    }

    /// <summary>
    /// A loaded, visible panel is hidden at once. A panel still Loading is marked LoadingHide,
    /// which HideLoadingWait turns into LoadedHide so the pending show is skipped. Any other state
    /// is left as it is.
    /// </summary>
    public void HidePanel(UIPanelType panelType, bool needBack = false)
    {
        Logger.Log("####关闭界面->" + panelType.name);
        var panel = GetPanel(panelType.name);

        if (panel != null)
        {
            if (panel.panelState == UIPanelState.Loaded)
            {
                if (panel.visible)
                {
                    if (needBack)
                    {
                        panel.Hide();
                    }
                    else
                    {
                        panel.HideNoBack();
                    }
                }
            }
            else if (panel.panelState == UIPanelState.Loading)
            {
                panel.panelState = UIPanelState.LoadingHide;
            }
        }
    }

    /// <summary>
    /// Drops the back target of the current panel, so closing it will not reopen the previous one.
    /// </summary>
    public void ClearBackUI()
    {
        if (_curPanelCtrl != null && _curPanelCtrl.lastUICtrl != null)
        {
            _curPanelCtrl.lastUICtrl = null;
        }
    }
    
    /// <summary>
    /// A second registration under the same name is logged and ignored, and the first instance
    /// stays in both collections.
    /// </summary>
    public void AddPanel(string panelName, UIPanelBase panel)
    {
        if (dictAllPanel.ContainsKey(panelName))
        {
            Logger.LogError("panel is already added ->" + panelName);
            return;
        }

        dictAllPanel.Add(panelName, panel);
        panelKeyList.Add(panelName);
    }

    /// <summary>
    /// Removes the name from both collections; the panel object itself is not touched here.
    /// </summary>
    public bool RemovePanel(string panelName)
    {
        if (dictAllPanel.ContainsKey(panelName))
        {
            dictAllPanel.Remove(panelName);
            panelKeyList.Remove(panelName);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Registered panels are returned whatever their load state, so callers must check panelState
    /// or visible.
    /// </summary>
    public UIPanelBase GetPanel(string panelName)
    {
        if (dictAllPanel.ContainsKey(panelName))
        {
            return dictAllPanel[panelName];
        }

        return null;
    }
    
    //检查上一级页面
    public bool CheckNextUI(UIPanelBase uiPanel)
    {
        var panelType = uiPanel.panelType;
        if (panelType != null && panelType.uType == UILayerType.Normal && _curPanelCtrl != null && _curPanelCtrl.panelType == panelType)
        {
            if (_curPanelCtrl.lastUICtrl != null)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Called when a panel closes. If it is the current Normal panel, its back target is shown
    /// again at that panel's curPageIdx, except DailyActivitiesView, which is never reopened this
    /// way.
    /// </summary>
    public void ClosePanel(UIPanelBase uiPanel)
    {
        RemoveUI(uiPanel);
        var panelType = uiPanel.panelType;

        if (panelType != null && panelType.uType == UILayerType.Normal && _curPanelCtrl != null && _curPanelCtrl.panelType == panelType)
        {
            var lastPanel = _curPanelCtrl.lastUICtrl;
            // Cleared before ShowPanel so the reopened panel finds no current panel and does not
            // hide or record the closing one. The reopen passes no needBack, so back navigation is
            // one step deep: after A then B with needBack, closing B reopens A with no back
            // target.
            _curPanelCtrl = null;
            if (lastPanel != null && lastPanel.panelType != UIDefine.DailyActivitiesView)
            {
                ShowPanel(lastPanel.panelType, lastPanel.curPageIdx);
            }
        }
    }
    
    //创建ui实例
    public void CreatePanel(UIPanelType panelType, Action<UIPanelBase> callback, bool async = false, Action showCallback = null)
    {
        // viewClass is resolved with Type.GetType; a name it cannot find is logged and the panel
        // is never registered, so neither callback runs.
        var type = Type.GetType(panelType.viewClass);
        if (type == null)
        {
            Logger.LogError("Can not found classname ->" + panelType.viewClass);
            return;
        }

        // The instance is created and initialised before registration; a type that does not derive
        // from UIPanelBase yields null here and Init then throws.
        UIPanelBase uiPanel = Activator.CreateInstance(type) as UIPanelBase;
        uiPanel.Init(panelType);
        if (showCallback != null)
        {
            uiPanel.showCallback += showCallback; ///UIPanelBase中也会执行
        }
        
        // Registered before any loading so GetPanel, HidePanel, ShowPanel and the HideAll variants
        // can find and mark the panel while its packages are still loading.
        AddPanel(panelType.name, uiPanel);
        ShowLoadingWait();
        
        //UIPackage对象创建成功的回调
        UIPackage.CreateObjectCallback onCreateObject = view =>
        {
            // HideAll-style calls mark panels that are not yet loaded as NeedDestroy; this check,
            // made again after the package load, destroys such a panel instead of building it and
            // skips the callback.
            if (uiPanel.panelState == UIPanelState.NeedDestroy)
            {
                DestroyPanel(panelType);
                return;
            }
            
            // On a null view the panel stays registered in its current state and callback is never
            // invoked.
            if (view == null)
            {
                Logger.LogError("view is null -> " + panelType.name);
                return;
            }
            
            // Full-screen views are sized in design units so that after scaling they cover the
            // screen, e.g. 1600x1200 at scale 0.833 gives a 1920x1440 view that displays at
            // 1600x1200.
            view.scale = _uiScale;
            if (panelType.fullScreen)
            {
                view.width = GRoot.inst.width / _uiScale.x;
                view.height = GRoot.inst.height / _uiScale.y;
            }
            
            uiPanel.Awake(view.asCom);

            //自定义全屏背景图加载
            if (uiPanel.dictImgBgs.Count > 0)
            {
                // Each background texture request bumps a shared counter, and only the last
                // completion clears the loading state and calls back; the loaded textures are not
                // used here.
                int loadedCount = 0;
                foreach (var kv in uiPanel.dictImgBgs)
                {
                    MonoSingleton<ResourcesManager>.Instance.LoadAsync<Texture2D>(kv.Value, (tex) =>
                    {
                        loadedCount++;
                        if (loadedCount >= uiPanel.dictImgBgs.Count)
                        {
                            HideLoadingWait(uiPanel);
                            callback.Invoke(uiPanel);
                        }
                    });
                }
            }
            else
            {
                // With no backgrounds to load, the state is updated and the callback is invoked
                // right after Awake.
                HideLoadingWait(uiPanel);
                callback.Invoke(uiPanel);
            }
        };

        // ShowPanel always passes async false, so the view it asks for is built synchronously once
        // the packages are loaded.
        Action onPackageCreate = () =>
        {
            if (DeveloperMode.isEnable)
            {
                Logger.LogDebug($"####创建界面->{panelType.name}");
            }
            if (async)
            {
                UIPackage.CreateObjectAsync(panelType.pkgName, panelType.name, onCreateObject); //异步创建对象
            }
            else
            {
                var view = UIPackage.CreateObject(panelType.pkgName, panelType.name);
                onCreateObject.Invoke(view);
            }
        };
        // Main package first, then each dependency; LoadPackages waits for all of them, duplicates
        // included.
        List<string> pkgNames = new List<string>();
        pkgNames.Add(panelType.pkgName);
        for (int i = 0; i < panelType.depPkgNames.Count; i++)
        {
            pkgNames.Add(panelType.depPkgNames[i]);
        }
        // Runs once every package has reported back.
        LoadPackages(pkgNames, () =>
        {
            //加载组件包完成回调
            if (uiPanel.panelState == UIPanelState.NeedDestroy)
            {
                DestroyPanel(panelType);
                return;
            }
            onPackageCreate.Invoke();
        });
    }

    /// <summary>
    /// Lets the panel release its own resources, then removes it from the registry so the next
    /// ShowPanel creates a new instance.
    /// </summary>
    public void DestroyPanel(string name)
    {
        var panel = GetPanel(name);
        if (panel != null)
        {
            panel.Destroy();  //由panel 回收view
            RemovePanel(name);
        }
    }

    /// <summary>
    /// Same as the name overload, keyed by panelType.name.
    /// </summary>
    public void DestroyPanel(UIPanelType panelType)
    {
        var panel = GetPanel(panelType.name);
        if (panel != null)
        {
            panel.Destroy();
            RemovePanel(panelType.name);
        }
    }
    
    public void ShowLoadingWait()
    {
    }

    //隐藏菊花图标
    public void HideLoadingWait(UIPanelBase uiPanel)
    {
        // Ends loading: LoadingHide becomes LoadedHide, anything else becomes Loaded. This runs
        // just before the create callback, so _DoShowPanel can then tell a normal load from one
        // that was hidden meanwhile.
        if (uiPanel != null)
        {
            if (uiPanel.panelState == UIPanelState.LoadingHide)
            {
                uiPanel.panelState = UIPanelState.LoadedHide;
            }
            else
            {
                uiPanel.panelState = UIPanelState.Loaded;
            }
        }
    }

    /// <summary>
    /// 是否是预加载的文件包
    /// </summary>
    /// <param name="pkgName"></param>
    /// <returns></returns>
    public bool IsPrePkg(string pkgName)
    {
        // True when the name is in either preload list.
        if (PRELOAD_CORE_PACKAGES_NAME.Contains(pkgName) || PRELOAD_NORMAL_PACKAGES_NAME.Contains(pkgName))
        {
            return true;
        }

        return false;
    }

    //卸载当前场景所有UI资源 卸载所有界面 player对象创建slate事件 会调用主界面的展示显示
    public void UnLoadAll()
    {
        // Removes and disposes every child of GRoot, including the layers built in Init and the
        // panels inside them.
        GRoot.inst.RemoveChildren(0, -1, true);
        //释放UI所有资源，包括预加载的公共包
        UIPackage.RemoveAllPackages();
    }
    
    /// <summary>
    /// Unloads the UI first, then empties every collection and the messenger, and only then
    /// disposes GRoot and Stage.
    /// </summary>
    public override void Dispose()
    {
        Logger.Log("#### UIMgr.Dispose");
        UnLoadAll();
        _curPanelCtrl = null;
        _uiLayers.Clear();
        dictAllPanel.Clear();
        panelKeyList.Clear();
        _uiList.Clear();
        _uiMessager.RemoveAll();
        GRoot.inst.Dispose();
        Stage.inst.Dispose();
    }
    #region UILock

    /// <summary>
    /// One pending lock per key, holding the timer that releases the key by itself after its
    /// timeout.
    /// </summary>
    private class UILockInfo
    {
        public string lockKey;
        public Timer autoHideTimer;
        public Action autoHideAction;

        public UILockInfo(string key, float timeOut, Action hideAction)
        {
            this.lockKey = key;
            SetInfo(timeOut, hideAction);
        }

        public void SetInfo(float timeOut, Action hideAction)
        {
            // Timeouts are clamped to at least 0.1 seconds, so 0 or a negative value becomes 0.1.
            timeOut = Math.Max(0.1f, timeOut);
            // Stops any earlier timer first, so calling again for a held key restarts the
            // countdown and replaces the earlier hide action.
            autoHideTimer?.Stop();
            autoHideAction = hideAction;
            autoHideTimer = Singleton<TimeManager>.Instance.DelayDoByTime(timeOut, () =>
            {
                // On timeout the key is released through the manager, which also drops this entry
                // and may hide the mask, and only then does the hide action run.
                MonoSingleton<UIMgr>.Instance.HideUILockMask(lockKey);
                autoHideAction?.Invoke();
            });
        }

        /// <summary>
        /// Stops the timer without running the hide action.
        /// </summary>
        public void Stop()
        {
            autoHideTimer?.Stop();
            autoHideTimer = null;
        }
    }

    /// <summary>
    /// One mask component, created on first use and shared by all lock keys.
    /// </summary>
    private GComponent _comMask;

    /// <summary>
    /// Held lock keys; the mask stays visible while this map is not empty.
    /// </summary>
    private Dictionary<string, UILockInfo> _dictLockInfo = new Dictionary<string, UILockInfo>();

    /// <summary>
    /// Shows the shared mask under key and releases that key automatically after timeOut seconds.
    /// The first call builds the mask from the Common package and places it at index 0 of the Top
    /// layer.
    /// </summary>
    public void ShowUILockMask(string key, float timeOut = 1f, Action funcAutoHide = null)
    {
        if (_comMask == null)
        {
            _comMask = UIPackage.CreateObject("Common", "objMask").asCom;
            _comMask.GetChild("mask").asGraph.color = Color.clear;
            // 5000 larger than GRoot in each dimension and centred, e.g. 6920x6080 for a 1920x1080
            // root, so it overhangs every edge by 2500; the Size relation keeps that margin when
            // GRoot resizes.
            _comMask.SetSize(GRoot.inst.width + 5000, GRoot.inst.height + 5000);
            _comMask.AddRelation(GRoot.inst, RelationType.Size);
            MonoSingleton<UIMgr>.Instance.GetLayerComponent(UILayerType.Top).AddChildAt(_comMask,0);
            _comMask.Center();
        }

        _comMask.visible = true;
        // A key already held only gets its timer restarted and its hide action replaced.
        if (_dictLockInfo.TryGetValue(key, out UILockInfo lockInfo))
        {
            lockInfo.SetInfo(timeOut, funcAutoHide);
        }
        else
        {
            lockInfo = new UILockInfo(key, timeOut, funcAutoHide);
            _dictLockInfo.Add(key, lockInfo);
        }
    }

    /// <summary>
    /// Releases one key. The mask is hidden only once no key remains, so with keys "a" and "b"
    /// held, releasing "a" leaves it visible. An unknown key changes nothing but still triggers the
    /// empty check.
    /// </summary>
    public void HideUILockMask(string key)
    {
        if (_dictLockInfo.TryGetValue(key, out UILockInfo lockInfo))
        {
            lockInfo.Stop();
            _dictLockInfo.Remove(key);
        }

        if (_dictLockInfo.Count == 0 && _comMask != null)
        {
            _comMask.visible = false;
        }
    }

    /// <summary>
    /// True while the key is held, i.e. until it is released or its timer fires.
    /// </summary>
    public bool IsShowUILockMaskByKey(string key)
    {
        return _dictLockInfo.ContainsKey(key);
    }

    /// <summary>
    /// Stops every timer without running any hide action, empties the map and hides the mask.
    /// </summary>
    public void HideUILockMaskAll()
    {
        foreach (var kv in _dictLockInfo)
        {
            kv.Value.Stop();
        }

        _dictLockInfo.Clear();
        if (_comMask != null)
        {
            _comMask.visible = false;
        }
    }

    /// <summary>
    /// Panels from these packages are skipped by all three HideAll variants.
    /// </summary>
    private static readonly HashSet<string> _hsNoHidePackageName = new HashSet<string>()
    {
        "GM", "Loading", "ServerNotice"
    };

    /// <summary>
    /// Panels with these view names are skipped by HideAllExclude and HideAllByUIType, and by
    /// HideAll unless isExceptNoHideView is false.
    /// </summary>
    private static readonly HashSet<string> _hsNoHideViewName = new HashSet<string>()
    {
        "CommonCheckView"
    };

    /// <summary>
    /// excludePanels is compared with registry keys, i.e. panel names. Panels that have not
    /// finished loading are marked NeedDestroy, so CreatePanel destroys them when their load ends
    /// instead of showing them.
    /// </summary>
    public void HideAllExclude(HashSet<string> excludePanels)
    {
        List<UIPanelBase> panelsToHide = new List<UIPanelBase>();
        foreach (var p in dictAllPanel)
        {
            if (!_hsNoHidePackageName.Contains(p.Value.panelType.pkgName) && !_hsNoHideViewName.Contains(p.Value.panelType.name)
                                                                          && !excludePanels.Contains(p.Key))
            {
                if (p.Value.panelState != UIPanelState.Loaded)
                {
                    p.Value.panelState = UIPanelState.NeedDestroy;
                }
                else
                {
                    if (p.Value.view == null)
                    {
                        Logger.LogDebugColor(p.Key + "'s view is null", "#00ffff");
                    }
                    else
                    {
                        panelsToHide.Add(p.Value);
                    }
                }
            }
        }
        
        // Hiding happens after the scan, so dictAllPanel is not being enumerated while HideNoBack
        // runs; panels whose view is not visible are skipped.
        for (int i = 0; i < panelsToHide.Count; i++)
        {
            if (panelsToHide[i].view != null && panelsToHide[i].view.visible)
            {
                panelsToHide[i].HideNoBack();
            }
        }
    }

    /// <summary>
    /// Like HideAllExclude but driven by flags: isExceptMainView keeps both MainView and ChatView
    /// by literal name, isExceptTipLine keeps CommonTipLineView, and isExceptNoHideView decides
    /// whether CommonCheckView survives.
    /// </summary>
    public void HideAll(bool isExceptMainView = false, bool isExceptTipLine = false, bool isExceptNoHideView = true)
    {
        List<UIPanelBase> panelsToHide = new List<UIPanelBase>();
        foreach (var p in dictAllPanel) 
        {
            if (!_hsNoHidePackageName.Contains(p.Value.panelType.pkgName))
            {
                if (isExceptNoHideView && _hsNoHideViewName.Contains(p.Value.panelType.name))
                {
                    continue;
                }
                if (isExceptMainView && p.Value.panelType.name == "MainView")
                {
                    continue;
                }
                if (isExceptMainView && p.Value.panelType.name == "ChatView")
                {
                    continue;
                }
                if (isExceptTipLine && p.Value.panelType.name == "CommonTipLineView")
                {
                    continue;
                }
                //没加载完成先加入隐藏界面表
                if (p.Value.panelState != UIPanelState.Loaded)
                {
                    p.Value.panelState = UIPanelState.NeedDestroy;
                }
                else
                {
                    if (p.Value.view == null)
                    {
                        Logger.LogDebugColor(p.Key + "'s view is null", "#00ffff");
                    }
                    else
                    {
                        panelsToHide.Add(p.Value);
                    }
                }
            }
        }
        
        for (int i = 0; i < panelsToHide.Count; i++)
        {
            if (panelsToHide[i].view != null && panelsToHide[i].view.visible)
            {
                panelsToHide[i].HideNoBack();
            }
        }
    }


    #endregion

    /// <summary>
    /// 行为可控唯一hide触发入口
    /// </summary>
    /// <param name="uILayerType"></param>
    /// <param name="ignore">传panel是带后缀的名字(UIDefine)</param>
    public void HideAllByUIType(UILayerType uILayerType, string[] ignore = null)
    {
        // Limited to panels on one layer; ignore is matched against registry keys with LINQ
        // Contains, and the same NeedDestroy marking and deferred hiding as HideAll apply.
        List<UIPanelBase> panelsToHide = new List<UIPanelBase>();
        foreach (var p in dictAllPanel)
        {
            if (p.Value.panelType.uType != uILayerType)
            {
                continue;
            }
            if (!_hsNoHidePackageName.Contains(p.Value.panelType.pkgName) && !_hsNoHideViewName.Contains(p.Value.panelType.name))
            {
                if (ignore != null && ignore.Contains(p.Key))
                {
                    continue;
                }
                //没加载完成先加入隐藏界面表
                if (p.Value.panelState != UIPanelState.Loaded)
                {
                    p.Value.panelState = UIPanelState.NeedDestroy;
                }
                else
                {
                    if (p.Value.view == null)
                    {
                        Logger.LogDebugColor(p.Key + "'s view is null", "#00ffff");
                    }
                    else
                    {
                        panelsToHide.Add(p.Value);
                    }
                }
            }
        }
        // Hidden after the scan, so dictAllPanel is not being enumerated while HideNoBack runs.
        for (int i = 0; i < panelsToHide.Count; i++)
        {
            if (panelsToHide[i].view != null && panelsToHide[i].view.visible)
            {
                panelsToHide[i].HideNoBack();
            }
        }
    }
}

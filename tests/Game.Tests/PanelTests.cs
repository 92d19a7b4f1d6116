/*
 * Opens every panel declared as a public static UIPanelType property of UIDefine through
 * UIMgr.ShowPanel, inside a game world built by World.Enter plus the server pushes that several
 * panels read. Each panel gets a fresh argument from its Params factory, or null, and panels
 * listed in Skipped are left out. Open runs frames until loading ends, then checks that the panel
 * was created, is shown, and that every field of its "Mid" binding class is non-null. It captures
 * stderr so that logged exceptions count, then hides the panel and destroys it if this call
 * created it. At the end the login view is reopened, every panel made during the test is torn
 * down, and all failures are reported in one assertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 不能在此端到端驱动的界面：代码完整且接上——UIDefine 的每个界面经 UIMgr.ShowPanel 打开，
    /// 包里有它，Mid 绑定找到每个子元件。
    /// </summary>
    public class PanelTests
    {
        /// <summary>不能在此打开的界面及原因（要世界：场景、主角之外的数据、美术、打开者的参数）。</summary>
        private static readonly Dictionary<string, string> Skipped = new Dictionary<string, string>();

        /// <summary>
        /// Field initializers run before this body, so Skipped and Params already exist when Skip
        /// adds to them. A name added twice would make Dictionary.Add throw, and the type would
        /// then fail to initialize for every test in the class.
        /// </summary>
        static PanelTests()
        {
            // The names argument is split on single spaces, so one reason can cover several
            // panels; each call here passes one name.
            Skip("closes itself when its video ends: the art is a blank clip of no length (LoginTests see it open and close)",
                "CommonVideoView");
            Skip("closes itself while the hero lives (the server's death push opens it: WorldJobsTests.TargetAttackDamageDeathAndRevive)",
                "ReliveView");
        }

        /// <summary>打开者传给界面的参数（界面名 → 参数），如打开者那样。</summary>
        private static readonly Dictionary<string, Func<object>> Params = new Dictionary<string, Func<object>>
        {
            // LoginView 和设置的公告按钮（ToolManager.ShowNotice）
            { "CommonNoticeView", () => new UIParamNotice(true, "", new List<string> { "公告" }, new List<string> { "本地服务器" }) },
            // 背包格子的点按（ToolManager.ShowItemTip）、道具提示的使用（ToolManager.ShowNumSelect）、确认框与数量输入（ToolManager.ShowCheck、ShowNumInput）
            { "TipsItemView", () => new ParamTipsItemView(ItemEquipTipSource.Preview, 10001) },
            { "CommonNumSelectView", () => new ParamCommonNumSelectView(5, n => { }, 5) },
            { "CommonCheckView", () => new UIParamTipCheck("", "确认", null, null, UIParamTipCheck.CtType.OkAndCancel) },
            { "CommonCountInputView", () => new ParamCommonCountInputView(n => { }) },
            // 新装备的快捷穿戴（ItemModel 把背包里新得的装备交给它）
            { "TipsQuickEquipWearView", () => new ItemPropertyData(new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty> { new NetCmd.PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = 20001 } }, 900) },
            // 坐骑开发页的培养按钮（RidingDevelopmentSubView）：坐骑号
            { "RidingTrainingView", () => 1 },
            // 翅膀开发页的培养按钮（WingDevelopmentSubView）：翅膀号
            { "WingTrainingView", () => 11 },
            // ChatView 的表情按钮、ChatModule.AddHorseRaceLamp、榜单奖励（RankingListDB 的 RewardID）、TeamJoinItem 的有密码队伍
            { "ChatEmojiView", () => new ParamChatEmojiShow { size = 56, callBack = text => { } } },
            { "ServerNoticeView", () => new ChatModel.HorseRaceLampData { type = ChatModel.EnumHorseRaceLampType.Normal, text = "公告" } },
            { "RankingRewardView", () => new ParamRankingRewardView(1) },
            // 世界地图上点一个地图点（MapWorldPointCom）：去那张图
            { "MapGotoView", () => new WorldGoToData(meta => { }, () => { }, null, "", "野外") },
            // 地图上点分享位置（MapItemCom）：点的位置；领土图的提示（MapModel 进领土图时）：领土的主人
            { "MapSharePosView", () => new UnityEngine.Vector3(10f, 1f, 20f) },
            // 领土信息页的增益按钮（TerriMyInfoView、TerriTheirInfoView、TerriKaiHuangInfoView）：所选领土的 TerritoryDB 行
            { "MapTerriBuffView", () => Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, TerritoryDao.ConvertKey(1, 1)) },
            // 聊天里领地战战绩的分享链接（ToolManager 把链接拆成 ParmTerriWarShare）
            { "TerritoryWarShareView", () => new ParmTerriWarShare { playerName = "me", guildName = "凤阁", terriId = 2, result = 1, killNum = 3, pvpScore = 50, killScore = 10 } },
            { "TipsTerriMapView", () => new NetCmd.TerritoryInfo { OwnerId = 1, OwnerName = "行会", Flag = 1, FlagColor = 1 } },
            { "TeamApplyEnterPanel", () => new Module.Team.TeamSampleInfo { Id = 1, Pwd = "1", Members = new List<Module.Team.SampleMemberInfo>() } },
            // 符文位上的符文（RuneIcon 的点按）与符文提示的升级（RuneTipCom）
            { "TipsRuneView", () => new ParamTipsRuneView(ItemEquipTipSource.Preview, 31001) },
            // 符文合成界面的概率说明（RuneCompoundView 传所选等级的 RuneCompositeDB 行）
            { "RuneCompoundInfoView", () => Singleton<DaoManager>.Instance.Query(DBName.RuneCompositeDB, 1) },
            { "RuneUpgradeView", () => new RuneUpLvData { mTab = 1, mPos = 0, mRuneUnit = new NetCmd.RuneUnit { Idx = 31001, Level = 1 } } },
            // 翅膀光辉页的培养按钮（WingLusterView）：光辉号
            { "WingLusterTrainingView", () => 101 },
            // 宠物进化页的主宠位（PetEvolveView）：选择类型与已选的宠物
            { "PetSelectionView", () => new GameData { ["type"] = PetSelectionViewType.MainPet } },
            // 主界面按钮的跳转（InterfaceJumpManager.ShowUIByNameParam 传参数表）；商城格子的兑换按钮（StoreItemCom）
            { "PrivilegeView", () => new GameData() },
            // 宝箱工坊页的加速按钮（TreasureBoxTab）：宝箱类型
            { "TreasureBoxSpeedView", () => 1 },
            { "CommonItemBuyView", () => new Module.Guild.ItemBuyInfo { limitType = EnumLimitBuyType.WeekLimit, maxNum = 3, shopType = ShopType.Store, shopId = 801, currencyId = 1, price = 10, goodsItemId = 10001, goodsItemCount = 1 } },
            // 纹饰、守护界面点一个位（OrnamentView、GuardView）：位号和界面的 dot1 加载器
            { "OrnamentSelEquipView", () => new GameData { ["slot"] = 1, ["dot1"] = new FairyGUI.GLoader() } },
            { "GuardSelEquipView", () => new GameData { ["slot"] = 1, ["dot1"] = new FairyGUI.GLoader() } },
            // 玩家名片的查看（ChatTipPlayerView）：CharModule 从服务器的角色信息建的玩家详情
            { "BagOtherPlayerInfoView", () => new Module.Info.PlayerDetailInfo
                {
                    playerName = "bob", playerId = "77", playerData = new PlayerPropertyData(World.Props(40), 77),
                    playerEquipData = new Dictionary<int, ItemPropertyData>(), playerOrnamentEquipData = new Dictionary<int, ItemPropertyData>(),
                    playerGuardEquipData = new Dictionary<int, ItemPropertyData>(), playerGoldEquipData = new Dictionary<int, ItemPropertyData>(),
                    playerChallengerEquipData = new Dictionary<int, ItemPropertyData>(), playerGoldEguipStrengThenLevel = new Dictionary<int, int>(),
                    playerChallengerEguipStrengThenLevel = new Dictionary<int, int>(),
                } },
            // 金装：觉醒页的幻化按钮（GoldEquipAwakenView 传装备的阶）、精炼页的确认框（GoldEquipRefineView.ShowCheck）、进阶解锁成功（GoldEquipModel 传新装备）
            { "AwakenIllusionView", () => 1 },
            { "GoldEquipCheckView", () => new UIParamTipCheck("", "确认", null, null, UIParamTipCheck.CtType.OkAndCancel) },
            { "GoldEquipEvolveResultView", () => new ItemPropertyData(new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty> { new NetCmd.PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = 23001 } }, 960) },
            // 挑战者装备：觉醒页的幻化按钮（ChallengerEquipAwakenView 传装备的阶）、精炼页的确认框（ChallengerEquipRefineView.ShowCheck）、进阶成功（ChallengerEquipModel 传新装备）
            { "ChallengerEquipAwakenIllusionView", () => 1 },
            { "ChallengerEquipCheckView", () => new UIParamTipCheck("", "确认", null, null, UIParamTipCheck.CtType.OkAndCancel) },
            { "ChallengerEquipEvolveResultView", () => new ItemPropertyData(new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty> { new NetCmd.PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = 23101 } }, 970) },
            // 碎片镶嵌页（FragmentInlayAddSubView）：点锁着的下一个孔（孔的配置与装备位）、点等级（当前类型）；合成页的概率说明（FragmentInlaySynSubView 传所选等级的 FragmentCompositeDB 行）
            { "FragmentInlayUnlockView", () => new GameData { ["fragmentHoleMeta"] = Singleton<DaoManager>.Instance.Query(DBName.FragmentHoleDB, FragmentHoleDao.ConvertId(1, 2)), ["equipType"] = EnumEquipPos.Helm } },
            { "FragmentInlayLevelView", () => FragmentInlayModel.PosType.Equip },
            { "FragmentInlaySynInfoView", () => Singleton<DaoManager>.Instance.Query(DBName.FragmentCompositeDB, FragmentCompositeDao.ConvertId(1, 1)) },
            // 功能开放时的提示（FunOpenManager 传开放的 FunctionUnlockDB 行）、引导触发（UserGuideModule 传引导号、它的步骤与触发类型）
            { "FunOpenTipView", () => Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)EnumFunctionId.DailyActivities) },
            { "UserGuideView", () => new UserGuideOpenParm(1, (Singleton<DaoManager>.Instance.GetDao(DBName.UserGuideDB) as UserGuideDao).GetGuideLines(1), GuideTriggerType.TaskAccept) },
            // 开发者模式的 @openGM（ChatModule.DoGMCode）：日志组收起
            { "GMLogView", () => false },
            // 选角界面的删除按钮（SelectRoleView.OnClickDelete）：所选序号与角色
            { "DeleteRoleView", () => new ParamDeleteRoleView(0, new RoleData { _szRoleName = "me", _wLevel = 1, _byJob = 1, _bySex = 1 }) },
            // 属性名的点按（ToolManager.ShowDescription、BagAttrSubView）：标题、说明、点中的元件、宽度
            { "TipsDesView", () => new object[] { "力量", "说明", null, 317 } },
            // 输入提示框：代码里没有打开者，按它的参数类 ParamInputAlert
            { "CommonInputAlertView", () => new ParamInputAlert { titleStr = "", desStr = "", limitCount = 10, callBack = (type, text) => { } } },
            // 魔盒的自选奖励（MagicBoxItemCom → ToolManager.ShowCommonSelectItemView）：可选道具，已选的不可再选
            { "CommonSelectItemView", () => new CommonSelectItemViewParam { title = "", des_1 = "", des_2 = "", itemInfoList = new List<ItemInfo> { new ItemInfo(10001, 1, true, true), new ItemInfo(10002, 1, true, true) }, disableIndex = new List<int> { 0 }, callBack = (type, index) => { } } },
            // 帮助按钮（ToolManager.ShowInterfaceHelpById）：说明、标题、居中
            { "CommonTipsView", () => ("说明", "", true) },
            // 他人属性页的属性点按（BagOtherAttrSubView.OnClickAttrItem）：属性号
            { "TipsAttrDetailedView", () => PropCode.Attr_PhysicalAttack },
            // 宠物阵型页（PetFormationView）：阵眼升级按钮的位置、主宠位的点按（类型 0、位置、位上的宠物）
            { "PetFormationEyeUpView", () => 1 },
            { "PetInstallTipsView", () => (0, 1, Pet()) },
            // 宠物升阶页的技能点按（PetGrowUpStageCom）：技能与宠物
            { "PetSkillUpView", () => (new PetSkillData(5001, 1) { index = 1 }, Pet()) },
            // 宠物进化页的材料位（PetEvolveView）：主宠、0、PetEvolveDB 的 Consume、排除的与已选的宠物
            { "PetStageSelView", () => (Pet(), 0, new List<int> { 1, 1, 1 }, new List<uint>(), new List<uint>()) },
            // 宠物图鉴页的预览按钮（PetBookSubView）：那只宠物的 PetDB 行
            { "PetBookPreviewView", () => Singleton<DaoManager>.Instance.Query(DBName.PetDB, 101) },
            // 点翅膀祭坛 NPC（NpcModule）：NPC 的号
            { "WingAltarView", () => 20002 },
            // 自选礼包的使用（ItemTipCom 把背包里的礼包交给它）
            { "TipsSelfSelectView", () => new ItemPropertyData(new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty> { new NetCmd.PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = 10005 }, new NetCmd.PerProperty { ProperCode = (int)PropCode.Attr_Dura, IntValue = 1 } }, 990) },
            // 拼单商城的结算按钮（PddShopView.OnClickSettlement）：货币类型与所选货品
            { "PddShopSettleMentView", () => new PddShopSettleMentParam { shopType = PddShopType.Voucher, selectedGoodsList = new List<SelectedGoodsInfo> { new SelectedGoodsInfo { goodsId = 1, selectedNum = 1, price = 10, itemId = 10001, goodsNum = 1 } } } },
            // 聊天行的头像（CommonPlayerHeadCom → ToolManager.ShowPlayerTips；拉黑或跨服查看时开操作框）：那行的发送者
            { "ChatTipPlayerView", () => new PlayerInfo { job = EnumJob.Berserker, sex = EnumSex.Boy, playerName = "bob", level = 40, playerId = "77" } },
            { "ChatTipPlayerOptView", () => new PlayerInfo { job = EnumJob.Berserker, sex = EnumSex.Boy, playerName = "bob", playerId = "77" } },
            // 行会副本：地图上点一个位置发指令（MapItemCom）、副本结算（DungeonModel.OnGuildDungeonOver）、聊天里的战绩分享（ToolManager.OnGuildDunegonShare）、议事厅点一个增益（GuildChamberView）
            { "GuildDungeonInputView", () => new UnityEngine.Vector3(10f, 1f, 20f) },
            { "GuildDungeonResultView", () => new ParmGuildDungeonResult { isWin = 0, hurtList = new List<NetCmd.DuplicationHurt> { new NetCmd.DuplicationHurt { PlayerName = "me", Hurt = 100 } }, dupName = "行会副本", isGuildDungeon = 1 } },
            { "GuildDungeonShareView", () => new ParmGuildDungeonShare { isWin = 1, guildName = "凤阁", dupName = "行会副本", playerName = "me", myHurt = 100, myRank = 1, isGuildDup = 1 } },
            { "GuildSkillTipView", () => new GameData { ["isBuff"] = true, ["buffId"] = 101 } },
            // 幸运宾果开奖（LuckyBingoView.OnBingoAward）：抽中格子的号码与奖励
            { "LuckyBingoRewardView", () => new ParamLuckyBingoRewardView(new List<int> { 7 }, new List<ItemInfo> { new ItemInfo(10001, 1) }) },
            // 拼单领券转盘停下（PddShopGetCouponView.Settlement）：服务器给的券号
            { "PddShopTurnRewardView", () => 1u },
            // 淘淘乐点一个罐子（TaoTaoLeView.OnClickLoaderBox1）：罐子的加载器与它的奖励
            { "TaoTaoLeBoxRewardsView", () => (new FairyGUI.GLoader(), new List<TaoTaoLeView.DataForRewardPool> { new TaoTaoLeView.DataForRewardPool(1, 10001, 3, 1, false) }) },
            // 副本详情的挑战券加号（DungeonDetailView）：这个副本的挑战券的 ItemDB 行；队伍的准备确认（DungeonModule 收到 S_NEWTEAM_AGREEDMREQ）：副本号与队员
            { "DungeonAddTimesView", () => Singleton<DaoManager>.Instance.Query(DBName.ItemDB, 20101) },
            { "DungeonReadyView", () => (101u, Singleton<TeamModel>.Instance.GetTeamMebs()) },
            // 副本结算（DungeonModel 收到 S_DUPLICATE_SETTLEMENT，副本显示统计）：结算、各项总数（至少 1）、最高者的序号、关上后的回调
            { "DungeonRecordView", () => new System.Collections.Hashtable
                {
                    ["proto"] = new NetCmd.DuplicationSettlement { DmID = 101, Time = 95000 }, ["totalHurt"] = 1L, ["totalBeHurt"] = 1L, ["totalTreatment"] = 1L,
                    ["maxIndexHurt"] = -1, ["maxIndexBrHurt"] = -1, ["maxIndexTreatment"] = -1, ["closeCallback"] = null,
                } },
            // 征服界面的藏宝图（ACView.OnClickMapItem）：章节与收集类型；奖励预览（ACView.OnClickBtnPreview）：章节号
            { "ACCollectView", () => new ACCollectShowParam { chapter = 1, collectType = ACTargetType.CollectTreasureMap } },
            { "ACRewardView", () => 1 },
            // 要塞排行的奖励预览（ChallengerRankView → ChallengerModel.ShowRankReWardUI）；锦标赛排行的奖励预览（ChampionshipsRankView）：所在页
            { "ChallengerRewardView", () => new GameData { ["reward"] = EnumChallengerRewardsType.PlayerRank } },
            { "ChampionshipsRewardView", () => EnumCtRankType.score },
            // 勋章天赋页点一个天赋（SeasonMedalTalentSubView）：它的 TalentDB 行
            { "SeasonMedalSkillView", () => Singleton<DaoManager>.Instance.Query(DBName.TalentDB, 1) },
            // 赛季结算页的奖励预览（SeasonJieSuanSubView.OnClickPreview）：所选的榜
            { "SeasonRankRewardView", () => RankType.SeasonGuild },
            // 服务器的 NPC 对话（NpcModule.OnNpcTell 把它拆成 NpcTellnfo）；世界地图上有两张图的点（MapWorldPointCom 传它的 WorldMapData）
            { "DialogView", () =>
                {
                    // The module's own parser splits the raw talk into the chat text and the
                    // command list, so sCmd has the same shape NpcModule builds, not a hand-made
                    // list.
                    Singleton<NpcModule>.Instance.ParseNpcTellInfo("欢迎光临\n@商店:npcshop&1\n@离开:exit", out string chat, out var cmds);
                    // objId 702 and npcId "20001" match the NPC that the test pushes with
                    // OBJ_APPEAR, so the dialog's lookup for that object finds a live entity.
                    return new Module.NpcTellnfo { objId = 702, npcId = "20001", npcName = "杂货商人", chat = chat, sCmd = cmds };
                } },
            { "MapGotoListView", () => new WorldGoToData(meta => { }, () => { }, Singleton<MapModel>.Instance.GetWorldMapMetas().Find(d => d.mates.Count > 1)) },
            // 领地战结算（TerritoryModel 收到 S_TERRITORY_WAR_SETTLEMENT）：服务器的结算
            { "TerritoryWarResultView", () => new NetCmd.TerritoryWarSettlement { TerritoryId = 2, Result = 1, MyKillNum = 3, MyKillScore = 10 } },
            // 背包里点一件装备（ToolManager.ShowItemTip）：装备提示
            { "TipsEquipView", () => new ParamTipsEquipView(ItemEquipTipSource.Preview, 20001) },
            // 守护、纹饰界面的合成按钮（GuardView、OrnamentView）：所选位号（从 1 起）
            { "GuardCompoundView", () => 1 },
            { "OrnamentCompoundView", () => 1 },
            // 加点界面分配属性点（SkillAddAttrView）：属性号 → 分配的点数
            { "SkillAttrMsgView", () => new Dictionary<int, int> { [(int)Constant.attrPropCodes[0]] = 2 } },
            // 战力变化（ToolManager.ShowFightChange）：原战力与新战力
            { "TipsScoreChange", () => (100, 120) },
            // 宝箱预览：代码里没有打开者，按它的参数类 TipsBoxPreviewParam（直接给的奖励）
            { "TipsBoxPreview", () => new TipsBoxPreviewParam { items = new List<ItemInfo> { new ItemInfo(10001, 1), new ItemInfo(10002, 1) } } },
            // 主界面头像下的增益图标（MainBuffItemCom 的点按）：图标所在的列表与主角
            { "TipsBuffView", () => (UIMgr.Instance.GetPanel(UIDefine.MainView.name).view.GetChild("objRoleInfo").asCom.GetChild("myBuff").asCom.GetChild("lsitBuffFixed").asCom, CharManager.Instance.GetHeroAgent()) },
            // 得到奖励（ToolManager.ShowItemReward）：奖励交给 ItemModel 的队列，界面不带参数打开
            { "TipsRewardView", () => { ItemModel.Instance.AddRewardShow(new ParamTipsRewardView("", new List<ItemInfo> { new ItemInfo(10001, 1), new ItemInfo(10002, 1) })); return null; } },
            // 碎片镶嵌页点已解锁的空孔（FragmentInlayAddSubView）：孔的配置与装备位
            { "FragmentInlaySelectedView", () => new GameData { ["fragmentHoleMeta"] = Singleton<DaoManager>.Instance.Query(DBName.FragmentHoleDB, FragmentHoleDao.ConvertId(1, 1)), ["equipType"] = EnumEquipPos.Helm } },
            // 充值活动界面的页签（RechargeActivityView 把所选的功能号交给页）
            { "MonthCardView", () => EnumFunctionId.MonthCard },
        };

        /// <summary>服务器 S_PET_LIST 给的一只宠物（PetModel 由它建 PetPropertyData），打开宠物弹窗的界面传它。</summary>
        private static PetPropertyData Pet()
        {
            // Each call builds a new property list and a new PetPropertyData, so panels that keep
            // or change the pet never share it between opens.
            var props = new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty>();
            // Only the pet index, stage and level are set: PetDB row 101, stage 1, level 1, all
            // sent as IntValue like the server's per-property list.
            foreach (var (code, value) in new[] { (PropCode.Attr_Pet_Idx, 101L), (PropCode.Attr_Pet_Stage, 1L), (PropCode.Attr_Pet_Level, 1L) })
            {
                props.Add(new NetCmd.PerProperty { ProperCode = (int)code, IntValue = value });
            }
            // 901 is passed as the second constructor argument, the same value the pet entity gets
            // in PetFollowTests' OBJ_APPEAR.
            return new PetPropertyData(props, 901);
        }

        /// <summary>
        /// Splits on single spaces, so "A B" registers A and B with the same reason; a double space
        /// would add an empty name.
        /// </summary>
        private static void Skip(string reason, string names)
        {
            foreach (string name in names.Split(' '))
            {
                // Add, not the indexer, so skipping a name twice throws rather than silently
                // replacing the first reason.
                Skipped.Add(name, reason);
            }
        }

        /// <summary>
        /// One test covers all panels so the world setup is paid once; each panel's problem is
        /// collected rather than stopping the loop.
        /// </summary>
        [Fact]
        public void EveryUIDefinePanelOpensWithItsBindingComplete()
        {
            // 进游戏后程序有的状态：GameManager.GameInit 启动全部模块，服务器推来时间、赛季、主角数据、地图和主角出现，主界面显示
            World.Enter();
            // 服务器替身登录时接着发的本职业技能（servers.json 的 skills）：第一套技能方案，再技能列表
            var scheme = new NetCmd.OneSkillScheme { SchemeId = 1, FactionId = 1 };
            // The same four skill ids go into the scheme's upgrade map and the skill list, each at
            // level 1, so both views of the hero's skills agree.
            var skills = new NetCmd.AllSkillData();
            foreach (int skillId in new[] { 10011, 10012, 10101, 10201 })
            {
                scheme.SkillUpgradeMap[skillId] = 1;
                skills.Skills.Add(new NetCmd.OneSkillData { SkillId = skillId, SkillLevel = 1 });
            }
            var schemes = new NetCmd.AllSkillScheme { CurSchemeID = 1 };
            schemes.SchemeList.Add(scheme);
            // The scheme set is pushed before the skill list, in the order the login flow receives
            // them.
            GameHarness.Push(ServerCmdDef.S_SKILL_SCHEME_ALL, schemes);
            GameHarness.Push(ServerCmdDef.S_SKILL_LIST, skills);
            // 任务 13 与 11：主城里站着杂货商人（OBJ_APPEAR，DialogView 找它的模型）；主角在主城死过一次（OBJ_DIE：30 秒后自动复活，
            // 怪物攻城的复活冷却 30 秒 Attr_MonsterInvadeReliveCd）又被复活（RELIVE_ACK），复活倒计时与惩罚界面读这次死亡
            var npc = new NetCmd.ObjAppear { ObjID = 702, ObjType = (int)ObjType.NPC, X = 10000, Y = 10000 };
            // The NPC id travels as a string property: StrValue carries the UTF-8 bytes of
            // "20001", not an IntValue.
            npc.Objprops.Add(new NetCmd.PerProperty { ProperCode = (int)PropCode.Attr_NpcId, ValType = 8, StrValue = Google.Protobuf.ByteString.CopyFromUtf8("20001") });
            GameHarness.Push(ServerCmdDef.OBJ_APPEAR, npc);
            // The same ObjProperty message is pushed twice: first with a 30000 cooldown before the
            // death, then edited to 0 after the revive.
            var cd = new NetCmd.ObjProperty { ObjID = World.HeroId };
            cd.Objprops.Add(new NetCmd.PerProperty { ProperCode = (int)PropCode.Attr_MonsterInvadeReliveCd, IntValue = 30000 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, cd);
            // Death, then revive, then clearing the cooldown: panels that read the last death see
            // a hero who died once and is alive again.
            GameHarness.Push(ServerCmdDef.OBJ_DIE, new NetCmd.ObjDie { ObjID = World.HeroId, Time = 30 });
            GameHarness.Push(ServerCmdDef.RELIVE_ACK, new NetCmd.PlayerRelive { Ret = 0, ObjID = World.HeroId, Type = 5 });
            // Editing the message after it was pushed relies on Push having handled it already,
            // since the same object is sent again.
            cd.Objprops[0].IntValue = 0;
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, cd);
            // 任务 44：服务器登录时发的本人行会（S_NEWGUILD_MYGUILD_NTF）：行会属性里的各建筑等级，行会商店页读藏宝阁的
            var guild = new NetCmd.NewGuildData { BaseData = new NetCmd.NewGuildBaseData { GuildId = 503 } };
            // The guild property is a JSON string the client parses; it lists buildings 0 to 4,
            // each at level 1, so any building lookup by id finds a row.
            guild.BaseData.Property = "{\"id\":503,\"name\":\"凤阁\",\"lvl\":1,\"fund\":1000,\"buff\":[],\"build\":[{\"buildid\":0,\"buildlv\":1},{\"buildid\":1,\"buildlv\":1},{\"buildid\":2,\"buildlv\":1},{\"buildid\":3,\"buildlv\":1},{\"buildid\":4,\"buildlv\":1}]}";
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, guild);
            // 任务 27：服务器登录时发的碎片背包（一个力量碎片）与碎片镶嵌数据（如服务器替身按 servers.json 的 fragmentInlay）：两类每个装备位的第 1 个孔已解锁
            var fragments = new NetCmd.PakageItem { CurPage = 1, TotalPage = 1 };
            fragments.PakageItem_.Add(BagTests.Item(981, 37001, 1));
            GameHarness.Push(ServerCmdDef.S_FRAGMENT_PKG, fragments);
            var inlay = new NetCmd.FragmentInlayAllData();
            // For every position type in ShowPosType and every equip slot in it, hole 1 is
            // unlocked. That is why FragmentInlaySelectedView gets hole (1, 1) and
            // FragmentInlayUnlockView gets hole (1, 2), the next locked one.
            foreach (var type in FragmentInlayModel.ShowPosType)
            {
                var typeData = new NetCmd.FragmentInlayTypeData();
                foreach (EnumEquipPos pos in type.Value)
                {
                    // UnlockMap maps hole number to unlocked; only hole 1 is present, so higher
                    // holes read as locked.
                    typeData.PosMap.Add((int)pos, new NetCmd.FragmentInlayPosData { UnlockMap = { { 1, true } } });
                }
                inlay.TypeMap.Add((int)type.Key, typeData);
            }
            GameHarness.Push(ServerCmdDef.S_FRAGMENTINLAY_ALLDATA, inlay);
            // 任务 61、63：服务器登录时发的首充状态（未首充，servers.json 的 firstChargeDays），与战令、活动战令的配置和数据
            var firstCharge = new NetCmd.FirstChargeDirPurDate();
            // Three entries with Gears 1, 2 and 3 and no other field set.
            for (int day = 1; day <= 3; day++)
            {
                firstCharge.List.Add(new NetCmd.FirstChargeDirPur { Gears = day });
            }
            GameHarness.Push(ServerCmdDef.S_FIRST_CHARGE_REWARD_STATE, firstCharge);
            // Config is pushed before data for both versions, so the data is read against a loaded
            // config with Id 1.
            GameHarness.Push(ServerCmdDef.S_PASSPORT_CONFIG_NTF, new NetCmd.PassPortConfig { Id = 1 });
            GameHarness.Push(ServerCmdDef.S_PASSPORT_DATA_NTF, new NetCmd.PassPortData { Type = 1, Level = 1 });
            GameHarness.Push(ServerCmdDef.S_PASSPORT_CONFIG_V2_NTF, new NetCmd.PassPortConfig { Id = 1 });
            GameHarness.Push(ServerCmdDef.S_PASSPORT_DATA_V2_NTF, new NetCmd.PassPortData { Type = 1, Level = 1 });
            // 任务 67：服务器发的宝箱工坊的槽（普通与特权各四个，TreasureWorkshopDB）
            var workshop = new NetCmd.TreasureWorkshopList();
            // Eight slots: four with ids 1 to 4 and four with ids 101 to 104, each sent with only
            // its Id set.
            foreach (int slot in new[] { 1, 2, 3, 4, 101, 102, 103, 104 })
            {
                workshop.List.Add(new NetCmd.TreasureWorkshopInfo { Id = slot });
            }
            GameHarness.Push(ServerCmdDef.S_MONSTER_INVADE_INFO, workshop);
            // A snapshot of the panel names taken before any test panel opens; only names missing
            // from it are torn down afterwards.
            var before = new HashSet<string>(UIMgr.Instance.dictAllPanel.Keys);
            var failures = new List<string>();
            // Every public static UIPanelType property is one panel; properties of other types on
            // UIDefine are ignored.
            foreach (PropertyInfo prop in typeof(UIDefine).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                if (prop.PropertyType == typeof(UIPanelType) && !Skipped.ContainsKey(prop.Name))
                {
                    // Open returns null when the panel passed, so only real problems are recorded,
                    // with the property name in front.
                    string fault = Open((UIPanelType)prop.GetValue(null));
                    if (fault != null)
                    {
                        failures.Add(prop.Name + ": " + fault);
                    }
                }
            }
            // 回到登录界面，如同只启动过（同一进程里别的测试从这里开始）
            string back = Open(UIDefine.LoginView, false);
            if (back != null)
            {
                failures.Add("LoginView again: " + back);
            }
            // 这里建的界面都销毁，别的测试看到的 UIMgr 如同只启动过
            foreach (string name in new List<string>(UIMgr.Instance.dictAllPanel.Keys))
            {
                if (!before.Contains(name))
                {
                    // Hide before destroy, like Open does; if either step throws, RemovePanel
                    // still drops the entry so later tests do not see it.
                    try
                    {
                        UIMgr.Instance.HidePanel(UIMgr.Instance.GetPanel(name).panelType);
                        UIMgr.Instance.DestroyPanel(name);
                    }
                    catch (Exception)
                    {
                        UIMgr.Instance.RemovePanel(name);
                    }
                }
            }
            // A single assertion whose message lists every broken panel, one per line, e.g. "2
            // panels broken:" followed by two "Name: fault" lines.
            Assert.True(failures.Count == 0, failures.Count + " panels broken:\n" + string.Join("\n", failures));
        }

        /// <summary>打开界面跑几帧，查它已建、显示、绑定的字段都不为空，再关上并销毁；返回问题（无则 null）。</summary>
        private static string Open(UIPanelType panelType, bool hide = true)
        {
            // True only if no panel by this name existed before this call; only such panels are
            // destroyed, so ones already alive, like the main view, survive.
            bool created = UIMgr.Instance.GetPanel(panelType.name) == null;
            // Console.Error is redirected to a buffer for this open and restored afterwards, so
            // exceptions that are logged rather than thrown can still be found.
            TextWriter stderr = Console.Error;
            var log = new StringWriter();
            Console.SetError(log);
            string thrown = null;
            try
            {
                // The factory runs on each open, so every panel gets new objects; panels without
                // an entry are opened with null.
                UIMgr.Instance.ShowPanel(panelType, 0, false, Params.TryGetValue(panelType.name, out Func<object> param) ? param() : null);
                // At most 100 frames while the panel is Loading; if GetPanel returns null the
                // null-conditional comparison is false and the loop stops at once.
                for (int i = 0; i < 100 && UIMgr.Instance.GetPanel(panelType.name)?.panelState == UIPanelState.Loading; i++)
                {
                    PlayerLoopRunner.RunFrame();
                }
                // Two more frames after loading, so work queued by the show runs before the
                // checks.
                PlayerLoopRunner.RunFrames(2);
            }
            catch (Exception e)
            {
                // The exception is kept and the checks still run, so the message tells both the
                // panel's state and what was thrown.
                thrown = Describe(e);
            }
            string fault = null;
            UIPanelBase panel = UIMgr.Instance.GetPanel(panelType.name);
            // The binding type is "Mid" plus the view class, searched in UIMgr's assembly, e.g.
            // "MidLoginView" for a view class LoginView; GetType gives null when there is none,
            // and the binding check is skipped.
            Type mid = typeof(UIMgr).Assembly.GetType("Mid" + panelType.viewClass);
            // Checks run in order and the first failing one sets the fault: not created, then not
            // shown with its state, then unbound fields.
            if (panel == null || panel.view == null)
            {
                fault = "not created";
            }
            else if (!UIMgr.Instance.PanelIsShow(panelType))
            {
                fault = "not shown (" + panel.panelState + ")";
            }
            else if (mid != null)
            {
                try
                {
                    // The binding is built with the panel's view as its only constructor argument;
                    // every public field that is still null is named, so two null fields a and b
                    // give "unbound a, b".
                    object binding = Activator.CreateInstance(mid, panel.view);
                    foreach (FieldInfo field in mid.GetFields())
                    {
                        if (field.GetValue(binding) == null)
                        {
                            fault = (fault == null ? "unbound " : fault + ", ") + field.Name;
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception from building or reading the binding replaces any unbound list
                    // gathered so far.
                    fault = "binding: " + Describe(e);
                }
            }
            try
            {
                // When hide is false the panel is left open and nothing is destroyed.
                if (hide)
                {
                    UIMgr.Instance.HidePanel(panelType);
                    // One frame runs between hiding and destroying, so the hide has been handled
                    // when the panel is destroyed.
                    PlayerLoopRunner.RunFrame();
                    // 这次建的界面随即销毁：留到它的包卸载时（关上 3 秒后）才销毁，它的 OnHide 会关上那时正在查的界面（如 MonsterSiegeView 关 ScheduleView）
                    if (created)
                    {
                        UIMgr.Instance.DestroyPanel(panelType);
                    }
                }
            }
            catch (Exception e)
            {
                // The first exception is kept: one from opening is not replaced by one from
                // closing.
                thrown = thrown ?? Describe(e);
            }
            // Restored before the log is read, so the rest of the run writes to the real stderr
            // again.
            Console.SetError(stderr);
            string logged = log.ToString();
            // Ordinal search for "Exception: " in everything written to stderr during this open.
            int at = logged.IndexOf("Exception: ", StringComparison.Ordinal);
            // 打开或关上时抛出的异常（记进日志的也算）是问题，即使界面显示了
            fault = fault ?? (thrown != null || at >= 0 ? "threw" : null);
            // "Error: " is searched only when no exception text was found, and it only adds detail
            // to an existing fault: a shown panel that logged only an error still passes.
            at = at < 0 ? logged.IndexOf("Error: ", StringComparison.Ordinal) : at;
            if (fault != null && (thrown != null || at >= 0))
            {
                // The detail is the thrown description if there is one, else at most 300
                // characters of the log from the match, with newlines turned into spaces; a match
                // at 50 in a 200-character log takes characters 50 to 199.
                fault += " | " + (thrown ?? logged.Substring(at, Math.Min(300, logged.Length - at)).Replace("\n", " "));
            }
            return fault;
        }

        /// <summary>
        /// Unwraps to the innermost exception, since reflection and type initializers wrap the real
        /// one, and reports its type, message and top stack frame.
        /// </summary>
        private static string Describe(Exception e)
        {
            while (e.InnerException != null)
            {
                e = e.InnerException;
            }
            System.Diagnostics.StackFrame frame = new System.Diagnostics.StackTrace(e, true).GetFrame(0);
            // With no frame, each null-conditional part is empty; GetFileLineNumber gives 0 when
            // there is no line information.
            return e.GetType().Name + " " + e.Message + " at " + frame?.GetMethod()?.DeclaringType?.Name + "." + frame?.GetMethod()?.Name + ":" + frame?.GetFileLineNumber();
        }
    }
}

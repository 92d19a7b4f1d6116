/*
 * Tests that server data and bindings light the red dots players see. Each test builds state by
 * entering the hero with properties, pushing server messages or driving RedManager directly. It
 * then opens the owning view and checks that the bound tab or button has a visible redPoint child.
 * Tests that open a view close it at the end. The auto-fight test also stops fighting and
 * pathfinding and leaves the world, so later tests start from the main view.
 */
using FairyGUI;
using Google.Protobuf;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 红点（任务 79）：模块登记的红点键就是界面绑定的 RedPointType 键——服务器的数据到来，玩家看到的页签、按钮上红点亮起。
    /// </summary>
    public class RedDotTests
    {
        /// <summary>
        /// A missing redPoint child makes the null-conditional yield null, and comparing with true
        /// turns that into false, so an unbound object reads as not red instead of throwing.
        /// </summary>
        private static bool Red(GObject obj) => obj.asCom.GetChild("redPoint")?.visible == true;

        /// <summary>任务 68：本月还没签到（服务器的签到列表为空）——福利界面的签到页签亮（71）；充值够了、点券礼包未领——点券页签亮（69）。</summary>
        [Fact]
        public void WelfareSignAndPointGiftTabs()
        {
            Singleton<WeChatPointGiftModel>.Instance.Clear(); // 这次登录还没看过点券页（别的测试看过；换角色时 GameManager 这样清）
            // Each tuple sets a hero property as the hero enters, so the recharge total and the
            // score status are in place before any view reads them.
            MainView main = BagTests.HeroEnters((PropCode.Attr_RechargeTotalRMB, 6), (PropCode.Attr_WeChatScoreStatus, 0));
            // The sign list is pushed before the welfare view opens, so the tab's dot is judged
            // from data already in the model when the view binds.
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_LIST, new ALLEverydaySignInfo());
            BagTests.OpenFromMenu(main, EnumFunctionId.Fuli); // 主界面的福利按钮
            GList tabs = new MidWelfareView(UIMgr.Instance.GetPanel(UIDefine.WelfareView.name).view).Welfare.GetChild("tagList").asList;
            Assert.True(Red(tabs.GetChild("btnSign")));
            // Red only inspects the redPoint child, so the tab's own visibility is asserted
            // separately; a hidden tab with a lit dot would otherwise pass.
            Assert.True(tabs.GetChild("PointGift").visible);
            Assert.True(Red(tabs.GetChild("PointGift")));
            BagTests.CloseView(UIDefine.WelfareView);
        }

        /// <summary>任务 12：背包里有回血药，挂机设置里一行选为回血而没选药——有空着的回血格，挂机设置的物品页签与主界面的战斗设置按钮亮（48）。</summary>
        [Fact]
        public void AutoFightEmptyDrugSlot()
        {
            var view = WorldJobsTests.OpenAutoAttackView();
            Assert.True(Stage.inst.SimulateClick(view.tabItem)); // 物品页签
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(951, 10001, 5)); // 背包里有回血药
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            var row = (AutoAttackDrugItemCom)view.itemInfo.GetChild("item0");
            // The combo's index is set from the enum value, so the row's choice follows
            // AutoAttackItemType.Hp, not a position in the art list.
            row.recover.selectedIndex = (int)AutoAttackItemType.Hp; // 第一行在下拉框里选“回血”（框的选项是包里的美术）
            // In FairyGUI, assigning selectedIndex does not raise onChanged, so the handler is
            // called by hand, as a player's pick would call it.
            row.recover.onChanged.Call();
            Assert.True(Red(view.tabItem));
            // The same empty-slot state must light both the settings tab and the main view's
            // btnSet, which shows the one key is bound in two places.
            Assert.True(Red(new MidMainView(UIMgr.Instance.GetPanel(UIDefine.MainView.name).view).textEff.GetChild("btnSet")));
            // Teardown hides the panel, stops auto fight and pathfinding, and only then leaves the
            // world, so no fighting or path state carries into the next test.
            UIMgr.Instance.HidePanel(UIDefine.AutoAttackView);
            MonoSingleton<AIManager>.Instance.StopAutoFight();
            Singleton<AIFindPathModel>.Instance.StopFindPath();
            World.Leave();
        }

        /// <summary>任务 50：宝箱一天前开始积攒（服务器改了主角的宝箱计时）——主界面右侧的爬塔按钮刷新塔的红点而亮，点它打开的塔界面上一键领取亮（17）；
        /// 背包里有宝箱升级的材料——宝箱升级按钮亮（49）。</summary>
        [Fact]
        public void TowerQuickFinishAndBoxLevel()
        {
            MainView main = BagTests.HeroEnters((PropCode.Attr_TowerStoreyMax, 1));
            GButton tower = main.GetButtonByFunctionId(EnumFunctionId.Tower); // 开服第 10 天起
            // Checking the dot is off first proves the later true comes from the property push and
            // not from the entry state.
            Assert.False(Red(tower));
            var change = new ObjProperty { ObjID = World.HeroId };
            // 86400 seconds back puts the box timer one full day before the current server second.
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_GetTreasureBoxRewardTime, IntValue = TimeManager.Instance.ServerTimeSecInt - 86400 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
            // No frames run between the push and this check, so pushing the property change
            // updates the tower dot immediately.
            Assert.True(Red(tower));
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(950, 10001, 10)); // TreasureBoxLevelDB 1 级的升级消耗
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);

            BagTests.OpenFromMenu(main, EnumFunctionId.Tower);
            GComponent view = UIMgr.Instance.GetPanel(UIDefine.TowerView.name).view;
            Assert.True(Red(new MidTowerView(view).btnQuick));
            Assert.True(Red(view.GetChild("btnLvupLimit")));
            BagTests.CloseView(UIDefine.TowerView);
        }

        /// <summary>任务 57、58：服务器的军衔信息里今天的军衔奖励未领——赛季界面的军衔页签亮（40）；学了天赋 1、有了天赋 2 的消耗
        /// （服务器改了主角的勋章数据与成就代币：TalentDB 2 的 2 个 46）——赛季勋章界面的天赋页签亮（117）。</summary>
        [Fact]
        public void SeasonMilitaryAndMedalTalentTabs()
        {
            MainView main = BagTests.HeroEnters();
            GameHarness.Push(ServerCmdDef.S_MILITARY_RANK_INFO, new MilitaryRankInfo { DailyGiftState = 0 });
            var decorate = new MedalDecorateAllData();
            decorate.LearnStatusList.Add(1);
            var learned = new ObjProperty { ObjID = World.HeroId };
            // The byte-string value carries the serialized MedalDecorateAllData, with talent 1 in
            // its learn list.
            learned.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_MedalDecorateData, ValType = 8, StrValue = decorate.ToByteString() });
            learned.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_SeasonAchievementPoint, IntValue = 2 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, learned);

            BagTests.OpenFromMenu(main, EnumFunctionId.Season);
            var season = new MidSeasonView(UIMgr.Instance.GetPanel(UIDefine.SeasonView.name).view);
            Assert.True(Red(season.tabList.GetChild("tabMilitaryRank")));
            Assert.True(Stage.inst.SimulateClick(season.btnAchieve));
            // The medal panel does not show on the click itself, so frames are run until it does
            // before its tab is read.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonMedalView), 100, 1));
            var medal = new MidSeasonMedalView(UIMgr.Instance.GetPanel(UIDefine.SeasonMedalView.name).view);
            Assert.True(Red(medal.listTab.GetChild("tabSkill")));
            // The medal panel is hidden before the season view that opened it is closed.
            UIMgr.Instance.HidePanel(UIDefine.SeasonMedalView);
            BagTests.CloseView(UIDefine.SeasonView);
        }

        /// <summary>任务 66：服务器的拼单数据里还有转盘次数——拼单商城的领券按钮亮（119）；今天天秤的免费次数还在（服务器改了主角的免费次数）——天秤的抽奖页签亮（120）。</summary>
        [Fact]
        public void DrawEventButtons()
        {
            MainView main = BagTests.HeroEnters((PropCode.Attr_GreedScalesFreeCount, 0));
            // One remaining turn is enough to light the coupon button.
            GameHarness.Push(ServerCmdDef.S_MYSTERIOUS_MERCHANT_DATA, new MysteriousMerchantData { RemainTurnNum = 1 });
            BagTests.OpenFromMenu(main, EnumFunctionId.PddShop); // 主界面的拼单按钮
            Assert.True(Red(new MidPddShopView(UIMgr.Instance.GetPanel(UIDefine.PddShopView.name).view).btnGetCoupon));
            UIMgr.Instance.HidePanel(UIDefine.PddShopView);

            BagTests.OpenFromMenu(main, EnumFunctionId.LibraAct); // 主界面的天秤按钮
            // The libra panel shows only after some frames, unlike the shop panel checked just
            // above without waiting.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.LibraActView), 100, 1));
            Assert.True(Red(new MidLibraActView(UIMgr.Instance.GetPanel(UIDefine.LibraActView.name).view).tab1));
            BagTests.CloseView(UIDefine.LibraActView);
        }

        /// <summary>任务 56：服务器的领土列表里只有一块已有归属（本赛季 TerritoryDB 两块）——世界地图的领土按钮亮（45）。</summary>
        [Fact]
        public void WorldMapTerritoryButton()
        {
            MainView main = World.Enter(level: 30);
            // Drain runs before the mini-map click, and Expect then checks the List request that
            // the world-page click sent.
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(new MidMainView(main.view).objMiniMap.GetChild("mapItemCom")));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapView)));
            var map = new MidMapView(UIMgr.Instance.GetPanel(UIDefine.MapView.name).view);
            Assert.True(Stage.inst.SimulateClick(map.worldepage)); // 世界地图页（页签按钮关联的页控制器）：请求领土列表
            Assert.Equal((int)EnumTdOptType.List, GameHarness.Expect(ClientCmdDef.C_TERRITORY_OPT, TerritoryOpt.Parser).OptType);
            var list = new TerritoryOpt { OptType = (int)EnumTdOptType.List };
            // Only territory 2 in the reply has an owner, and that state alone is what should
            // light btnTerritory.
            list.TerritoryList.Add(new TerritoryInfo { Id = 2, OwnerId = 700, OwnerName = "赤炎", Flag = 1, FlagColor = 1 });
            GameHarness.Push(ServerCmdDef.S_TERRITORY_OPT, list);
            var world = new MidMapWorldMapSubView(map.worldMap);
            Assert.True(Red(world.btnTerritory));
            Assert.True(Stage.inst.SimulateClick(map.bagpage)); // MapView 记住所在页：回到本地图页再关
            BagTests.CloseView(UIDefine.MapView);
        }

        /// <summary>一个按钮绑了两种红点，只解绑其中一种：红点留着，另一种亮起时按钮照样亮。</summary>
        [Fact]
        public void UnbindingOneTypeKeepsTheDotOfTheOther()
        {
            // Boot is enough here: the binding is driven on a bare GComponent through RedManager,
            // with no world or view.
            GameHarness.Boot();
            var btn = new GComponent();
            RedManager.Instance.AddObjectBind(btn, 990001);
            RedManager.Instance.AddObjectBind(btn, 990002);
            // The set removes only type 990001; 990002 stays bound to the same button.
            RedManager.Instance.RemoveObjectBind(btn, new System.Collections.Generic.HashSet<int> { 990001 });
            // Lighting the remaining type shows the dot through the binding that was kept.
            RedManager.Instance.SetRedState(990002, true);
            Assert.True(Red(btn));
            // With no set given, every binding is removed, and the redPoint child is taken off the
            // component, not just hidden, so GetChild returns null.
            RedManager.Instance.RemoveObjectBind(btn);
            Assert.Null(btn.GetChild("redPoint"));
        }
    }
}

/*
 * Drives territory features end to end: each test enters the world, pushes server messages,
 * simulates clicks, then checks outgoing requests, model state and what the views show. MyGuild
 * pushes the player's guild (id 503, with a chosen guild score) and a member list in which the
 * hero holds duty 1. OpenWorldMap then opens the map's world page, answers the List request and
 * opens the territory info page, and the map tests call MyGuild before it. Each map test sets
 * map.type back to 0 before hiding MapView, because the view reopens on the page it last showed.
 * Dispose and the finally blocks both leave the world after a test.
 */
using System.Linq;
using FairyGUI;
using Google.Protobuf;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>领地战（任务 56）：服务器的战场信息按本赛季的 TerritoryDB 行建起这块领地的战况（左右门、水晶的怪物）；
    /// 结算推送打开 TerritoryWarResultView，显示服务器给的各项积分与击杀、这档积分的奖励（TerritoryWarPvpRewardDB）与行会奖励。</summary>
    public class TerritoryTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a fresh instance for every test and disposes it afterwards, so
        /// WarInfoAndSettlement, which has no finally, still leaves the world.
        /// </summary>
        public void Dispose() => World.Leave();

        [Fact]
        public void WarInfoAndSettlement()
        {
            World.Enter(30);
            GameHarness.Clean(() =>
            {
                GameHarness.Drain();

                GameHarness.Push(ServerCmdDef.S_TERRITORY_WAR_INFO, new TerritoryWarInfo { TerritoryId = 2, DefPlayerNum = 12, AtkPlayerNum = 9, RemainTime = 600 });
                // The war info object is read once here; after the settlement push the same
                // reference reports isOver, so the model updates this instance instead of
                // replacing it.
                TerriWarInfo war = Singleton<TerritoryModel>.Instance.TerriWarInfo;
                // These door, crystal and shadow-crystal ids come from the TerritoryDB row for
                // territory 2; the pushed war info carries only the territory id and counts.
                Assert.Equal(6012, war.leftDoorId);
                Assert.Equal(6013, war.rightDoorId);
                Assert.Equal(6011, war.crystalId);
                Assert.Equal(6014, war.shadowCrystalId);

                GameHarness.Push(ServerCmdDef.S_TERRITORY_WAR_SETTLEMENT, new TerritoryWarSettlement
                {
                    TerritoryId = 2, Result = 1, MyKillNum = 3, MyKillScore = 10, MyHelpKillScore = 5, MyCrystalScore = 15, MyCollectScore = 20,
            });
            Assert.True(war.isOver);
            // The settlement push sets isOver right away, but the result panel appears only after
            // frames run.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TerritoryWarResultView), 100, 1));
            var mid = new MidTerritoryWarResultView(UIMgr.Instance.GetPanel(UIDefine.TerritoryWarResultView.name).view);
            // The kill label shows MyKillNum as sent, 3.
            Assert.Equal("3", mid.labKillNum.text);
            // The expected 50 is the sum of the four score fields: 10 kill + 5 assist + 15 crystal
            // + 20 collect.
            Assert.Equal("50", mid.labPvPScore.text);
            // 积分 50 落在 TerritoryWarPvpRewardDB 1（TerritoryDB 的 PvpRewardId）0-99 一档：胜利的积分奖励与 TerritoryDB 的行会胜利奖励
            Assert.Equal(0, mid.ctReward.selectedIndex);
            // Index 0 of each list is the first reward item of the chosen tier and of the guild
            // win reward.
            Assert.Equal("5", mid.listScoreReward.GetChildAt(0).asCom.GetChild("txt_count").text);
            Assert.Equal("30", mid.listGuildReward.GetChildAt(0).asCom.GetChild("txt_count").text);
            UIMgr.Instance.HidePanel(UIDefine.TerritoryWarResultView);
            });
        }

        /// <summary>主界面的行会战条只在领地战（ctState 2）显示领地战的部分；战场的积分奖励菜单列出 TerritoryWarPvpRewardDB 的各档；战场的增益商人（NpcModule 打开 TerritoryBuffView）列出本赛季的
        /// TerritoryWarShopDB 行，买一项确认后发 C_BUY_TERRITORY_WAR_SHOP_GOODS，服务器的回复与主角属性使这一行成已买。</summary>
        [Fact]
        public void WarStripAndBuffShop()
        {
            MainView main = World.Enter(level: 30);
            try
            {
                GameHarness.Clean(() =>
                {
                    // The war strip sits inside the main view's task area, and its ctState
                    // controller picks which fight section shows.
                    var strip = main.view.GetChild("objTask").asCom.GetChild("objSeasonDungeon").asCom;
                    // Outside the war map the territory-war section is hidden; this baseline makes
                    // the checks after the map switch meaningful.
                    Assert.False(strip.GetChild("comFightTerriWar").internalVisible);
                    // 进领地战场（TerritoryDB 的 WarMapCode 6001），服务器推战场信息
                    // 场景载入后主界面显示，任务条换成行会战条，领地战的部分（ctState 2）
                    World.SwitchMap(new AppearMapProperty { MapCode = "6001" }, () =>
                    {
                        // The hero must appear in the new map before the war info is pushed; the
                        // last lambda is the condition the switch waits on: scene 6001 loaded and
                        // ctState at 2.
                        DungeonTests.HeroAppears();
                        GameHarness.Push(ServerCmdDef.S_TERRITORY_WAR_INFO, new TerritoryWarInfo { TerritoryId = 2, DefPlayerNum = 12, AtkPlayerNum = 9, RemainTime = 600 });
                    }, () => LoadSceneManager.Instance.sceneId == "6001" && strip.GetController("ctState").selectedIndex == 2);
                    Assert.True(Singleton<TerritoryModel>.Instance.IsInTerriWar());
                    Assert.True(strip.internalVisible);
                    Assert.True(strip.GetChild("comFightTerriWar").internalVisible);
                    // In state 2 only the territory-war section shows; the normal and prepare
                    // sections stay hidden.
                    Assert.False(strip.GetChild("comFightNormal").internalVisible);
                    Assert.False(strip.GetChild("comFightPrepare").internalVisible);
                    // 战场的积分奖励菜单：点开列出这块领地 PvpRewardId 的各档（TerritoryWarPvpRewardDB 1），每档的起始积分与奖励
                    GComponent menu = new MidMainView(main.view).objTerriWarMenu;
                    Assert.True(Stage.inst.SimulateClick(menu.GetChild("btnScore")));
                    GList rewards = menu.GetChild("listItem").asList;
                    // Two tiers for PvpRewardId 1: the first covers scores 0-99, so the second
                    // row's title reads from 100.
                    Assert.Equal(2, rewards.numItems);
                    Assert.Equal("积分达到100", rewards.GetChildAt(1).asLabel.title);
                    Assert.Equal("10", rewards.GetChildAt(1).asCom.GetChild("listReward").asList.GetChildAt(0).asCom.GetChild("txt_count").text);
                    // The mask is clicked to leave the reward menu before the strip's door label
                    // is used.
                    Assert.True(Stage.inst.SimulateClick(menu.GetChild("btnMask")));
                    // 点左门：主角寻路去 TerritoryDB 的左门怪物处
                    Assert.True(GameHarness.RunUntil(() => CharManager.Instance.GetHeroAgent()?.isInitFinish == true, 5)); // 主角的模型载完才能走
                    Assert.True(Stage.inst.SimulateClick(strip.GetChild("comFightTerriWar").asCom.GetChild("labLeftDoor")));
                    // The left-door label only starts pathfinding; it is stopped at once so the
                    // hero stays near the trader that appears next.
                    Assert.True(Singleton<AIFindPathModel>.Instance.IsFindingPath());
                    Singleton<AIFindPathModel>.Instance.StopFindPath();

                    var gold = new ObjProperty { ObjID = World.HeroId };
                    // 1000 gold covers the price of 100 shown on the first row, so the buy goes on
                    // to the confirm dialog.
                    gold.Objprops.Add(new PerProperty { ProperCode = Constant.MoneyType.GoldCoin.PropId, IntValue = 1000 });
                    GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, gold);
                    // 战场的增益商人（NpcListDB 60001，类型 107）在主角身旁出现，点它（NpcModule.SendNPCTell）
                    var trader = new ObjAppear { ObjID = 705, ObjType = (int)ObjType.NPC };
                    // The NPC id is sent as a UTF-8 string value, not as an IntValue.
                    trader.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_NpcId, ValType = 8, StrValue = ByteString.CopyFromUtf8("60001") });
                    GameHarness.Push(ServerCmdDef.OBJ_APPEAR, trader);
                    // The click goes through the target-search model on the agent for object 705,
                    // the same entry a player's tap on the NPC uses.
                    Singleton<AISearchTargetModel>.Instance.OnClickChar(CharManager.Instance.GetAgentByObjId(705));
                    Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TerritoryBuffView), 100, 1));
                    var mid = new MidTerritoryBuffView(UIMgr.Instance.GetPanel(UIDefine.TerritoryBuffView.name).view);
                    Assert.Equal(2, mid.listBuff.numItems);
                    var row = mid.listBuff.GetChildAt(0).asCom;
                    Assert.Equal("100", row.GetChild("btnBuy").asButton.title);
                    // Draining here leaves the buy request as the next
                    // C_BUY_TERRITORY_WAR_SHOP_GOODS message for Expect.
                    GameHarness.Drain();
                    Assert.True(Stage.inst.SimulateClick(row.GetChild("btnBuy")));
                    Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
                    Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
                    // Row 0 maps to goods id 1.
                    Assert.Equal(1u, GameHarness.Expect(ClientCmdDef.C_BUY_TERRITORY_WAR_SHOP_GOODS, BuyTerWarShopGoods.Parser).GoodsId);

                    var buff = new ObjProperty { ObjID = World.HeroId };
                    buff.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_TerritoryWarBuff, ValType = 8, StrValue = ByteString.CopyFromUtf8("1") });
                    // Both the hero's buff property and the buy reply are pushed; afterwards only
                    // row 0 switches cState to 1 and row 1 stays at 0.
                    GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, buff);
                    GameHarness.Push(ServerCmdDef.S_BUY_TERRITORY_WAR_SHOP_GOODS, new BuyTerWarShopGoods { GoodsId = 1, RetCode = 0 });
                    Assert.Equal(1, mid.listBuff.GetChildAt(0).asCom.GetController("cState").selectedIndex);
                    Assert.Equal(0, mid.listBuff.GetChildAt(1).asCom.GetController("cState").selectedIndex);
                    UIMgr.Instance.HidePanel(UIDefine.TerritoryBuffView);
                });
            }
            finally
            {
                World.Leave();
            }
        }

        /// <summary>世界地图的领土页：小地图开 MapView，换到世界地图页时请求领土列表（C_TERRITORY_OPT List）；服务器回的领土进模型；
        /// 行会成员点领土按钮，领土信息页（TerriInfoView）显示；点一块别的行会的领土，开他人领土页（TerriTheirInfoView）。</summary>
        [Fact]
        public void WorldMapTerritoryPage()
        {
            var main = World.Enter(level: 30);
            try
            {
                // Guild score 0 is enough here; no step on this page checks the score.
                MyGuild(0);
                // Territory 1 arrives with no owner, which later makes the main-city point open
                // the pioneer page.
                var map = OpenWorldMap(main, new TerritoryInfo { Id = 1 });
                var world = new MidMapWorldMapSubView(map.worldMap);
                Assert.True(world.comTerritoryInfo.internalVisible);
                Assert.Equal("宣战时段：可以向别的公会的领地宣战", world.btnTerritory.GetChild("txtDes").text); // 服务器的钟在宣战时段（GlobalTextDB 的 Territory_Tip5）

                // 点世界地图上野外（1002）的点：那是赤炎的领土，他人领土页显示
                var points = world.objMap.GetChild("worldMap").asCom;
                MapWorldPointCom point = Point(points, 1002);
                Assert.True(Stage.inst.SimulateClick(point));
                // ctState values as this file uses them: 1 info page, 2 unowned territory, 3 own
                // territory, 4 another guild's territory.
                Assert.Equal(4, world.ctState.selectedIndex);
                Assert.True(world.comTheirTerritory.internalVisible);
                // Both lists fill from tables as soon as the page opens, before any declaration.
                Assert.Equal(2, world.comStrategy.GetChild("listStrategy").asList.numItems); // 战略页列出 TerritoryStrategyDB 的两条
                Assert.Equal(2, world.comTheirTerritory.GetChild("listLevy").asList.numItems); // 领土战副本（DuplicateDB 5002）的行会与成员收益

                // 宣战：确认后发 C_TERRITORY_OPT Attack（领土 2 与出价），服务器回的领土（进攻方是本行会）进模型
                Assert.True(Stage.inst.SimulateClick(world.comTheirTerritory.GetChild("btnDeclare")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
                Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
                // The declaration sends an Attack op for territory 2 together with a bid; the
                // reply echoes that bid.
                var attack = GameHarness.Expect(ClientCmdDef.C_TERRITORY_OPT, TerritoryOpt.Parser);
                Assert.Equal((int)EnumTdOptType.Attack, attack.OptType);
                Assert.Equal(2u, attack.TerritoryId);
                var declared = new TerritoryOpt { OptType = (int)EnumTdOptType.Attack };
                // The bid is cast from the request's unsigned value to the int field of
                // TerritoryInfo.
                declared.TerritoryList.Add(new TerritoryInfo { Id = 2, OwnerId = 700, OwnerName = "赤炎", AttackerId = 503, AttackerName = "凤阁", Bid = (int)attack.Bid });
                GameHarness.Push(ServerCmdDef.S_TERRITORY_OPT, declared);
                Assert.Equal(503u, Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(2).AttackerId);
                // The page already on screen refreshes from the pushed reply, so the attacker
                // label updates without a new click.
                Assert.Equal("凤阁", world.comTheirTerritory.GetChild("txtDeclareGuild").text);
                // 点主城（1001）的点：无主的领土 1，开荒页显示；它的增益按钮开 MapTerriBuffView，列出这块领土的两个增益
                point = Point(points, 1001);
                Assert.True(Stage.inst.SimulateClick(point));
                // Territory 1 still has no owner, so the main city's point opens state 2.
                Assert.Equal(2, world.ctState.selectedIndex);
                Assert.True(Stage.inst.SimulateClick(world.comKaiHuang.GetChild("btnDetail")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapTerriBuffView)));
                var buffs = UIMgr.Instance.GetPanel(UIDefine.MapTerriBuffView.name).view.GetChild("buffList").asList;
                Assert.Equal(2, buffs.numItems);
                Assert.Equal("领地战增益一", buffs.GetChildAt(0).asLabel.title);
                UIMgr.Instance.HidePanel(UIDefine.MapTerriBuffView);

                // 领土 1 成了本行会的（两小时前收过税）：再点主城的点，我的领土页显示；征收开 MapTerriLevyView，征收发 C_TERRITORY_OPT（领土 1），
                // 服务器回的领土（收税时间为现在）进模型
                uint now = (uint)TimeManager.Instance.ServerTimeSecInt;
                var owned = new TerritoryOpt { OptType = (int)EnumTdOptType.List };
                // Owner 503 matches the guild id MyGuild pushed, so territory 1 counts as the
                // player's own; IncomeTime is 7200 seconds, two hours, before now.
                owned.TerritoryList.Add(new TerritoryInfo { Id = 1, OwnerId = 503, OwnerName = "凤阁", IncomeTime = now - 7200 });
                GameHarness.Push(ServerCmdDef.S_TERRITORY_OPT, owned);
                Assert.True(Stage.inst.SimulateClick(point));
                // Clicking the same point again re-reads the model and now opens state 3.
                Assert.Equal(3, world.ctState.selectedIndex);
                Assert.True(world.comMyTerritory.internalVisible);
                Assert.True(Stage.inst.SimulateClick(world.comMyTerritory.GetChild("btnLevy")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapTerriLevyView)));
                var levy = new MidMapTerriLevyView(UIMgr.Instance.GetPanel(UIDefine.MapTerriLevyView.name).view);
                Assert.True(Stage.inst.SimulateClick(levy.btnLevy));
                var take = GameHarness.Expect(ClientCmdDef.C_TERRITORY_OPT, TerritoryOpt.Parser);
                // The levy button sends its request with the Deploy op type for territory 1, and
                // the test answers with a TakeTax reply.
                Assert.Equal((int)EnumTdOptType.Deploy, take.OptType);
                Assert.Equal(1u, take.TerritoryId);
                var taken = new TerritoryOpt { OptType = (int)EnumTdOptType.TakeTax };
                taken.TerritoryList.Add(new TerritoryInfo { Id = 1, OwnerId = 503, OwnerName = "凤阁", IncomeTime = now });
                GameHarness.Push(ServerCmdDef.S_TERRITORY_OPT, taken);
                // With IncomeTime equal to the current server second, GetTotalTime for territory 1
                // drops to 0.
                Assert.Equal(0, Singleton<TerritoryModel>.Instance.GetTotalTime(1));
                map.type.selectedIndex = 0; // MapView 记住所在页：回到本地图页再关，别的测试从本地图开
                UIMgr.Instance.HidePanel(UIDefine.MapView);
            }
            finally
            {
                World.Leave();
            }
        }

        /// <summary>领地战时段（20:00-21:00）的领土信息页：本行会的领土，进攻与防守按领地战的说法列出（TerriTory_53、54）。</summary>
        [Fact]
        public void TerritoryInfoInBattle()
        {
            var main = World.Enter(level: 30);
            try
            {
                // 20:30 falls inside the 20:00-21:00 war window named above.
                GameHarness.ServerClockAt(20, 30);
                MyGuild(0);
                // Territory 1 belongs to the player's guild; territory 2, added by OpenWorldMap,
                // belongs to guild 700.
                var map = OpenWorldMap(main, new TerritoryInfo { Id = 1, OwnerId = 503, OwnerName = "凤阁" });
                var info = new MidMapWorldMapSubView(map.worldMap).comTerritoryInfo;
                Assert.Equal("领地战进行中", info.GetChild("comContent").asCom.GetChild("txtBase").text);
                // Only territory 1 is occupied and nothing is being attacked or defended, so the
                // other three lines read none.
                Assert.Equal("已占领：黑石要塞\n开荒中：暂无\n进攻目标：暂无\n防守领地：暂无", info.GetChild("txtContent").text);
                map.type.selectedIndex = 0;
                UIMgr.Instance.HidePanel(UIDefine.MapView);
            }
            finally
            {
                World.Leave();
            }
        }

        /// <summary>领地战时段里本行会的领土 1 受赤炎进攻：限时事件按 TimeLimitNoticeDB 的领地战（11001）列进这块领土的一条。</summary>
        [Fact]
        public void TerritoryWarLimitEvent()
        {
            var main = World.Enter(level: 30);
            try
            {
                GameHarness.ServerClockAt(20, 30);
                MyGuild(0);
                // Attacker 700 is the other guild, so the player's own territory is under attack
                // during the war window.
                var map = OpenWorldMap(main, new TerritoryInfo { Id = 1, OwnerId = 503, OwnerName = "凤阁", AttackerId = 700 });
                Assert.True(Singleton<LimitEventModel>.Instance.GetIsLimitEventOpen(1));
                map.type.selectedIndex = 0;
                UIMgr.Instance.HidePanel(UIDefine.MapView);
            }
            finally
            {
                World.Leave();
            }
        }

        /// <summary>他人领土页的战略（TerriStrategyView）：赤炎有两块领土，点轰击开 MapTerriStrategyOptView，显示 TerritoryStrategyCostDB 这块领土的花费；
        /// 行会积分不足时确认只提示“积分不足”；积分够时确认后发 C_TERRITORY_STRATEGY_USE_REQ（领土、战略、花费），服务器的回复把轰击记进这块领土，
        /// 界面关上，生效中的战略列出它。</summary>
        [Fact]
        public void StrategyOnTheirTerritory()
        {
            var main = World.Enter(level: 30);
            try
            {
                // 服务器时间：周三 14:00，战略开放的日子与 12:00-19:30 之间（进游戏服的通知重新对时，开服日不变）
                long at = new System.DateTimeOffset(2026, 12, 16, 14, 0, 0, System.TimeSpan.FromHours(8)).ToUnixTimeSeconds();
                // ServerTime is sent in milliseconds, hence the multiply by 1000, and
                // TimeZoneOffset is in seconds, 8 hours.
                GameHarness.Push(ServerCmdDef.ENTER_GS_NOTIFY, new EnterGsNotify { ServerTime = (ulong)at * 1000, ServerOpenTime = "2026-12-01 00:00:00", TimeZoneOffset = 8 * 3600 });
                // 150 guild score is below the 200 cost shown below, so the first confirm must
                // fail.
                MyGuild(150);
                var map = OpenWorldMap(main, new TerritoryInfo { Id = 1, OwnerId = 700, OwnerName = "赤炎" });
                var world = new MidMapWorldMapSubView(map.worldMap);
                // Map 1002's point is territory 2, owned by guild 700, which opens state 4.
                Assert.True(Stage.inst.SimulateClick(Point(world.objMap.GetChild("worldMap").asCom, 1002)));
                Assert.Equal(4, world.ctState.selectedIndex);
                var strategy = world.comStrategy;
                // The second strategy row is bombard, strategy id 2.
                Assert.True(Stage.inst.SimulateClick(strategy.GetChild("listStrategy").asList.GetChildAt(1)));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapTerriStrategyOptView)));
                var opt = new MidMapTerriStrategyOptView(UIMgr.Instance.GetPanel(UIDefine.MapTerriStrategyOptView.name).view);
                Assert.Equal("轰击", opt.txtName.text);
                Assert.Equal("消耗200积分", opt.txtCost.text);

                Assert.True(Stage.inst.SimulateClick(opt.btnConfirm));
                // With 150 < 200 the confirm shows a tip line instead of the check dialog.
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonTipLineView), 100, 2));
                var tips = UIMgr.Instance.GetPanel(UIDefine.CommonTipLineView.name).view;
                // Tip labels come and go, so frames are run until a visible label with the
                // not-enough text appears.
                Assert.True(GameHarness.RunFramesUntil(() => tips.GetChildren().OfType<GLabel>().Any(l => l.visible && l.title == "积分不足"), 600));
                Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView));

                // Re-pushing the guild with 500 makes 500 ≥ 200, so the same button now opens the
                // confirm dialog.
                MyGuild(500);
                Assert.True(Stage.inst.SimulateClick(opt.btnConfirm));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
                Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
                var use = GameHarness.Expect(ClientCmdDef.C_TERRITORY_STRATEGY_USE_REQ, UseTerritoryStrategy.Parser);
                // Territory 2, strategy 2 and a bid equal to the 200 cost shown in the option
                // view.
                Assert.Equal((2u, 2u, 200u), (use.TerritoryId, use.StrategyId, use.Bid));

                var answer = new UseTerritoryStrategy { TerritoryId = 2, StrategyId = 2 };
                // The strategy arrives as a JSON string; ts_bombard_hp of 10 becomes the
                // effectValue checked next.
                answer.Strategy.Add(new TerritoryStrategy { TerritoryId = 2, Strategy = "{\"data\":{\"ts_bombard_hp\":10,\"ts_bombard_username\":\"凤阁\",\"ts_bombard_userid\":503}}" });
                GameHarness.Push(ServerCmdDef.S_TERRITORY_STRATEGY_USE_RESP, answer);
                Assert.Equal(10, Singleton<TerritoryModel>.Instance.GetTerriStrategyInfo(2, 2).effectValue);
                // Handling the reply closes the option view, but only after frames run.
                Assert.True(GameHarness.RunFramesUntil(() => !UIMgr.Instance.PanelIsShow(UIDefine.MapTerriStrategyOptView)));
                Assert.Equal(1, strategy.GetChild("listOn").asList.numItems);
                map.type.selectedIndex = 0;
                UIMgr.Instance.HidePanel(UIDefine.MapView);
            }
            finally
            {
                World.Leave();
            }
        }

        /// <summary>服务器推来本行会（凤阁 503，行会积分 score）与成员表（主角是会长，职位 1 有全部权限）。</summary>
        private static void MyGuild(int score)
        {
            var guild = new NewGuildData { BaseData = new NewGuildBaseData { GuildId = 503 } };
            // The score is spliced into the guild's JSON property as purifyoklascore; the other
            // fields are fixed.
            guild.BaseData.Property = "{\"id\":503,\"name\":\"凤阁\",\"lvl\":1,\"degree\":10,\"num\":3,\"active\":1,\"flag\":1,\"flagc\":1,\"sysflag\":0,\"msname\":\"boss\",\"notice\":\"hi\",\"combatreq\":0,\"fund\":1000,\"purifyoklascore\":" + score + ",\"buff\":[],\"build\":[],\"auth\":[0,-1]}";
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, guild);
            var members = new NewGuildMemeberList { StartIdx = 0, IsEnd = 1 };
            // The member's PlayerId is the hero id as a string, so the duty 1 entry applies to the
            // hero.
            members.Members.Add(new NewGuildMember { PlayerId = World.HeroId.ToString(), Property = "{\"duty\":1}" });
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MEMBERLIST_NTF, members);
        }

        /// <summary>小地图开 MapView，换到世界地图页时请求领土列表（C_TERRITORY_OPT List）；服务器回领土 first 与赤炎的领土 2；点领土按钮，领土信息页显示。</summary>
        private static MidMapView OpenWorldMap(MainView main, TerritoryInfo first)
        {
            // Drain first, so the Expect below reads the List request that the world-page click
            // sends.
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(new MidMainView(main.view).objMiniMap.GetChild("mapItemCom")));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapView)));
            var map = new MidMapView(UIMgr.Instance.GetPanel(UIDefine.MapView.name).view);
            Assert.True(Stage.inst.SimulateClick(map.worldepage));
            Assert.Equal((int)EnumTdOptType.List, GameHarness.Expect(ClientCmdDef.C_TERRITORY_OPT, TerritoryOpt.Parser).OptType);
            var list = new TerritoryOpt { OptType = (int)EnumTdOptType.List };
            list.TerritoryList.Add(first);
            list.TerritoryList.Add(new TerritoryInfo { Id = 2, OwnerId = 700, OwnerName = "赤炎", Flag = 1, FlagColor = 1 });
            GameHarness.Push(ServerCmdDef.S_TERRITORY_OPT, list);
            // Checking the model proves the reply was handled before the territory button is
            // clicked.
            Assert.Equal(700u, Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(2).OwnerId);
            var world = new MidMapWorldMapSubView(map.worldMap);
            Assert.True(Stage.inst.SimulateClick(world.btnTerritory));
            // The territory button switches the world page to state 1, the info page that callers
            // read.
            Assert.Equal(1, world.ctState.selectedIndex);
            return map;
        }

        /// <summary>世界地图上某张图（MapCode）的点。</summary>
        private static MapWorldPointCom Point(GComponent points, int mapCode)
        {
            // Only direct children of the container are scanned, and the first MapWorldPointCom
            // whose meta.MapCode matches is returned.
            for (int i = 0; i < points.numChildren; i++)
            {
                if (points.GetChildAt(i) is MapWorldPointCom p && p.meta.MapCode == mapCode)
                {
                    return p;
                }
            }
            // No matching point returns null, and callers pass the result straight to
            // SimulateClick.
            return null;
        }
    }
}

/*
 * Drives the challenger fortress screens through real clicks and checks both directions of
 * traffic. GameHarness.Expect reads the requests the client sent, in the order they were sent, so
 * each Expect has to follow the click that produced it. GameHarness.Push injects server replies,
 * and the panels are then checked for what they render. Each test enters the world, opens the
 * fortress from the main menu and walks from the fortress view to the rank view, and in the longer
 * test on to the reward view and the fortress map. Dispose leaves the world so the next test
 * starts from a fresh entry.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>挑战者要塞（任务 54）：菜单的要塞打开 ChallengerView，按场次表（ChallengerFortressControlDB）显示开放日与结算时间；
    /// 排行按钮打开 ChallengerRankView 并请求所选榜，服务器的榜单填进列表；奖励预览打开 ChallengerRewardView 列出该榜的奖励档。</summary>
    public class ChallengerTests : System.IDisposable
    {
        /// <summary>
        /// xUnit calls Dispose after every test method of an IDisposable test class, so this pairs
        /// with the World.Enter that each test makes.
        /// </summary>
        public void Dispose() => World.Leave();
        /// <summary>队伍榜的回复在切到个人榜之后才到：它只存起来，个人榜的列表不按队伍榜的行数去读个人榜的数据。</summary>
        [Fact]
        public void LateTeamRankReplyAfterSwitchingToThePlayerTab()
        {
            // Drain comes right after entering, so that the Expect calls below see only the
            // requests produced by the clicks in this test.
            MainView main = World.Enter(30);
            GameHarness.Drain();
            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.Challenger);
                // RunFramesUntil advances frames until the condition holds or its frame limit runs
                // out, and it returns whether the condition came true. Asserting it turns a panel
                // that never shows into a test failure instead of a hang.
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChallengerView), 100, 1));
                // SimulateClick reports whether the click reached the button, so asserting it also
                // proves the rank button is present and clickable. The Mid wrapper is built from
                // the panel's live view each time it is needed.
                Assert.True(Stage.inst.SimulateClick(new MidChallengerView(UIMgr.Instance.GetPanel(UIDefine.ChallengerView.name).view).btnRank));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChallengerRankView), 100, 1));
                var rank = new MidChallengerRankView(UIMgr.Instance.GetPanel(UIDefine.ChallengerRankView.name).view);
                // Opening the rank view at once requests the team board (20202). This request is
                // deliberately left unanswered for now.
                Assert.Equal(20202, GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser).RankId);
                Assert.True(Stage.inst.SimulateClick(rank.tabScore)); // 队伍榜还没回就切到个人榜
                // The second request, for the player board (20201), is now outstanding alongside
                // the first, so the team reply below arrives after the tab has already changed.
                Assert.Equal(20201, GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser).RankId);
                // The late reply carries the team board's id and one row. If its row count drove
                // the player list, that list would try to read a player row that never arrived.
                var team = new GeneralRankList { RankId = 20202, PgBeg = 1, PgEnd = 100 };
                team.Items.Add(new GeneralRankItem { No = 1, Name = "5", TeamCaptainName = "amy" });
                GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, team);
                // The player list must still be empty after the stray team reply. The reply is
                // stored under its own board and does not size the list of the selected tab.
                Assert.Equal(0, rank.personalRankList.numItems);
                UIMgr.Instance.HidePanel(UIDefine.ChallengerRankView);
            });
        }

        /// <summary>
        /// Covers the whole fortress flow in one run: the open-day tip, team and player rank
        /// requests, the reward preview, the fortress map's team bar and safe-zone countdown, and
        /// the settlement that reopens the rank view on its result page.
        /// </summary>
        [Fact]
        public void FortressViewRankRequestAndRewardPreview()
        {
            MainView main = World.Enter(30);
            GameHarness.Drain();
            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.Challenger); // 主界面菜单的要塞（FunctionUnlockDB 3274）
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChallengerView), 100, 1));
                var mid = new MidChallengerView(UIMgr.Instance.GetPanel(UIDefine.ChallengerView.name).view);
                // Checks the fortress config row the view reads, so that the open-day text checked
                // next comes from a known row.
                Assert.Equal(1, Singleton<ChallengerModel>.Instance.GetChallengerFortressControlCfg().ID); // 界面读的场次
                Assert.Equal("开放时间：周二,周四,周六", mid.openTips.text); // 场次的 OpenWeek 2,4,6

                Assert.True(Stage.inst.SimulateClick(mid.btnRank));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChallengerRankView), 100, 1));
                var rank = new MidChallengerRankView(UIMgr.Instance.GetPanel(UIDefine.ChallengerRankView.name).view);
                GeneralRankList teamReq = GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser);
                Assert.Equal(20202, teamReq.RankId); // 打开时选中队伍榜

                Assert.False(Stage.inst.SimulateClick(rank.tabRes)); // 本局还没有结算：结算页签藏着
                Assert.True(Stage.inst.SimulateClick(rank.tabScore)); // 个人榜页签
                GeneralRankList req = GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser);
                Assert.Equal(20201, req.RankId);
                // The reply answers the player-board request with two rows. Both rows have to
                // reach the list, and MyNo is set to 2.
                var board = new GeneralRankList { RankId = 20201, PgBeg = 1, PgEnd = 100, MyNo = 2 };
                board.Items.Add(new GeneralRankItem { No = 1, Name = "amy", Uid = "42", TeamName = "5", K1 = "300" });
                board.Items.Add(new GeneralRankItem { No = 2, Name = "me", Uid = "7001", TeamName = "12", K1 = "120" });
                GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, board);
                Assert.Equal(2, rank.personalRankList.numItems);

                // The preview button on the rank view opens the reward view. Before any tab is
                // clicked, it lists the tiers of the board selected there.
                Assert.True(Stage.inst.SimulateClick(rank.btnPreview));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChallengerRewardView), 100, 1));
                var reward = new MidChallengerRewardView(UIMgr.Instance.GetPanel(UIDefine.ChallengerRewardView.name).view);
                Assert.Equal(2, reward.rankPerList.numItems); // 个人榜的两档奖励（ChallengerFortressRewardDB 组 2）
                Assert.True(Stage.inst.SimulateClick(reward.btntab2)); // 第二场的页签：那一场的奖励档
                // Clicking the second tab moves the reward controller to index 1. The list still
                // holds two tiers for that round.
                Assert.Equal(1, reward.ctReward.selectedIndex);
                Assert.Equal(2, reward.rankPerList.numItems);

                // Both panels are hidden before the map switch, so the settlement further down has
                // to open the rank view again by itself.
                UIMgr.Instance.HidePanel(UIDefine.ChallengerRewardView);
                UIMgr.Instance.HidePanel(UIDefine.ChallengerRankView);

                // 进要塞地图（ChallengerFortressDB 的 4001）：追踪栏换成团队页，团队经验条的上限是 ChallengerFortressTeamDB 团队 1 的 1 级；
                // 服务器给的安全区半径 3000 是 ChallengerFortressCircleDB 圈 1 的第一圈，主界面的安全区按钮倒计时到它缩小（600 秒）
                World.SwitchMap(new AppearMapProperty { MapCode = "4001", MapName = "挑战者要塞" }, DungeonTests.HeroAppears, () => LoadSceneManager.Instance.sceneId == "4001");
                // The team push gives team 5 at level 1. The experience bar's max is set from that
                // level's row and is checked as 300 just below.
                GameHarness.Push(ServerCmdDef.S_CHALLENGER_FORTRESS_TEAMDATA, new ChallengerFortressTeam { TeamId = 5, TeamLevel = 1, TeamNumber = 5, LeftTeam = 10 });
                var team = main.view.GetChild("objTask").asCom.GetChild("objChallengerTeam").asCom;
                // The tracking panel is found by child names under objTask, and the progress max
                // is read straight from the bar.
                Assert.Equal(300, team.GetChild("proBarTeamLvExp").asProgress.max);
                Assert.True(Stage.inst.SimulateClick(team.GetChild("btnCTTips"))); // 团队说明：本级的 TIPS
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonTipsView), 100, 1));
                UIMgr.Instance.HidePanel(UIDefine.CommonTipsView);
                // BeginTime is the current server second, so the safe-zone countdown starts at its
                // full length and the check below looks for a time just under ten minutes.
                GameHarness.Push(ServerCmdDef.S_CHALLENGER_FORTRESS_SELECT_SAFE_RANGE, new ChallengerFortressSafeRange { X = 10000, Y = 10000, Range = 3000, BeginTime = TimeManager.Instance.ServerTimeSecInt, ActivityID = 1 });
                // After the safe-range push, the model is still at stage 0, the first ring.
                Assert.Equal(0, Singleton<ChallengerModel>.Instance.ChallengerFortressSafeRangeData.Stage);
                // 每秒的刷新可能还落在推送的那一秒（10:00），等到下一秒
                Assert.True(GameHarness.RunUntil(() => main.view.GetChild("btnChallengerSafe").visible && main.view.GetChild("btnChallengerSafe").text.Contains("09:5"), 3));

                // 结算阶段（阶段 1，ChallengerFortressDB 的 StageTime 给它 60 秒）里来的结算：结算页显示退出按钮，倒计时读本阶段剩下的秒数
                GameHarness.Push(ServerCmdDef.S_CHALLENGER_FORTRESS_SELECT_STAGE_DATA, new ChallengerFortressStage { Stage = 1, ActivityID = 1, BeginTime = TimeManager.Instance.ServerTimeSecInt });
                // 阶段开头的大标题（StageTimeBigName 1:0），这一秒没有聊天公告也要出
                Assert.True(GameHarness.RunFramesUntil(() => main.view.GetChild("bigTips").visible && main.view.GetChild("bigTips").text == "要塞争夺开始", 100, 1));
                // The settlement (rank 3, score 80) arrives while stage 1 is running and must open
                // the rank view without any click.
                GameHarness.Push(ServerCmdDef.S_CHALLENGER_FORTRESS_SETTLEMENT, new ChallengerFortressSettlement { Rank = 3, Score = 80 });
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChallengerRankView), 100, 1));
                // The wrapper is rebuilt from the panel's current view instead of reusing the one
                // made before the panel was hidden.
                rank = new MidChallengerRankView(UIMgr.Instance.GetPanel(UIDefine.ChallengerRankView.name).view);
                // Controller index 3 is the settlement page. Its exit button shows because the
                // settlement came during the settlement stage.
                Assert.Equal(3, rank.ctRankType.selectedIndex);
                Assert.True(rank.resultCom.GetChild("btnExit").visible);
            });
        }
    }
}

/*
 * Tests the championship panels. Opening ChampionshipsView requests the weekly top three. The rank
 * view's tabs each request their own board, and a score reply that arrives late is stored without
 * filling the support list. With the server clock set inside the round-of-16 window, the match tab
 * offers to enter the watch map. Inside that map, clicking a team asks for its details. The test
 * then moves into a battle map and checks the next monster wave time. The steps share one rank
 * view and one sequence of server pushes, so their order matters.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>锦标赛（任务 55）：菜单的锦标赛打开 ChampionshipsView，请求本周前三名（榜 20301），服务器的榜单填进列表；
    /// 排行按钮打开 ChampionshipsRankView（奖励按本赛季的 ChampionshipDB 行取 CommonRankingDB 的档），它的奖励预览打开 ChampionshipsRewardView；
    /// 对阵里点一支队伍打开 ChampionshipsTeamView，显示支持的花费与奖励并请求这支队伍的信息。</summary>
    public class ChampionshipsTests : System.IDisposable
    {
        /// <summary>
        /// Leaves the world after the test, so the map switches made here do not carry over.
        /// </summary>
        public void Dispose() => World.Leave();
        [Fact]
        public void WeekTopRankAndTeamView()
        {
            MainView main = World.Enter(30);
            GameHarness.Drain();
            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.Championships); // 主界面菜单的锦标赛（FunctionUnlockDB 3275）
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChampionshipsView), 100, 1));
                GeneralRankList req = GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser);
                Assert.Equal(20301, req.RankId);
                // The weekly top request asks for only three rows, PgEnd 3, on board 20301.
                Assert.Equal(3, req.PgEnd);
                var board = new GeneralRankList { RankId = 20301, PgBeg = 1, PgEnd = 3 };
                board.Items.Add(new GeneralRankItem { No = 1, Name = "amy", Uid = "42", K1 = "9" });
                GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, board);
                var view = UIMgr.Instance.GetPanel(UIDefine.ChampionshipsView.name).view;
                var first = view.GetChild("weekList").asList.GetChildAt(0).asCom;
                Assert.Equal("amy", first.GetChild("txtName").text);

                Assert.True(Stage.inst.SimulateClick(view.GetChild("btnRank")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChampionshipsRankView), 100, 1));
                // 积分榜页的奖励预览：ChampionshipsRewardView 列出 ChampionshipDB 的 RankRewardId（301）在 CommonRankingDB 的两档
                var rank = new MidChampionshipsRankView(UIMgr.Instance.GetPanel(UIDefine.ChampionshipsRankView.name).view);
                // The queue is emptied so that the tab clicks' requests are the next ones read.
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(rank.tabScore)); // 积分榜页签：请求积分榜
                Assert.Equal(20301, GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser).RankId);
                Assert.True(Stage.inst.SimulateClick(rank.tabWeek)); // 支持榜页签
                Assert.Equal(20302, GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser).RankId);
                // 积分榜的回复在切到支持榜之后才到：支持榜的列表不按积分榜的行数去读支持榜的数据
                var late = new GeneralRankList { RankId = 20301, PgBeg = 1, PgEnd = 100 };
                late.Items.Add(new GeneralRankItem { No = 1, Name = "amy", TeamName = "7" });
                GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, late);
                // The score board's late reply does not fill the support tab's list, which stays
                // empty.
                Assert.Equal(0, rank.rankList.numItems);
                // Going back to the score tab puts the preview on board 20301's reward tiers.
                Assert.True(Stage.inst.SimulateClick(rank.tabScore));
                Assert.True(Stage.inst.SimulateClick(rank.btnPreview));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChampionshipsRewardView), 100, 1));
                Assert.Equal(2, UIMgr.Instance.GetPanel(UIDefine.ChampionshipsRewardView.name).view.GetChild("rankPerList").asList.numItems);

                // 十六强赛时（ChampionshipCtrlDB 20:20-20:30）对阵页问是否进观战地图，确定后发出请求，服务器送主角进观战地图（ChampionshipDB 的 5002）
                UIMgr.Instance.HidePanel(UIDefine.ChampionshipsRewardView);
                // The server clock is set to 20:25, inside the round-of-16 window, so the match
                // tab asks about the watch map instead of simply showing.
                GameHarness.ServerClockAt(20, 25);
                Assert.True(Stage.inst.SimulateClick(rank.tabMatchDetail));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
                // The queue is emptied before OK, so the next Expect gets the enter-watch-map
                // operation.
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
                Assert.Equal((int)EnumChampionshipsOpt.EnterWatchMap, GameHarness.Expect(ClientCmdDef.C_CHAMPIONSHIP_OPT, ChampionshipOpt.Parser).Type);
                World.SwitchMap(new AppearMapProperty { MapCode = "5002", MapName = "观战" }, DungeonTests.HeroAppears, () => LoadSceneManager.Instance.sceneId == "5002");
                // 观战地图里再打开对阵页：请求本阶段的对阵，服务器的对阵里点一支队伍（ChampionMatchInfoView.OnClickTeam）
                BagTests.OpenFromMenu(main, EnumFunctionId.Championships);
                Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.ChampionshipsView.name).view.GetChild("btnRank")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChampionshipsRankView), 100, 1));
                rank = new MidChampionshipsRankView(UIMgr.Instance.GetPanel(UIDefine.ChampionshipsRankView.name).view);
                // Opening the rank view inside the watch map sends a stage-info request instead of
                // a board request.
                Assert.Equal((int)EnumChampionshipsOpt.ReqStageInfo, GameHarness.Expect(ClientCmdDef.C_CHAMPIONSHIP_OPT, ChampionshipOpt.Parser).Type);
                var stage = new ChampionshipStageInfo { Stage = (uint)EnumChampionStage.RoundSixTeen };
                // One round-of-16 battle with index 1 and team A id 5 fills the round16_1 slot
                // clicked below.
                stage.BattleList.Add(new ChampionshipBattleInfo { Index = 1, TeamA = new ChampionshipTeamInfo { Id = 5, Name = "3" }, TeamB = new ChampionshipTeamInfo { Id = 6, Name = "4" } });
                var info = new ChampionshipInfo();
                info.StageList.Add(stage);
                GameHarness.Push(ServerCmdDef.S_CHAMPIONSHIP_INFO, info);
                // Any requests from the stage push are discarded so that the team click's request
                // is read next.
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(rank.comMatchDetail.GetChild("round16_1").asCom.GetChild("team1")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChampionshipsTeamView), 100, 1));
                ChampionshipOpt opt = GameHarness.Expect(ClientCmdDef.C_CHAMPIONSHIP_OPT, ChampionshipOpt.Parser);
                Assert.Equal((int)EnumChampionshipsOpt.ReqTeamInfo, opt.Type);
                // team1 of round16_1 is team A, so the request carries id 5.
                Assert.Equal(5u, opt.Team.Id);
                // 服务器回同一种操作，带上队伍：队伍界面列出队员、标题是队名
                var team = new ChampionshipTeamInfo { Id = 5, Name = "3" };
                team.PlayerList.Add(new ChampionshipPlayerInfo());
                team.PlayerList.Add(new ChampionshipPlayerInfo());
                // The reply reuses the request's operation type and adds the team with two
                // players, which gives the two rows in listTeam.
                GameHarness.Push(ServerCmdDef.S_CHAMPIONSHIP_OPT, new ChampionshipOpt { Type = opt.Type, Team = team });
                Assert.Equal(2, UIMgr.Instance.GetPanel(UIDefine.ChampionshipsTeamView.name).view.GetChild("listTeam").asList.numItems);
                Assert.Equal(1, UIMgr.Instance.GetPanel(UIDefine.ChampionshipsTeamView.name).view.GetChild("rewardList").asList.numItems);

                // 服务器送主角进本场对决（ChampionshipDB 的副本 5101）：主界面倒计时到本阶段（十六强，20:20 起）的下一波怪，
                // ChampionshipStageDB 阶段 2 的怪物组 1（ChampionshipMonsterDB）第二波在开赛 420 秒后
                World.SwitchMap(new AppearMapProperty { MapCode = "5002_5101", MapName = "锦标赛" }, DungeonTests.HeroAppears, () => Singleton<ChampionshipsModel>.Instance.IsBattle());
                GButton stageTime = main.view.GetChild("btnChampionStage").asButton;
                // The test waits until the stage button is visible and has a title, showing that
                // its countdown has been filled.
                Assert.True(GameHarness.RunUntil(() => stageTime.visible && !string.IsNullOrEmpty(stageTime.title), 3));
                // The next monster time is the round-of-16 begin time plus 420 seconds, the second
                // wave's offset.
                Assert.Equal(Singleton<ChampionshipsModel>.Instance.GetStageBeginTime(EnumChampionStage.RoundSixTeen) + 420, Singleton<ChampionshipsModel>.Instance.GetNextRefMonsterTime());
            });
        }
    }
}

using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>挑战者要塞（任务 54）：菜单的要塞打开 ChallengerView，按场次表（ChallengerFortressControlDB）显示开放日与结算时间；
    /// 排行按钮打开 ChallengerRankView 并请求所选榜，服务器的榜单填进列表；奖励预览打开 ChallengerRewardView 列出该榜的奖励档。</summary>
    public class ChallengerTests
    {
        [Fact]
        public void FortressViewRankRequestAndRewardPreview()
        {
            MainView main = World.Enter(30);
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.Challenger); // 主界面菜单的要塞（FunctionUnlockDB 3274）
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChallengerView), 100, 1));
            var mid = new MidChallengerView(UIMgr.Instance.GetPanel(UIDefine.ChallengerView.name).view);
            Assert.Equal(1, Singleton<ChallengerModel>.Instance.GetChallengerFortressControlCfg().ID); // 界面读的场次

            Assert.True(Stage.inst.SimulateClick(mid.btnRank));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChallengerRankView), 100, 1));
            var rank = new MidChallengerRankView(UIMgr.Instance.GetPanel(UIDefine.ChallengerRankView.name).view);
            GeneralRankList teamReq = GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser);
            Assert.Equal(20202, teamReq.RankId); // 打开时选中队伍榜

            rank.ctRankType.selectedIndex = 2; // 个人榜
            GeneralRankList req = GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser);
            Assert.Equal(20201, req.RankId);
            var board = new GeneralRankList { RankId = 20201, PgBeg = 1, PgEnd = 100, MyNo = 2 };
            board.Items.Add(new GeneralRankItem { No = 1, Name = "amy", Uid = "42", TeamName = "5", K1 = "300" });
            board.Items.Add(new GeneralRankItem { No = 2, Name = "me", Uid = "9001", TeamName = "12", K1 = "120" });
            GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, board);
            Assert.Equal(2, rank.personalRankList.numItems);

            Assert.True(Stage.inst.SimulateClick(rank.btnPreview));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChallengerRewardView), 100, 1));
            var reward = new MidChallengerRewardView(UIMgr.Instance.GetPanel(UIDefine.ChallengerRewardView.name).view);
            Assert.Equal(2, reward.rankPerList.numItems); // 个人榜的两档奖励（ChallengerFortressRewardDB 组 2）

            World.Leave(); // 离开世界，进世界后建的界面销毁
        }
    }
}

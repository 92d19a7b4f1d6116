/*
 * Drives the season rush-rank and open-server rush-rank panels end to end. Each panel is opened
 * from the menu, then the rank request it sends is checked, then a GeneralRankList reply is pushed
 * and the lists it builds are read. The same board object is pushed to both panels, so both read
 * one reply: two entries, the player at rank 2 with value 600, and a page range of 1 to 100.
 */
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>赛季冲榜与开服冲榜（任务 57）：菜单的冲榜打开 SeasonRushRankView，按开着的 SeasonRankingDB 榜分类并请求第一类的榜；
    /// 服务器的榜单按奖励档（SeasonRankingRewardDB）列出名次，够分时显示自己的奖励；开服冲榜（OpenServerRushRankView）按 OpenRankingDB 请求它的榜。</summary>
    public class RushRankTests : System.IDisposable
    {
        /// <summary>
        /// xUnit calls this after each test, so the world is left even when an assertion fails and
        /// the next test starts from a fresh entry.
        /// </summary>
        public void Dispose() => World.Leave();

        [Fact]
        public void SeasonAndOpenServerRushRanks()
        {
            MainView main = World.Enter(30); // 登录时服务器给的时间与开服日（servers.json 的本地1服 12 月 1 日开服）、赛季
            // Draining here means the Expect below matches the request the panel sends, not
            // messages sent while entering the world.
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.SeasonRush); // 右侧菜单的赛季冲榜（FunctionUnlockDB 3221 → 跳转 2030）
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonRushRankView), 100, 1));
            var mid = new MidSeasonRushRankView(UIMgr.Instance.GetPanel(UIDefine.SeasonRushRankView.name).view);
            // The panel must show two categories before its first category's request is checked.
            Assert.Equal(2, mid.listRankType.numItems);
            GeneralRankList req = GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser);
            Assert.Equal(130, req.RankId);
            // MyNo and MyValue place the player inside the board. The later push keeps MyValue at
            // 600 and only moves MyNo to 3, so the player lands in a different reward tier.
            var board = new GeneralRankList { RankId = 130, PgBeg = 1, PgEnd = 100, MyNo = 2, MyValue = "600" };
            board.Items.Add(new GeneralRankItem { No = 1, Name = "amy", Uid = "42", K1 = "1200", Job = 1 });
            board.Items.Add(new GeneralRankItem { No = 2, Name = "me", Uid = "7001", K1 = "600", Job = 1 });
            GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, board);
            Assert.Equal(1 + 2, mid.rankList.numItems); // 逐名列到倒数第三档的上限（第 1 名），再加最后两档
            Assert.True(mid.myReward.visible); // 600 分够最后一档的 100 分
            Assert.Equal(1, mid.myReward.numItems);
            // 第 3 名在 2–3 名那档（10001 ×5），不是最后一档（4–10 名，×2）
            GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, new GeneralRankList { RankId = 130, PgBeg = 1, PgEnd = 100, MyNo = 3, MyValue = "600" });
            // The first child of myReward is the player's reward. Count 5 shows that rank 3 is
            // matched to the 2–3 tier after the push.
            Assert.Equal("5", mid.myReward.GetChildAt(0).asCom.GetChild("txt_count").text);

            // Drain again so the open-server request is not mixed with anything left over from the
            // season panel.
            GameHarness.Drain();
            BagTests.OpenFromMenu(main, EnumFunctionId.OpenServerRushRank); // 右侧菜单的开服冲榜（FunctionUnlockDB 3272 → 跳转 2025）
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.OpenServerRushRankView), 100, 1));
            // The open-server panel asks for the same rank id 130, so the board built above fits
            // it unchanged.
            Assert.Equal(130, GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser).RankId);
            // 服务器的榜单：列出 100 名，第 100 名也有它那一档（OpenRankingDB 11–100 名）的奖励
            GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, board);
            var open = new MidOpenServerRushRankView(UIMgr.Instance.GetPanel(UIDefine.OpenServerRushRankView.name).view);
            // There are 100 rows although board holds only two items, so the row count follows the
            // 1–100 page range rather than Items.
            Assert.Equal(100, open.rankList.numItems);
            // GetChildAt(99) is the 100th and last row. A reward there shows the last tier's upper
            // bound is included.
            Assert.Equal(1, open.rankList.GetChildAt(99).asCom.GetChild("rewardList").asList.numItems);
        }
    }
}

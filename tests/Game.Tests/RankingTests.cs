using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>排行榜（任务 48）：榜单请求带上榜号与页（默认到第 100 名），回包按榜号缓存，错误回包不覆盖缓存。</summary>
    public class RankingTests
    {
        [Fact]
        public void RankRequestAndCachedBoard()
        {
            GameHarness.EnterGame();
            var ranking = Singleton<RankingModule>.Instance;
            GameHarness.Drain();

            ranking.SendGetCommonRankingReq(7, 1);
            GeneralRankList req = GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser);
            Assert.Equal(7, req.RankId);
            Assert.Equal(1, req.PgBeg);
            Assert.Equal(100, req.PgEnd);

            var board = new GeneralRankList { RankId = 7, PgBeg = 1, PgEnd = 100, MyNo = 2 };
            board.Items.Add(new GeneralRankItem { No = 1, Name = "amy", Uid = "42" });
            board.Items.Add(new GeneralRankItem { No = 2, Name = "me", Uid = "9001" });
            GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, board);
            GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, new GeneralRankList { RankId = 7, Res = 2 });
            GeneralRankListInfo cached = ranking.GetNewRankCache(7);
            Assert.Equal(2, cached.items.Count);
            Assert.Equal(2, cached.my_no);
            Assert.Equal("0", cached.my_value);
        }
    }
}

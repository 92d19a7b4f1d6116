/*
 * Checks the ranking flow at two levels. The first test calls RankingModule directly to check the
 * request fields, and checks that a board reply is cached by rank id while a later error reply
 * leaves that cache alone. The second test drives the ranking views through the UI: opening a view
 * sends the level-board request, the pushed reply fills the rows, and the like button and tabs
 * send their own requests. The world-boss button sends a job-specific general rank request once
 * the server clock sits inside its display window.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>排行榜（任务 48）：榜单请求带上榜号与页（默认到第 100 名），回包按榜号缓存，错误回包不覆盖缓存。</summary>
    public class RankingTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void RankRequestAndCachedBoard()
        {
            World.Enter();
            var ranking = Singleton<RankingModule>.Instance;
            GameHarness.Drain();

            // Only the rank id and start page are passed; the request's end defaults to 100, as
            // the asserts show.
            ranking.SendGetCommonRankingReq(7, 1);
            GeneralRankList req = GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser);
            Assert.Equal(7, req.RankId);
            Assert.Equal(1, req.PgBeg);
            Assert.Equal(100, req.PgEnd);

            var board = new GeneralRankList { RankId = 7, PgBeg = 1, PgEnd = 100, MyNo = 2 };
            board.Items.Add(new GeneralRankItem { No = 1, Name = "amy", Uid = "42" });
            board.Items.Add(new GeneralRankItem { No = 2, Name = "me", Uid = "7001" });
            GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, board);
            // This reply for the same rank carries a nonzero Res, so it is an error; the cache
            // read next must still hold the first board.
            GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, new GeneralRankList { RankId = 7, Res = 2 });
            GeneralRankListInfo cached = ranking.GetNewRankCache(7);
            // Two items and my_no 2 both come from the first board, which shows the error reply
            // did not overwrite it.
            Assert.Equal(2, cached.items.Count);
            Assert.Equal(2, cached.my_no);
            Assert.Equal("0", cached.my_value);
        }

        /// <summary>排行榜界面：按 RankingListDB 分类列出，打开即请求等级榜，榜单回来列出名次；点战力类请求战力榜；点赞发出。</summary>
        [Fact]
        public void RankingViewListsKindsBoardsAndLikes()
        {
            MainView main = World.Enter(30);
            GameHarness.Drain();

            // 怪物入侵界面快照的排行按钮（MonsterSiegeSnapShootCom）
            MonsterSiegeTests.OpenSiege(main);
            GameHarness.Drain();
            // The rank button on the monster siege snapshot opens the ranking view, which requests
            // board 101 as soon as it opens.
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.MonsterSiegeView.name).view.GetChild("snapShoot").asCom.GetChild("btnRank")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.RankingView)));
            var mid = new MidRankingView(UIMgr.Instance.GetPanel(UIDefine.RankingView.name).view);
            Assert.Equal(101, GameHarness.Expect(ClientCmdDef.C_RANK_COMBAT_SHINE_LIST_REQ, CombatAndShineRankList.Parser).RankId);
            var tabs = mid.typelist.GetChildren().Select(c => c.asCom.GetChild("btnTab").asButton).ToList();
            // The tabs come from the RankingListDB kinds, in table order.
            Assert.Equal(new[] { "等级", "战力" }, tabs.Select(t => t.title));

            var board = new CombatAndShineRankList { RankId = 101, MyNo = 2 };
            board.Items.Add(new CombatAndShineRankItem { No = 1, Name = "amy", Job = 1, Sex = 1, Level = 40, Uid = "42", Value = 40 });
            board.Items.Add(new CombatAndShineRankItem { No = 2, Name = "me", Job = 1, Sex = 1, Level = 30, Uid = "7001", Value = 30 });
            GameHarness.Push(ServerCmdDef.S_RANK_COMBAT_SHINE_RES, board);
            Assert.Equal(2, mid.ranklist.numItems);
            GComponent first = mid.ranklist.GetChildAt(0).asCom;
            Assert.Equal("amy", first.GetChild("name").text);
            // cindex 0 marks first place.
            Assert.Equal(0, first.GetController("cindex").selectedIndex);
            // The second row's Uid equals the hero's player id, so its cIsSelf controller is on.
            Assert.Equal(1, mid.ranklist.GetChildAt(1).asCom.GetController("cIsSelf").selectedIndex);

            Assert.True(Stage.inst.SimulateClick(first.GetChild("btnGood")));
            CSRankClickLike like = GameHarness.Expect(ClientCmdDef.C_RANK_CLICK_LIKE, CSRankClickLike.Parser);
            // The like targets the clicked row's uid on the board being shown.
            Assert.Equal("42", like.DstPlayerId);
            Assert.Equal(101, like.Rankid);
            GameHarness.Push(ServerCmdDef.S_RANK_CLICK_LIKE, new CSRankClickLike { DstPlayerId = "42", Rankid = 101, Res = 1 }); // 点赞被拒：提示原因
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonTipLineView), 100, 2));
            GComponent tips = UIMgr.Instance.GetPanel(UIDefine.CommonTipLineView.name).view;
            // A Res of 1 is a rejection; the tip line panel is given up to 600 frames to show the
            // matching label.
            Assert.True(GameHarness.RunFramesUntil(() => tips.GetChildren().OfType<GLabel>().Any(l => l.visible && l.title == "今天已经为该玩家点过赞了"), 600));

            Assert.True(Stage.inst.SimulateClick(tabs[1]));
            // The second tab is the combat-power kind, which requests board 102.
            Assert.Equal(102, GameHarness.Expect(ClientCmdDef.C_RANK_COMBAT_SHINE_LIST_REQ, CombatAndShineRankList.Parser).RankId);

            // 主界面的世界首领按钮（MainView.OnClickBtnWorldBoss，TimeLimitNoticeDB 400 的 12:00-12:30 里显示）：本职业的榜（职业 1 是 120）
            UIMgr.Instance.HidePanel(UIDefine.RankingView);
            UIMgr.Instance.HidePanel(UIDefine.MonsterSiegeView);
            // The server clock is moved into the world-boss notice window, so the main view's
            // button becomes visible.
            GameHarness.ServerClockAt(12, 1);
            GButton worldBoss = new MidMainView(main.view).objChat.GetChild("btnWorldBoss").asButton;
            Assert.True(GameHarness.RunUntil(() => worldBoss.visible, 5));
            UIMgr.Instance.HidePanel(UIDefine.CommonCheckView); // 去世界首领地图的提示（DungeonModel.GotoBossTransMapTips）：不去
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(worldBoss));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonRankView)));
            // The job-1 hero's world-boss board is 120.
            Assert.Equal(120, GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser).RankId);
            var hurt = new GeneralRankList { RankId = 120, PgBeg = 1, PgEnd = 100, MyNo = 1 };
            hurt.Items.Add(new GeneralRankItem { No = 1, Name = "me", Uid = "7001" });
            GameHarness.Push(ServerCmdDef.S_GENERALRANK_ACK, hurt);
            var common = new MidCommonRankView(UIMgr.Instance.GetPanel(UIDefine.CommonRankView.name).view);
            // The single pushed item fills the common rank list, and its name is shown in
            // textName.
            Assert.Equal(1, common.listRank.numItems);
            Assert.Equal("me", common.listRank.GetChildAt(0).asCom.GetChild("textName").text);
            Assert.Equal(2, common.listAward.numItems); // 本阶段世界首领（GlobalBossId 1）的两档奖励（GlobalBossRankDB）
        }
    }
}

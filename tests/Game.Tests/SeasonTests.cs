/*
 * Runs one long pass through the season view inside GameHarness.Clean. It covers the season page
 * with its stages, world event and territories, then the military-rank page, the settlement page
 * and its ranking tabs, and the shop. It ends with the public stage reached by a pushed
 * SeasonInfo. The steps depend on one another: the task pushed before btnGo is what lets the hero
 * start pathfinding, and pathfinding is stopped before the menu reopens the view. mid and season
 * are built once and still used after the view is closed and reopened. At the end the view is
 * hidden, and another menu entry must still open.
 */
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>赛季（任务 57）：主界面菜单的赛季打开 SeasonView，按服务器推送的赛季与阶段显示赛季名、各阶段、军衔；
    /// 各页（赛季、军衔、结算、商店）都能切换，结算页的奖励预览列出结算阶段的奖励，关上之后别的界面照常打开。</summary>
    public class SeasonTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void SeasonViewShowsTheSeasonItsTabsAndClosesClean()
        {
            MainView main = BagTests.HeroEnters((PropCode.Attr_Level, 30), (PropCode.Attr_MilitaryRankLevel, 1));
            GameHarness.Drain();
            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.Season); // 主界面菜单的赛季（FunctionUnlockDB 3206 → FunctionInterfaceLinkDB）
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonView), 100, 1));
                var mid = new MidSeasonView(UIMgr.Instance.GetPanel(UIDefine.SeasonView.name).view);
                Assert.Equal("第一赛季", mid.txtSeaonName.text);
                var season = new MidSeasonSubView(mid.pageSeason);
                // Two stages are listed, and the current stage starts selected at index 0.
                Assert.Equal(2, season.stageList.numItems);
                // 第一阶段的世界事件：SeasonTaskDB 的 30001 在赛季第 14 天（今天）5:00-22:00，标题是它的任务名，奖励两件；
                // 本阶段开放的领地：TerritoryDB 的两块（第 3 天）与领地战（SeasonFunctionUnlockDB 第 4 天）
                var worldEvent = season.comNormal.GetChild("labWorldEvent").asLabel;
                Assert.Equal("骷髅来袭", worldEvent.title);
                // Two rewards are read from the listReward child of the world-event label.
                Assert.Equal(2, worldEvent.GetChild("listReward").asList.numItems);
                Assert.Equal(3, season.listTerri.numItems);
                GameHarness.Expect(ClientCmdDef.C_QRY_SEASON_INFO, SeasonInfo.Parser); // 无包体的请求
                // 最后一阶段还没到：点它只提示，仍选着本阶段；新赛季预览打开 SeasonNewSeasonView
                Assert.True(FairyGUI.Stage.inst.SimulateClick(season.stageList.GetChildAt(1)));
                Assert.Equal(0, season.stageList.selectedIndex);
                Assert.True(FairyGUI.Stage.inst.SimulateClick(season.btnShowPreview));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonNewSeasonView), 100, 1));
                UIMgr.Instance.HidePanel(UIDefine.SeasonNewSeasonView);
                // 服务器给了主角这个事件的任务：前往关上赛季界面，主角去做它（寻路到任务目标），再从菜单打开赛季
                var all = new AllTask();
                all.Tasks.Add(World.Task(30001, 12, 0, 5));
                GameHarness.Push(ServerCmdDef.ALL_TASK, all);
                Assert.True(FairyGUI.Stage.inst.SimulateClick(season.comNormal.GetChild("btnGo")));
                Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.SeasonView));
                // Pathfinding must be in progress right after btnGo. It is stopped at once so the
                // hero is not moving during the later steps.
                Assert.Equal(AIData.EnumFindPathState.FindIng, Singleton<AIFindPathModel>.Instance.GetIsFinding());
                Singleton<AIFindPathModel>.Instance.StopFindPath();
                BagTests.OpenFromMenu(main, EnumFunctionId.Season);
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonView), 100, 1));

                Assert.True(FairyGUI.Stage.inst.SimulateClick(mid.tabList.GetChild("tabMilitaryRank"))); // 军衔页签
                // ctPage index 1 is the military-rank page; gradeList then holds three grades.
                Assert.Equal(1, mid.ctPage.selectedIndex);
                Assert.Equal(3, new MidSeasonMilitaryRankSubView(mid.pageMilitaryRank).gradeList.numItems);
                GameHarness.Expect(ClientCmdDef.C_GET_MILITARYRANK_INFO, SeasonInfo.Parser); // 无包体的请求
                // 军衔的上限说明：本阶段 SeasonStagePvpScoreDB 的充值条件与提升
                Assert.True(FairyGUI.Stage.inst.SimulateClick(new MidSeasonMilitaryRankSubView(mid.pageMilitaryRank).btnCapTips));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonMilitaryHelpView), 100, 1));
                // The text combines the money symbol, the recharge amount 30 and the 20% raise of
                // the cap.
                Assert.Equal("累计充值达到" + GlobalVar.MONEY_SYMBOL + "30，获取上限提升20%", UIMgr.Instance.GetPanel(UIDefine.SeasonMilitaryHelpView.name).view.GetChild("upTips").text);
                UIMgr.Instance.HidePanel(UIDefine.SeasonMilitaryHelpView);
                Assert.True(FairyGUI.Stage.inst.SimulateClick(mid.tabList.GetChild("tabJiesuan"))); // 结算页签
                // 结算页的奖励预览：SeasonRankRewardView 列出最近的结算阶段（SeasonStageDB 阶段 1 的 RewardId）行会榜的两档（SeasonRewardDB）
                Assert.True(FairyGUI.Stage.inst.SimulateClick(new FairyGUI.MidSeasonJieSuanSubView(mid.pageJieSuan).btnPreview));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonRankRewardView), 100, 1));
                Assert.Equal(2, new MidSeasonRankRewardView(UIMgr.Instance.GetPanel(UIDefine.SeasonRankRewardView.name).view).rankGuildList.numItems);
                UIMgr.Instance.HidePanel(UIDefine.SeasonRankRewardView);
                var jieSuan = new FairyGUI.MidSeasonJieSuanSubView(mid.pageJieSuan);
                // Drain before the PVP tab so that Expect finds the rank request sent by that
                // click and nothing queued earlier.
                GameHarness.Drain();
                Assert.True(FairyGUI.Stage.inst.SimulateClick(jieSuan.tabPVP)); // 结算页的 PVP 榜页签：请求 PVP 榜
                // 20102 is the rank id of the PVP tab. The following PVE click is not checked for
                // a request.
                Assert.Equal(20102, GameHarness.Expect(ClientCmdDef.C_GENERALRANK_REQ, GeneralRankList.Parser).RankId);
                Assert.True(FairyGUI.Stage.inst.SimulateClick(jieSuan.tabPVE)); // PVE 榜页签：它的称号（SeasonDB 的 PveTitle）
                Assert.True(FairyGUI.Stage.inst.SimulateClick(mid.tabList.GetChild("tabShop"))); // 商店页签
                // 商店的 PVE 页签：本赛季 SeasonShopDB 标签 2 的两件，兑换打开通用购买界面
                var shop = new MidSeasonShopSubView(mid.pageShop);
                Assert.Equal(2, shop.goodsList.numItems);
                Assert.True(FairyGUI.Stage.inst.SimulateClick(mid.pageShop.GetChild("tabPVE")));
                // Switching tabs sets ctShopType to 1. The goods count is 2 on both tabs, so the
                // controller index is what shows the switch happened.
                Assert.Equal(1, shop.ctShopType.selectedIndex);
                Assert.Equal(2, shop.goodsList.numItems);
                Assert.True(FairyGUI.Stage.inst.SimulateClick(shop.goodsList.GetChildAt(0).asCom.GetChild("btnExchange")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonItemBuyView), 100, 1));
                UIMgr.Instance.HidePanel(UIDefine.CommonItemBuyView);
                // 服务器进到最后一阶段（公示期，ServerSeasonDB 本服的下赛季已过公告日）：赛季页签显示下赛季匹配的服务器（KfSeverNameDB）与赛区
                GameHarness.Push(ServerCmdDef.S_SEASON_INFO, new SeasonInfo { SeasonId = 1, SeasonStageId = 2, BeginTime = Singleton<SeasonModel>.Instance.GetSeaonBeginTime() });
                // Waits until the connection is no longer paused, so the pushed info has been
                // handled before the season tab is clicked.
                Assert.True(GameHarness.RunUntil(() => !HallConnector.Instance.isPause));
                Assert.True(FairyGUI.Stage.inst.SimulateClick(mid.tabList.GetChild("tabSeason")));
                Assert.Equal(0, mid.ctPage.selectedIndex);
                // ctStage index 3 shows comPublic, the panel from which the next server and zone
                // texts are read.
                Assert.Equal(3, season.ctStage.selectedIndex);
                Assert.Equal("匹配服务器：本地1服-本地2服", season.comPublic.GetChild("txtNextServer").text);
                Assert.Equal("所在赛区：一区", season.comPublic.GetChild("txtNextZone").text);
                UIMgr.Instance.HidePanel(UIDefine.SeasonView);
                // The condition never holds, so this just runs two frames to let the hide finish
                // before the check.
                GameHarness.RunFramesUntil(() => false, 2);
                Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.SeasonView));

                // 关上之后别的界面照常打开：赛季冲榜（菜单 3221 → 2030）
                BagTests.OpenFromMenu(main, EnumFunctionId.SeasonRush);
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonRushRankView), 100, 1));
            });
        }
    }
}

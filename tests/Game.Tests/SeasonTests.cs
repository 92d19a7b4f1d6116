using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>赛季（任务 57）：主界面菜单的赛季打开 SeasonView，按服务器推送的赛季与阶段显示赛季名、各阶段、军衔；
    /// 各页（赛季、军衔、结算、商店）都能切换，结算页的奖励预览列出结算阶段的奖励，关上之后别的界面照常打开。</summary>
    public class SeasonTests
    {
        [Fact]
        public void SeasonViewShowsTheSeasonItsTabsAndClosesClean()
        {
            MainView main = BagTests.HeroEnters((PropCode.Attr_Level, 30), (PropCode.Attr_MilitaryRankLevel, 1));
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.Season); // 主界面菜单的赛季（FunctionUnlockDB 3206 → FunctionInterfaceLinkDB）
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonView), 100, 1));
            var mid = new MidSeasonView(UIMgr.Instance.GetPanel(UIDefine.SeasonView.name).view);
            Assert.Equal("第一赛季", mid.txtSeaonName.text);
            Assert.Equal(2, new MidSeasonSubView(mid.pageSeason).stageList.numItems);
            GameHarness.Expect(ClientCmdDef.C_QRY_SEASON_INFO, SeasonInfo.Parser); // 无包体的请求

            mid.ctPage.selectedIndex = 1; // 军衔
            Assert.Equal(3, new MidSeasonMilitaryRankSubView(mid.pageMilitaryRank).gradeList.numItems);
            GameHarness.Expect(ClientCmdDef.C_GET_MILITARYRANK_INFO, SeasonInfo.Parser); // 无包体的请求
            mid.ctPage.selectedIndex = 2; // 结算
            // 结算页的奖励预览：SeasonRankRewardView 列出最近的结算阶段（SeasonStageDB 阶段 1 的 RewardId）行会榜的两档（SeasonRewardDB）
            Assert.True(FairyGUI.Stage.inst.SimulateClick(new FairyGUI.MidSeasonJieSuanSubView(mid.pageJieSuan).btnPreview));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonRankRewardView), 100, 1));
            Assert.Equal(2, new MidSeasonRankRewardView(UIMgr.Instance.GetPanel(UIDefine.SeasonRankRewardView.name).view).rankGuildList.numItems);
            UIMgr.Instance.HidePanel(UIDefine.SeasonRankRewardView);
            mid.ctPage.selectedIndex = 3; // 商店
            mid.ctPage.selectedIndex = 0;
            UIMgr.Instance.HidePanel(UIDefine.SeasonView);
            GameHarness.RunFramesUntil(() => false, 2);
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.SeasonView));

            // 关上之后别的界面照常打开：赛季冲榜（菜单 3221 → 2030）
            BagTests.OpenFromMenu(main, EnumFunctionId.SeasonRush);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonRushRankView), 100, 1));
            World.Leave(); // 离开世界，进世界后建的界面销毁
        }
    }
}

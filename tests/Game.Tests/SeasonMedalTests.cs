/*
 * Exercises the season medal panel reached from the season view. It opens the achievement page,
 * feeds it server achievement data, claims everything, and opens a talent's detail. The hero
 * enters at level 30 with military rank 1 and one season achievement point; that point lights the
 * talent tab's red dot. Requests are checked with Expect in the order the clicks send them. The
 * pushed AllAchievementData goes into SeasonMedalModel before the red dots and the claim-all
 * button are checked.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>赛季勋章（任务 58）：赛季界面的成就按钮打开 SeasonMedalView，成就页请求本赛季的成就数据并按成就表列出；
    /// 服务器的成就数据进模型（完成未领的亮红点），领取请求带上任务；天赋页列出本赛季的天赋，点一个打开 SeasonMedalSkillView。</summary>
    public class SeasonMedalTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void MedalAchievementsFromTheServerAndTalentDetail()
        {
            MainView main = BagTests.HeroEnters((PropCode.Attr_Level, 30), (PropCode.Attr_MilitaryRankLevel, 1), (PropCode.Attr_SeasonAchievementPoint, 1));
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.Season);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonView), 100, 1));
            var season = new MidSeasonView(UIMgr.Instance.GetPanel(UIDefine.SeasonView.name).view);
            Assert.True(season.btnAchieve.visible);
            Assert.True(Stage.inst.SimulateClick(season.btnAchieve));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonMedalView), 100, 1));
            AchievementOpt req = GameHarness.Expect(ClientCmdDef.C_ACHIEVEMENT_OPT, AchievementOpt.Parser);
            // OptType 1 is the query sent when the page opens; the claim-all click later sends
            // OptType 3.
            Assert.Equal(1u, req.OptType);
            Assert.Equal(1u, req.SeasonId);
            var mid = new FairyGUI.MidSeasonMedalView(UIMgr.Instance.GetPanel(UIDefine.SeasonMedalView.name).view);
            var achieve = new FairyGUI.MidSeasonMedalAchieveSubView(mid.SeasonMedalAchieveSubView);
            Assert.Equal(2, achieve.listInfo.asTree.rootNode.numChildren); // 两项成就

            var all = new AllAchievementData { SeasonId = 1 };
            var data = new AchievementData { AchievementId = 101, Progress = 12 };
            // One task that is Finished but not yet claimed is enough to make HasAchievementRed
            // true and show the claim-all button.
            data.TaskList.Add(new NetCmd.AchievementTaskData { TaskId = 10101, State = (int)AchievementTaskState.Finished });
            all.AchievementList.Add(data);
            GameHarness.Push(ServerCmdDef.S_ACHIEVEMENT_ALL_DATA, all);
            Assert.True(Singleton<SeasonMedalModel>.Instance.HasAchievementRed());
            // The same model state drives both the tab dot and the season view's button dot, so
            // both are checked after a single push.
            Assert.True(mid.listTab.GetChild("tabAchievement").asCom.GetChild("redPoint").visible); // 勋章的红点（116）：成就页签与赛季界面的成就按钮
            Assert.True(season.btnAchieve.GetChild("redPoint").visible);
            Assert.True(achieve.btnGetAll.visible);
            Assert.True(Stage.inst.SimulateClick(achieve.btnGetAll));
            AchievementOpt getAll = GameHarness.Expect(ClientCmdDef.C_ACHIEVEMENT_OPT, AchievementOpt.Parser);
            Assert.Equal(3u, getAll.OptType);

            // 天赋页签的红点：有 1 个赛季成就点，够点第一个天赋（TalentDB 1：无前置，消耗 46×1）
            Assert.True(mid.listTab.GetChild("tabSkill").asCom.GetChild("redPoint").visible);
            // 天赋页：本赛季的天赋排成一行，点第一个打开它的详情
            Assert.True(Stage.inst.SimulateClick(mid.listTab.GetChild("tabSkill")));
            // ctPage index 1 is the talent page, reached by clicking tabSkill.
            Assert.Equal(1, mid.ctPage.selectedIndex);
            var comNode = new FairyGUI.MidSeasonMedalTalentSubView(mid.SeasonMedalTalentSubView).comNode;
            var row = comNode.GetChild("comParent1").asCom;
            Assert.Equal(2, row.numChildren);
            // Clicking the first child of the first row opens the detail of the first talent.
            Assert.True(Stage.inst.SimulateClick(row.GetChildAt(0)));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SeasonMedalSkillView), 100, 1));
            Assert.Equal("消耗赛季成就点", new FairyGUI.MidSeasonMedalSkillView(UIMgr.Instance.GetPanel(UIDefine.SeasonMedalSkillView.name).view).txtCost.text); // TalentDB 的消耗道具 46
        }
    }
}

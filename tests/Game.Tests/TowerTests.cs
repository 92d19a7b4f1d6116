/*
 * Walks the tower, epic-dungeon and bloody-tower screens, each opened from the main view's
 * right-side menu. The world is entered at level 30 with Attr_TowerStoreyMax 1, so one storey
 * counts as cleared and storey 2 is next. Empty duplicate counts and a team-leave ack are pushed
 * first, so the start button enters directly instead of as a team. The test checks the floor list
 * and selection, the enter request and the ack that closes the view, the box level-up panel, and
 * the item counts of the other two views. Dispose leaves the world.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>史诗副本与爬塔（任务 50）：各界面由主界面右侧菜单的爬塔、史诗副本、血色之塔打开；史诗副本界面按 DuplicateDB 的史诗类列出副本、显示 EpicDuplicateDB 的首领奖励；塔界面按 DuplicateDB 的阶梯副本列出各层、选中下一层；开始挂塔发出那一层的进入请求；
    /// 宝箱升级按钮打开 TowerBoxLvUpView，按 TreasureBoxLevelDB 显示当前与下一级的上限；
    /// 赛季爬塔界面（DungeonTowerView）按本赛季阶段的血色之塔（SeasonStageDB.BloodDupId）显示三类奖励。</summary>
    public class TowerTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void TowerFloorsEnterAndBoxLevel()
        {
            MainView main = World.Enter(30, (PropCode.Attr_TowerStoreyMax, 1));
            GameHarness.Push(ServerCmdDef.S_DUPLICATE_DATE_LIST, new DuplicationDateList()); // 登录后服务器给的副本次数（这里都还没打过）
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_LEAVE, new NewTeamLeave { Result = 0 }); // 不在队伍里（单人层直接进入）
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.Tower); // 右侧菜单的爬塔（开服第 10 天起）
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TowerView));
            // The wrapper is built once and still used after the view is reopened further down,
            // which relies on the panel keeping the same view object.
            var mid = new MidTowerView(UIMgr.Instance.GetPanel(UIDefine.TowerView.name).view);
            Assert.Equal(3, mid.TowerLevelList.numItems);
            Assert.Equal(1, mid.rewardList.numItems); // 第 2 层（已过 1 层）的通关奖励
            // With one storey cleared, the view selects storey 2 by default.
            Assert.Equal("2", mid.textLevel.parsedText);
            Assert.True(Stage.inst.SimulateClick(mid.TowerLevelList.GetChildAt(0))); // 点第 1 层：选中它
            Assert.Equal("1", mid.textLevel.parsedText);
            // Selects the second item again, which is the storey whose dungeon id 302 the start
            // request must carry.
            Assert.True(Stage.inst.SimulateClick(mid.TowerLevelList.GetChildAt(1)));

            Assert.True(Stage.inst.SimulateClick(mid.btnStart));
            DuplicationOpt enter = GameHarness.Expect(ClientCmdDef.C_DUPLICATE_OPTREQ, DuplicationOpt.Parser);
            Assert.Equal(302, enter.DmID);
            // OptType 1 with Code 0 is an accepted enter, and the tower view closes on it.
            GameHarness.Push(ServerCmdDef.S_DUPLICATE_OPTACK, new DuplicationOpt { OptType = 1, DmID = 302, Code = 0 });
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.TowerView));

            BagTests.OpenFromMenu(main, EnumFunctionId.Tower);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TowerView));
            Assert.True(Stage.inst.SimulateClick(mid.btnLvupLimit));
            // The level-up panel does not open in the same frame as the click, so the test runs up
            // to 100 frames waiting for it.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TowerBoxLvUpView), 100, 1));

            UIMgr.Instance.HidePanel(UIDefine.TowerBoxLvUpView);
            BagTests.OpenFromMenu(main, EnumFunctionId.Epic); // 右侧菜单的史诗副本（跳转 3321）
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.DungeonDevilView));
            var devil = new TALNEZOGame.MidDungeonDevilView(UIMgr.Instance.GetPanel(UIDefine.DungeonDevilView.name).view);
            Assert.Equal(2, devil.listDungeon.numItems);
            Assert.Equal(1, devil.listBossReward.numItems);

            BagTests.OpenFromMenu(main, EnumFunctionId.BloodyTower); // 右侧菜单的血色之塔（跳转 3319）
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.DungeonTowerView));
            // The season tower view has no wrapper here, so its reward list is found by child
            // name; the three items are the three reward kinds.
            Assert.Equal(3, UIMgr.Instance.GetPanel(UIDefine.DungeonTowerView.name).view.GetChild("rewardList").asList.numItems);
        }
    }
}

/*
 * Drives the area-conquer flow through the UI. It enters the world, feeds server messages with
 * GameHarness.Push, clicks the live FairyGUI objects with Stage.SimulateClick, and runs frames
 * until panels appear. The checks read shared singletons (ACModel, UIMgr, AIFindPathModel), so the
 * order of steps matters. The conquer progress and found monsters are pushed before the view is
 * opened, because the view's refresh labels depend on them. Each path that is started is stopped
 * before the next path check, so every check sees a fresh start. All steps run inside
 * GameHarness.Clean.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>区域征服（任务 52）：攻略界面加点页的“去征服”（跳转 2）打开 ACView，按本赛季第一章的 AreaConquerDB 目标列出收集物、藏宝图碎片、钥匙与宝箱；
    /// 服务器的任务进度进模型（可领的目标）；已发现的征服怪有刷怪点（MonsterRefDB）的显示已刷新，服务器报它刷新时弹刷新提示，提示的前往与界面的挑战都寻路去它的刷怪点；
    /// 藏宝图打开 ACCollectView，奖励预览打开 ACRewardView。</summary>
    public class ACTests : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes the test class after each test, so World.Leave runs even when an
        /// assertion has thrown.
        /// </summary>
        public void Dispose() => World.Leave();

        [Fact]
        public void ConquerViewTargetsCollectAndRewards()
        {
            MainView main = World.Enter(30);
            GameHarness.Clean(() =>
            {
                var task = new AreaConquerOpt { Opt = 0 };
                task.TaskList.Add(new ACTaskData { TaskId = 1001, Progress = 1, State = (int)ACRewardState.CanGet });
                task.FindMonsterList.Add(new uint[] { 1203, 1204 }); // 已发现的征服怪
                GameHarness.Push(ServerCmdDef.S_AREA_CONQUER_OPT, task); // 登录后服务器给的征服进度
                // This assertion comes before Drain, so it relies on Push having updated ACModel
                // at once.
                Assert.Equal(ACRewardState.CanGet, Singleton<ACModel>.Instance.GetTargetState(1001));
                GameHarness.Drain();

                // 主界面固定菜单的攻略，加点攻略页的“去征服”（跳转 2）
                BagTests.OpenFromMenu(main, (EnumFunctionId)2034);
                // The attribute-point page is found by its type among the StrategyView's direct
                // children, not by its name.
                var strategy = System.Array.Find(UIMgr.Instance.GetPanel(UIDefine.StrategyView.name).view.GetChildren(), c => c is StrategyAttrPointCom) as StrategyAttrPointCom;
                Assert.True(Stage.inst.SimulateClick(strategy.GetChild("btnToAC")));
                // The view does not open within the click, so the test runs frames until
                // PanelIsShow reports that it is shown.
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ACView), 100, 1));
                var mid = new MidACView(UIMgr.Instance.GetPanel(UIDefine.ACView.name).view);
                Assert.Equal(2, mid.itemList.numItems); // 第一章的两件收集物
                Assert.Equal(2, mid.monsterList.numItems); // 第一章的两个征服怪（组 5）
                for (int i = 0; i < 2; i++)
                {
                    Assert.Equal("已刷新", mid.monsterList.GetChildAt(i).asCom.GetChild("txtRefresh").text); // 有刷怪点，刷新时间已过
                }
                Assert.True(Stage.inst.SimulateClick(mid.tabShowDrop)); // 掉落页签：选中的怪的掉落（MonsterDropShow）
                Assert.Equal(2, mid.comShowDrop.GetChild("dropList").asList.numItems);
                // This goes back to the monster tab, whose comShowMonster holds the Challenge
                // button clicked at the end of the test.
                Assert.True(Stage.inst.SimulateClick(mid.tabShowMonster));

                Assert.True(Stage.inst.SimulateClick(mid.mapItem)); // 没有碎片可用：打开藏宝图收集
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ACCollectView), 100, 1));
                UIMgr.Instance.HidePanel(UIDefine.ACCollectView, true); // 关上回到征服界面
                // The test waits for ACView again because its lists and buttons are used in the
                // steps below.
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ACView), 100, 1));

                Assert.True(Stage.inst.SimulateClick(mid.btnPreview)); // 奖励预览
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ACRewardView), 100, 1));
                UIMgr.Instance.HidePanel(UIDefine.ACRewardView);

                // 服务器报骷髅兵刷新了：刷新提示的前往寻路去它在野外的刷怪点（先走向主城去野外的传送阵）
                GameHarness.Push(ServerCmdDef.S_AC_MONSTER_REFRES, new ACMonsterRefresh { MonsterIdx = 1203, Time = TimeManager.Instance.ServerTimeSecInt });
                // No frames run between the push and this check, so the tip must open while the
                // message is handled.
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TipsMonsterRefreshView));
                var tip = new MidTipsMonsterRefreshView(UIMgr.Instance.GetPanel(UIDefine.TipsMonsterRefreshView.name).view);
                Assert.Equal("骷髅兵", tip.txtName.text);
                Assert.True(Stage.inst.SimulateClick(tip.btnGo));
                Assert.True(Singleton<AIFindPathModel>.Instance.IsFindingPath());
                Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.TipsMonsterRefreshView));
                // The path is stopped here so the IsFindingPath check below can only pass if the
                // Challenge click starts a new path.
                Singleton<AIFindPathModel>.Instance.StopFindPath();

                // 征服界面选中的怪的挑战：同样寻路去刷怪点，界面关上
                Assert.True(Stage.inst.SimulateClick(mid.comShowMonster.GetChild("btnChallenge")));
                Assert.True(Singleton<AIFindPathModel>.Instance.IsFindingPath());
                Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.ACView));
                Singleton<AIFindPathModel>.Instance.StopFindPath();
            });
        }
    }
}

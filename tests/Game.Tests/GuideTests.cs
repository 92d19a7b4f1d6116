/*
 * Checks two signals on the main view. The first is the daily button's red point, which follows
 * the guide data pushed by the server. The second is the task guide, which starts when a task is
 * accepted and is finished by clicking the masked button. The red point is read both from
 * RedManager and from the button's redPoint child, so the model and the view are checked together.
 * Schedule info with no claimable progress is pushed first, so that only the guide units decide
 * the red state.
 */
using FairyGUI;
using NetCmd;
using Xunit;

namespace Game.Tests
{
    /// <summary>进度信号（任务 79）：主界面日常按钮的红点随日常模块的数据亮起（有可领的活动）、领完后熄灭；接取任务 10002 触发
    /// UserGuideDB 的引导 1，引导界面的手指罩住主界面的任务按钮，点它打开任务界面并完成引导。</summary>
    public class GuideTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void DailyRedDotLightsAndClearsAndTaskGuideMasksItsButton()
        {
            MainView main = World.Enter(level: 5);
            GButton daily = main.GetButtonByFunctionId(EnumFunctionId.DailyActivities);
            var lit = new GuideData { RefreshType = 0 };
            lit.List.Add(new GuideUnit { Id = 2, Num = 10, Get = 0 });
            GameHarness.Push(ServerCmdDef.S_GUIDE_SCHEDULE_INFO, new ScheduleInfo()); // 今日活跃度 0：没有可领的进度奖励
            GameHarness.Push(ServerCmdDef.S_GUIDE_DATA_NTF, lit);
            // Red id 20 follows the guide units: Get 0 on unit 2 leaves something to claim, so it
            // lights. The RefreshType 1 push with Get 1 turns both the state and the child off.
            Assert.True(RedManager.Instance.GetRedState(20));
            Assert.True(daily.GetChild("redPoint").visible);
            var claimed = new GuideData { RefreshType = 1 };
            claimed.List.Add(new GuideUnit { Id = 2, Num = 10, Get = 1 });
            GameHarness.Push(ServerCmdDef.S_GUIDE_DATA_NTF, claimed);
            Assert.False(RedManager.Instance.GetRedState(20));
            Assert.False(daily.GetChild("redPoint").visible);

            // 接取任务 10002：引导 1 开启，手指指向主界面任务追踪的任务按钮
            GameHarness.Push(ServerCmdDef.TASK_OPT, new NetCmd.TaskOpt { Opt = 1, CurTask = World.Task(10002, 2, 0, 1) });
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.UserGuideView)));
            Assert.True(Singleton<UserGuideModule>.Instance.IsUserGuiding());
            GComponent guide = UIMgr.Instance.GetPanel(UIDefine.UserGuideView.name).view;
            GObject finger = guide.GetChild("btnFinger");
            Assert.True(GameHarness.RunUntil(() => guide.GetController("ctFinger").selectedIndex == 1, 5)); // 第 1 步：手指罩住按钮
            Assert.Equal(1, Singleton<UserGuideModule>.Instance.curGuideId);
            Assert.Equal(1, guide.GetController("ctLock").selectedIndex); // 其余屏幕锁住
            GameHarness.RunUntil(() => false, 1); // 手指移过去的动画播完才能点
            // Clicking the finger stands in for clicking the masked task button: it opens the task
            // view and ends the guide, so IsUserGuiding turns false.
            Assert.True(Stage.inst.SimulateClick(finger));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TaskView)));
            Assert.True(GameHarness.RunFramesUntil(() => !UIMgr.Instance.PanelIsShow(UIDefine.UserGuideView)));
            Assert.False(Singleton<UserGuideModule>.Instance.IsUserGuiding());
            // Dispose only leaves the world, so the task view opened by the guide is hidden here
            // by hand.
            UIMgr.Instance.HidePanel(UIDefine.TaskView);
        }
    }
}

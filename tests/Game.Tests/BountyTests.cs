/*
 * Runs the bounty feature end to end through the game harness. It enters the world, pushes an
 * empty task list and a bounty status message, and opens the bounty panel from the task tracker.
 * It then checks the rows, the accept request and the refresh request. Each step depends on the
 * state the one before leaves behind, so the pushes, clicks and request expectations must stay in
 * this order.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>悬赏任务（任务 17）：任务追踪里的悬赏条目打开悬赏界面，列出服务器给的悬赏任务（BountyQuestDB 的品质、TaskDB 的名字和奖励）；接取发请求，服务器回包后条目变成已接；刷新确认后发刷新请求。</summary>
    public class BountyTests : System.IDisposable
    {
        /// <summary>
        /// xUnit calls this after the test, so panels and model state opened here never carry into
        /// the next test.
        /// </summary>
        public void Dispose() => World.Leave();

        /// <summary>
        /// Builds the bounty status with two tasks: 20001 takes the given status and 20002 always
        /// has status 0. AccessCnt 10 with Times 0 is what the panel shows as the "0/10" count.
        /// </summary>
        private static BountyTaskFinishInfo Info(int status)
        {
            var info = new BountyTaskFinishInfo { Times = 0, AccessCnt = 10, PayCnt = 0, FreeFresh = 0 };
            info.TaskIds.Add(new BountyTaskId { Id = 20001, Status = status });
            info.TaskIds.Add(new BountyTaskId { Id = 20002, Status = 0 });
            return info;
        }

        /// <summary>
        /// Scans the list's children in order and returns the first row whose labName text equals
        /// the given name. It returns null when nothing matches, so a caller that chains
        /// GetController onto the result throws instead of failing an assertion.
        /// </summary>
        private static GComponent Row(GList list, string name)
        {
            for (int i = 0; i < list.numChildren; i++)
            {
                var row = list.GetChildAt(i).asCom;
                if (row.GetChild("labName").text == name) return row;
            }
            return null;
        }

        [Fact]
        public void BountyListTakeAndRefresh()
        {
            MainView main = World.Enter();
            GameHarness.Push(ServerCmdDef.ALL_TASK, new AllTask()); // 网关在主角数据之后发来的任务列表（清空再填）
            GameHarness.Push(ServerCmdDef.S_BOUNTYTASK_FINISHT_TIMES_RES, Info(0));

            // 任务追踪里的悬赏条目（悬赏功能开放时 TaskModule 加入）：点开悬赏界面
            GList tracker = main.view.GetChild("objTask").asCom.GetChild("objTaskInfo").asCom.GetChild("listTask").asList;
            // The loop does not break, so if several tracker rows match, entry ends up as the last
            // one.
            GButton entry = null;
            for (int i = 0; i < tracker.numChildren; i++)
            {
                var btn = tracker.GetChildAt(i).asCom.GetChild("btnTask").asButton;
                if (btn.GetChild("txtTitle").text.Contains("悬赏任务")) entry = btn;
            }
            Assert.NotNull(entry);
            Assert.True(Stage.inst.SimulateClick(entry));
            // The panel does not appear on the click itself; frames are run until UIMgr reports it
            // as shown.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.BountyTaskView)));
            var view = new MidBountyTaskView(UIMgr.Instance.GetPanel(UIDefine.BountyTaskView.name).view);
            // The two items correspond to the two task ids built by Info.
            Assert.Equal(2, view.list.numItems);
            Assert.Equal("0/10", view.labCount.text);
            GComponent row = Row(view.list, "清剿骷髅");
            Assert.Equal(2, row.GetController("ctype").selectedIndex); // 未接取
            Assert.Equal(3, Row(view.list, "骷髅首领").GetChild("list_Star").asList.numItems); // 品质 3

            // 接取：请求带任务 id，服务器加入任务并回悬赏状态后条目为已接取
            GameHarness.Drain();
            // The queue was drained just before this click, so the Expect that follows reads this
            // click's accept request.
            Assert.True(Stage.inst.SimulateClick(row.GetChild("btnGet")));
            Assert.Equal(20001, GameHarness.Expect(ClientCmdDef.C_TASK_ACCEPT, FulfilTask.Parser).TaskID);
            // The server reply comes as a task add (Opt 1) for 20001 and then a status message
            // with 20001 at status 1. Only after both does the row's ctype controller move from 2
            // to 0.
            GameHarness.Push(ServerCmdDef.TASK_OPT, new NetCmd.TaskOpt { Opt = 1, CurTask = World.Task(20001, 8, 0, 5) });
            GameHarness.Push(ServerCmdDef.S_BOUNTYTASK_FINISHT_TIMES_RES, Info(1));
            Assert.Equal(0, Row(view.list, "清剿骷髅").GetController("ctype").selectedIndex);
            // SimulateClick returns false because the hidden button cannot be hit.
            Assert.False(Stage.inst.SimulateClick(Row(view.list, "清剿骷髅").GetChild("btnGet"))); // 已接取：接取按钮藏着

            // 刷新：免费次数内确认后发刷新请求
            Assert.Equal(1, view.cFree.selectedIndex);
            Assert.True(Stage.inst.SimulateClick(view.btnRefresh));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            // Reads outgoing requests one at a time and skips any that are not the refresh
            // request. If the queue runs out first, req ends as null and the assertion fails.
            var req = GameHarness.Next();
            while (req != null && req.Value.id != ClientCmdDef.C_BOUNTYTASK_REFRESH_REQ) req = GameHarness.Next();
            Assert.NotNull(req);

            // Hides the bounty panel before the test ends.
            UIMgr.Instance.HidePanel(UIDefine.BountyTaskView);
        }
    }
}

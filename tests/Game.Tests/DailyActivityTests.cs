/*
 * Opens the daily activities screen from its main-menu button after pushing the guide counts and
 * the activity schedule. It then checks the rows, the progress bar, the weekly tab, the weekly
 * detail paging and the go-to button. Rows are looked up by title through Row, so the test never
 * depends on the order of the list. World.Leave in Dispose resets the world between tests.
 */
using FairyGUI;
using NetCmd;
using Xunit;

namespace Game.Tests
{
    /// <summary>日常与周常（任务 18）：主界面的日常按钮打开日常界面，列出服务器给的活动次数（PracticeDailyDB 的行）和活跃度；
    /// 周常页签列出周常的次数；活动的前往按钮打开它的界面；周常页点一个活动打开它的详情（DailyDetailView）。</summary>
    public class DailyActivityTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        /// <summary>
        /// Linear search of the list's children by labTitle text; it returns the first match, or
        /// null if no row has that title, in which case the caller's GetChild throws a
        /// NullReferenceException.
        /// </summary>
        private static GComponent Row(GList list, string title)
        {
            for (int i = 0; i < list.numChildren; i++)
            {
                var row = list.GetChildAt(i).asCom;
                if (row.GetChild("labTitle").text == title) return row;
            }
            return null;
        }

        [Fact]
        public void DailyListGoToAndWeeklyDetail()
        {
            MainView main = World.Enter(level: 5); // 日常 5 级开放（FunctionUnlockDB）
            // Entries with RefreshType 0; id 3 is not one of the two daily rows, and its count 4
            // shows up on the weekly tab.
            var data = new GuideData { RefreshType = 0 };
            data.List.Add(new GuideUnit { Id = 1, Num = 2 });
            data.List.Add(new GuideUnit { Id = 2, Num = 10 });
            data.List.Add(new GuideUnit { Id = 3, Num = 4 });
            GameHarness.Push(ServerCmdDef.S_GUIDE_DATA_NTF, data);
            GameHarness.Push(ServerCmdDef.S_GUIDE_SCHEDULE_INFO, new ScheduleInfo { Dayschedule = 30, Weekschedule = 0 });

            GButton menu = main.GetButtonByFunctionId(EnumFunctionId.DailyActivities);
            Assert.True(Stage.inst.SimulateClick(menu));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.DailyActivitiesView)));
            var view = new MidDailyActivitiesView(UIMgr.Instance.GetPanel(UIDefine.DailyActivitiesView.name).view);
            var daily = new MidDailyActivitySubView(view.DailyActivitySubView);
            Assert.Equal(2, daily.list_Activity.numItems);
            GComponent kill = Row(daily.list_Activity, "击败骷髅兵");
            // The row that reads 10/10 has reached its target, and the controller puts it in state
            // 1.
            Assert.Equal("10/10", kill.GetChild("labProcess").text);
            Assert.Equal(1, kill.GetController("ctState").selectedIndex); // 可领奖
            GComponent bounty = Row(daily.list_Activity, "悬赏任务");
            // 2/5 matches Num 2 of id 1.
            Assert.Equal("2/5", bounty.GetChild("labProcess").text);
            // fillAmount = 30 / 40 = 0.75, compared to 3 decimal places.
            Assert.Equal(0.75f, ((GImage)daily.ProcessReward.GetChild("processRewardParent").asCom.GetChild("processBar")).fillAmount, 3); // 活跃度 30/40

            // 日常页里的周常页签：列出周常的活动与次数；点回日常页签
            Assert.True(Stage.inst.SimulateClick(daily.list_Type.GetChild("btnWeekly")));
            Assert.Equal(1, daily.ctType.selectedIndex);
            Assert.Equal("4/20", Row(daily.list_Activity, "每周悬赏").GetChild("labProcess").text);
            // Switching back to the daily tab restores the two daily rows.
            Assert.True(Stage.inst.SimulateClick(daily.list_Type.GetChild("btnDaily")));
            Assert.Equal(2, daily.list_Activity.numItems);

            // 周常页：点周一的活动打开它的详情
            Assert.True(Stage.inst.SimulateClick(view.list_Tab.GetChild("pageWeekly"))); // 周常页签
            Assert.Equal(1, view.ctPage.selectedIndex);
            var weekly = new MidWeeklyActivitySubView(view.WeeklyActivitySubView);
            // The first morning entry for the day currently shown.
            Assert.True(Stage.inst.SimulateClick(weekly.list_ActivityMorning.GetChildAt(0)));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.DailyDetailView)));
            var detail = new MidDailyDetailView(UIMgr.Instance.GetPanel(UIDefine.DailyDetailView.name).view);
            Assert.Equal("全服玩家共同挑战世界首领。", detail.labDesCom.GetChild("labDes").text);
            Assert.Equal(2, detail.list_Reward.numItems);
            // 下一天：周二没有活动，列表与详情空着；再下一天：周三的怪物攻城
            Assert.True(Stage.inst.SimulateClick(detail.btnNextDay));
            Assert.Equal(0, detail.list_Reservation.numItems);
            Assert.Equal("", detail.labDesCom.GetChild("labDes").text);
            Assert.Equal(0, detail.list_Reward.numItems);
            Assert.True(Stage.inst.SimulateClick(detail.btnNextDay));
            Assert.Equal(1, detail.list_Reservation.numItems);
            Assert.Equal("怪物攻城", detail.list_Reservation.GetChildAt(0).asCom.GetChild("labTitle").text);
            UIMgr.Instance.HidePanel(UIDefine.DailyDetailView);

            // 日常页：悬赏的前往按钮打开悬赏界面，日常界面关闭
            Assert.True(Stage.inst.SimulateClick(view.list_Tab.GetChild("pageDaily")));
            // The go-to button opens the bounty screen and closes the activities screen.
            Assert.True(Stage.inst.SimulateClick(Row(daily.list_Activity, "悬赏任务").GetChild("btnGo")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.BountyTaskView)));
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.DailyActivitiesView));
            UIMgr.Instance.HidePanel(UIDefine.BountyTaskView);
        }
    }
}

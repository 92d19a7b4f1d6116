using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 福利（任务 68）：福利界面经功能跳转打开在签到页，按本月的签到表列出每天；点今天发出签到，回包后这天记为已签；
    /// 关上福利界面后签到页的监听随之移除，新的签到列表到来不再刷新它；再打开时按新列表显示。
    /// </summary>
    public class WelfareTests
    {
        private static MidSignView OpenWelfare()
        {
            // 主界面福利按钮的跳转（FunctionInterfaceLinkDB 2040：WelfareView，1 级）
            Assert.True(Singleton<InterfaceJumpManager>.Instance.JumpInterface(2040));
            GameHarness.Frame();
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.WelfareView));
            UIPanelBase sign = UIMgr.Instance.GetPanel(UIDefine.SignView.name);
            Assert.True(sign.visible);
            return new MidSignView(sign.view);
        }

        [Fact]
        public void SignInCloseAndSignInAgain()
        {
            GameHarness.EnterGame();
            Singleton<SignModule>.Instance.Startup();
            GameHarness.Hero(7201, (PropCode.Attr_Level, 10));
            long sec = new System.DateTimeOffset(2026, 12, 12, 12, 0, 0, System.TimeSpan.FromHours(8)).ToUnixTimeSeconds();
            GameHarness.Push(ServerCmdDef.ENTER_GS_NOTIFY, new EnterGsNotify { ServerTime = (ulong)sec * 1000, TimeZoneOffset = 8 * 3600, ServerOpenTime = "2026-12-01 10:00:00" });
            var list = new ALLEverydaySignInfo();
            list.Daysignlist.Add(new EverydaySignInfo { Day = 1 });
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_LIST, list);
            GameHarness.Drain();

            MidSignView mid = OpenWelfare();
            Assert.Equal(31, mid.dayList.numItems); // DailyAttendanceDB 十二月的 31 天
            Assert.Equal(5, mid.rewardList.numItems);
            Assert.Equal(0, mid.dayList.GetChildAt(0).asCom.GetController("signStatus").selectedIndex); // 1 日已签
            Assert.Equal(1, mid.dayList.GetChildAt(1).asCom.GetController("signStatus").selectedIndex); // 2 日漏签
            GComponent today = mid.dayList.GetChildAt(11).asCom;
            Assert.Equal(2, today.GetController("signStatus").selectedIndex);
            Assert.True(Stage.inst.SimulateClick(today));
            EverydaySign req = GameHarness.Expect(ClientCmdDef.C_EVERYDAY_SIGN, EverydaySign.Parser);
            Assert.Equal(12, req.Day);
            Assert.Equal(0, req.State);
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_ACK, new EverydaySign { Signack = 1, State = 0 });
            Assert.Equal(0, mid.dayList.GetChildAt(11).asCom.GetController("signStatus").selectedIndex);

            // 关上：签到页一起隐藏，新列表（2 日补签了）不再刷新它
            UIMgr.Instance.HidePanel(UIDefine.WelfareView);
            GameHarness.Frame();
            Assert.False(UIMgr.Instance.GetPanel(UIDefine.SignView.name).visible);
            list.Daysignlist.Add(new EverydaySignInfo { Day = 2 });
            list.Daysignlist.Add(new EverydaySignInfo { Day = 12 });
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_LIST, list);
            Assert.Equal(1, mid.dayList.GetChildAt(1).asCom.GetController("signStatus").selectedIndex);

            // 再打开：按新列表
            mid = OpenWelfare();
            Assert.Equal(0, mid.dayList.GetChildAt(1).asCom.GetController("signStatus").selectedIndex);
            UIMgr.Instance.HidePanel(UIDefine.WelfareView);
            GameHarness.Frame();
        }
    }
}

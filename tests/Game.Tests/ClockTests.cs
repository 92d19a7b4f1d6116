/*
 * Checks that the client clock follows the server. An enter-game-server push sets TimeManager's
 * server time. Delayed actions and the server clock then advance as frames run. A time reply
 * resyncs the clock. Crossing the daily reset broadcasts a day change and asks the player to log
 * in again. The constructor enters the world for every test, and Dispose restores the harness
 * login time before leaving, so later tests do not start next to a reset.
 */
using FairyGUI;
using System;
using NetCmd;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>时钟（任务 73）：进入游戏服的通知和时间应答经 HallConnector 到 GameModule，TimeManager 的服务器时间、计时器和换日在 GameManager.Update 里走。</summary>
    public class ClockTests : IDisposable
    {
        /// <summary>
        /// The server's zone offset in seconds (8 × 3600 = 28800). It is sent as TimeZoneOffset and
        /// also used to place the reset instant.
        /// </summary>
        private const int Zone = 8 * 3600;

        public ClockTests()
        {
            World.Enter();
        }

        /// <summary>服务器的钟与开服日回到测试服务器的（GameHarness.ServerNowMs），后面的测试不在换日上。</summary>
        public void Dispose()
        {
            GameHarness.LoginServerTime();
            World.Leave();
        }

        [Fact]
        public void ServerTimeFollowsTheServerAndTimersFireOnTheLoop()
        {
            // The value is in milliseconds: 1796054400000 ms is 1796054400 s, which is exactly
            // what ServerTimeSecInt must read right after the push.
            const ulong serverMs = 1796054400000UL;
            GameHarness.Push(ServerCmdDef.ENTER_GS_NOTIFY, new EnterGsNotify { ServerTime = serverMs, TimeZoneOffset = Zone, ServerOpenTime = "2026-12-01 10:00:00" });
            Assert.Equal(1796054400, TimeManager.Instance.ServerTimeSecInt);

            bool fired = false;
            // The action is due one second later. The window of 0.99 to 1.05 real seconds checks
            // that timers are driven by the frame loop on real time, not counted in frames.
            TimeManager.Instance.DelayDoByTime(1f, () => fired = true);
            float start = Time.realtimeSinceStartup;
            Assert.True(GameHarness.RunFramesUntil(() => fired, 200));
            Assert.InRange(Time.realtimeSinceStartup - start, 0.99f, 1.05f);
            Assert.True(GameHarness.RunFramesUntil(() => TimeManager.Instance.ServerTimeSecInt == 1796054401, 5)); // 计时器与服务器钟各按自己的帧时间取整：可差一帧

            // 时间应答（每 30 秒请求一次）重新对时
            GameHarness.Push(ServerCmdDef.S_SERVER_TIME_ACK, new ServerTime { Time = serverMs + 100000 });
            // The reply is 100000 ms past the first push. The clock therefore jumps to 1796054400
            // + 100 = 1796054500 s, whatever time has already run in the test.
            Assert.Equal(1796054500, TimeManager.Instance.ServerTimeSecInt);
        }

        [Fact]
        public void ServerDayResetAtFiveBroadcastsDayChangeAndAsksToLogInAgain()
        {
            // 开服第 10 天 05:00（服务器时区）前 2 秒
            long reset = new DateTimeOffset(2026, 12, 10, 5, 0, 0, TimeSpan.FromSeconds(Zone)).ToUnixTimeSeconds();
            // The clock starts two seconds before the 05:00 reset in the server zone. The open-day
            // count reads 9 here and must read 10 once the reset has passed.
            GameHarness.Push(ServerCmdDef.ENTER_GS_NOTIFY, new EnterGsNotify { ServerTime = (ulong)(reset - 2) * 1000, TimeZoneOffset = Zone, ServerOpenTime = "2026-12-01 10:00:00" });
            Assert.Equal(9, TimeManager.Instance.GetServerOpenDayCount());
            bool dayChanged = false;
            Action<object> onDayChange = _ => dayChanged = true;
            UIMgr.Instance.AddListener(UIEventType.OnDayChange, onDayChange);

            // Up to 700 frames leave room for the two seconds to pass. The listener is removed
            // right afterwards so it does not outlive the test.
            Assert.True(GameHarness.RunFramesUntil(() => dayChanged, 700));
            UIMgr.Instance.RemoveListener(UIEventType.OnDayChange, onDayChange);
            Assert.True(TimeManager.Instance.ServerTimeSecInt >= reset);
            Assert.Equal(10, TimeManager.Instance.GetServerOpenDayCount());
            // After the day change, a confirm dialog asks the player to log in again. It is closed
            // so that it does not block later tests.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 2));
            UIMgr.Instance.HidePanel(UIDefine.CommonCheckView);
        }

        [Fact]
        public void RewardRecoveryCountsDownToTodaysResetBeforeFive()
        {
            // 03:00：今天 05:00 的刷新还没到，奖励找回的倒计时是到它的 2 小时，而非到明天 05:00 的 26 小时
            GameHarness.ServerClockAt(3, 0);
            BagTests.OpenFromMenu((MainView)UIMgr.Instance.GetPanel(UIDefine.MainView.name), EnumFunctionId.RewardRecovery);
            var mid = new MidRewardRecoveryView(UIMgr.Instance.GetPanel(UIDefine.RewardRecoveryView.name).view);
            // The pattern accepts exactly 02:00:00 or any 01:59:xx, because a second may tick
            // between setting the clock and reading the text.
            Assert.Matches(@"02:00:00|01:59:\d\d", mid.time.parsedText);
            UIMgr.Instance.HidePanel(UIDefine.RewardRecoveryView);
        }
    }
}

/*
 * Checks two progress signals after World.Enter in the constructor. FunOpenManager opens a
 * function once the server clock crosses into the open-server day its row names. RedManager lights
 * the mail dot when EMailModule receives an unread mail. xUnit creates a new instance for each
 * test, so every test enters and leaves the world once.
 */
using System;
using System.Collections.Generic;
using NetCmd;
using Xunit;

namespace Game.Tests
{
    /// <summary>进度信号（任务 79）：FunOpenManager 按 FunctionUnlockDB 的行开放功能（开服天数随服务器时间换日）；RedManager 的红点随模块数据亮灭。</summary>
    public class ProgressTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        public ProgressTests()
        {
            World.Enter();
        }

        [Fact]
        public void FunctionOpensOnTheServerDayItsRowNames()
        {
            // 爬塔：开服第 10 天开放；现在是第 10 天 05:00（服务器时区）前 2 秒
            long reset = new DateTimeOffset(2026, 12, 10, 5, 0, 0, TimeSpan.FromHours(8)).ToUnixTimeSeconds();
            GameHarness.Push(ServerCmdDef.ENTER_GS_NOTIFY, new EnterGsNotify { ServerTime = (ulong)(reset - 2) * 1000, TimeZoneOffset = 8 * 3600, ServerOpenTime = "2026-12-01 10:00:00" });
            // The unlock state is recomputed at a time when the open-server day has not yet
            // turned, so Tower is still closed.
            FunOpenManager.Instance.UpdateAllFunOpenInfo(); // 如收到主角数据时（CharModule.OnHeroData）
            Assert.False(FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.Tower));

            var changed = new List<object>();
            Action<object> onChange = id => changed.Add(id);
            UIMgr.Instance.AddListener(UIEventType.OnFunOpenChange, onChange);
            // Up to 700 frames are allowed for the simulated clock to pass the reset and raise
            // OnFunOpenChange; the listener is removed afterwards so later tests do not keep
            // filling the list.
            Assert.True(GameHarness.RunFramesUntil(() => changed.Count > 0, 700));
            UIMgr.Instance.RemoveListener(UIEventType.OnFunOpenChange, onChange);
            // Exactly one change, for Tower, is expected from the day turning over.
            Assert.Equal(new object[] { EnumFunctionId.Tower }, changed);
            Assert.True(FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.Tower));
            UIMgr.Instance.HidePanel(UIDefine.CommonCheckView); // 换日的重新登录提示
        }

        [Fact]
        public void UnreadMailLightsTheMailRedDot()
        {
            Singleton<EMailModule>.Instance.Clear(); // 如重新登录
            const int mailDot = (int)RedPointType.Email; // 主界面的邮件按钮绑的红点（MainView）

            // An empty mail list leaves the dot off, so the later true comes only from the new
            // mail.
            GameHarness.Push(ServerCmdDef.S_EMAIL_LIST, new GetEmailList());
            Assert.False(RedManager.Instance.GetRedState(mailDot));
            GameHarness.Push(ServerCmdDef.S_NEW_MEAIL, new SingleEmail { RowID = 77, Title = "t", EmailType = 2 });
            Assert.True(RedManager.Instance.GetRedState(mailDot));
            Singleton<EMailModule>.Instance.Clear();
        }
    }
}

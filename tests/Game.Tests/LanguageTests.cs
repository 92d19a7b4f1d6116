/*
 * Checks that a refused function-open check at hero level 1 raises the tip line panel, and that
 * the panel then shows the unlock-level tip. Dispose leaves the world after each test.
 */
using System.Linq;
using FairyGUI;
using Xunit;

namespace Game.Tests
{
    /// <summary>语言表：被拒绝的操作显示语言表里的提示。1 级时日常（FunctionUnlockDB 5 级开放）未开放，
    /// 带提示检查功能开放时飘出“5级开启”（FunOpenUnlockLevel 填入开放等级）。</summary>
    public class LanguageTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void LockedFunctionShowsItsLevelTip()
        {
            World.Enter(level: 1);
            // Passing true asks the check to show its tip, so the false result is what raises the
            // tip panel.
            Assert.False(Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.DailyActivities, true));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonTipLineView), 100, 2));
            GComponent view = UIMgr.Instance.GetPanel(UIDefine.CommonTipLineView.name).view;
            Assert.True(GameHarness.RunFramesUntil(() => view.GetChildren().OfType<GLabel>().Any(l => l.visible && l.title == "5级开启"), 600)); // 排在之前的提示后面
        }
    }
}

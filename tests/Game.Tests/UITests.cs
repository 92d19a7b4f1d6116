/*
 * Checks UIMgr panels and layers, and the dialog and tip helpers of ToolManager, against the
 * running UI without entering the world. xUnit creates a new instance for each test, so the
 * constructor runs before every test: it boots through GameHarness and makes sure the login view
 * is the current Normal-layer panel. Panels appear over several frames, so tests poll with
 * GameHarness.RunFramesUntil. A condition of () => false is used only to run a fixed number of
 * frames.
 */
using System.Linq;
using FairyGUI;
using Xunit;

namespace Game.Tests
{
    /// <summary>界面框架（任务 75）：UIMgr 按名字从包里打开面板、分层、Normal 层一级返回；ToolManager 的对话框和飘字。</summary>
    public class UITests
    {
        public UITests()
        {
            GameHarness.Boot();
            if (!UIMgr.Instance.PanelIsShow(UIDefine.LoginView))
            {
                UIMgr.Instance.ShowPanel(UIDefine.LoginView); // 当前的 Normal 层面板：登录界面（别的测试可能切走了；已开着时不再开一次）
            }
            // The constructor fails at once if the login view is not showing within the frame
            // limit, so no test starts from a different panel.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.LoginView), 50, 2));
        }

        /// <summary>
        /// Looks the panel up by its type's name and returns its root component. Tests compare that
        /// component's parent with layer components to tell which layer it sits on.
        /// </summary>
        private static GComponent View(UIPanelType type)
        {
            return UIMgr.Instance.GetPanel(type.name).view;
        }

        [Fact]
        public void NormalPanelOpenedWithBackReturnsToThePreviousOneOnClose()
        {
            UIMgr.Instance.ShowPanel(UIDefine.SelectRoleView, 0, true);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SelectRoleView), 100, 2));
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.LoginView));
            // Opening SelectRoleView hid the login view, and its parent is the Normal layer
            // component.
            Assert.Same(UIMgr.Instance.GetLayerComponent(UILayerType.Normal), View(UIDefine.SelectRoleView).parent);

            // CloseTopUI returns true when it closed a panel; two frames later the login view is
            // shown again, one level back.
            Assert.True(UIMgr.Instance.CloseTopUI());
            GameHarness.RunFramesUntil(() => false, 2);
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.SelectRoleView));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LoginView));
        }

        [Fact]
        public void DialogsShowOneAtATimeOnTheInfoLayerAndOkRunsTheCallback()
        {
            // 启动时留下的对话框（如公告请求失败）先关掉，队列清空后再测
            for (int i = 0; i < 10 && UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView); i++)
            {
                // The loop runs at most ten rounds, so a dialog that keeps coming back cannot hang
                // the test.
                UIMgr.Instance.HidePanel(UIDefine.CommonCheckView);
                GameHarness.RunFramesUntil(() => false, 2);
            }
            int ok = 0;
            ToolManager.Instance.ShowCheck("提示", "第一个", () => ok = 1);
            // The second call queues behind the first, and the view shows 第一个 until OK is pressed.
            ToolManager.Instance.ShowCheck("提示", "第二个", () => ok = 2);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 2));
            GComponent view = View(UIDefine.CommonCheckView);
            Assert.Same(UIMgr.Instance.GetLayerComponent(UILayerType.Info), view.parent);
            Assert.Equal("第一个", view.GetChild("txtContent").text);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LoginView)); // Info 层不挡下面的面板

            Assert.True(Stage.inst.SimulateClick(view.GetChild("btnOk")));
            // The OK callback runs within the click, since ok is already 1 when SimulateClick
            // returns.
            Assert.Equal(1, ok);
            // The same view object shows the next queued dialog, so its text is read again from
            // view rather than from a new lookup.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView) && view.GetChild("txtContent").text == "第二个", 100, 2));
            Assert.True(Stage.inst.SimulateClick(view.GetChild("btnOk")));
            Assert.Equal(2, ok);
            GameHarness.RunFramesUntil(() => false, 2);
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView));
        }

        [Fact]
        public void ClickOnUIStillReachesAListenerAfterAnotherOneIsRemoved()
        {
            object heard = null;
            System.Action<object> stays = o => heard = o;
            System.Action<object> leaves = o => { };
            UIMgr.Instance.AddListener(UIEventType.OnClickOrToggleBeginOrdinaryUi, stays);
            UIMgr.Instance.AddListener(UIEventType.OnClickOrToggleBeginOrdinaryUi, leaves);
            // Removing leaves before the click checks that removing one listener does not also
            // drop stays.
            UIMgr.Instance.RemoveListener(UIEventType.OnClickOrToggleBeginOrdinaryUi, leaves);
            GObject tips = View(UIDefine.LoginView).GetChild("txtVersion");
            Assert.True(Stage.inst.SimulateClick(tips));
            // stays is removed before the assert, so it is unregistered even when the assert
            // fails.
            UIMgr.Instance.RemoveListener(UIEventType.OnClickOrToggleBeginOrdinaryUi, stays);
            Assert.Same(tips, heard);
        }

        [Fact]
        public void TipLineShowsItsTextThenGoes()
        {
            ToolManager.Instance.ShowLineTip("已保存");
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonTipLineView), 100, 2));
            GComponent view = View(UIDefine.CommonTipLineView);
            Assert.Same(UIMgr.Instance.GetLayerComponent(UILayerType.Tip), view.parent);
            GLabel Line() => view.GetChildren().OfType<GLabel>().FirstOrDefault(l => l.visible && l.title == "已保存");
            Assert.True(GameHarness.RunFramesUntil(() => Line() != null, 600)); // 排在别的测试留下的提示后面（每 0.3 秒出一条）
            // Two separate waits: up to 600 frames for the line to appear, then up to 120 frames
            // for it to go.
            Assert.True(GameHarness.RunFramesUntil(() => Line() == null, 120)); // 约 1.25 秒后收起
        }

        [Fact]
        public void QualityColorNameKeepsTheNameForAQualityWithoutALabel()
        {
            Assert.Equal("木剑", UIHelper.Instance.GetQualityColorName("木剑", 0)); // 品质 0 有颜色但没有品质名
            Assert.StartsWith("[color=" + Constant.QUALIRY_COLOR[2] + "]", UIHelper.Instance.GetQualityColorName("木剑", 2));
        }
    }
}

/*
 * Opens the strategy view from the main menu through BagTests' helpers. It checks that the
 * attribute-point page exists and its tree item is selected, then follows the page's bag button
 * into the bag view and closes it.
 */
using FairyGUI;
using Xunit;

namespace Game.Tests
{
    /// <summary>攻略（任务 22）：主界面固定菜单的攻略（FunctionUnlockDB 2034，跳转 2034）打开攻略界面，加点攻略页自己建出并选中；它的“去背包”走跳转 1 打开背包，关上背包回到主界面。</summary>
    public class StrategyTests
    {
        [Fact]
        public void StrategyPageJumpsToTheBag()
        {
            MainView main = BagTests.HeroEnters();
            BagTests.OpenFromMenu(main, (EnumFunctionId)2034);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.StrategyView)));
            GComponent view = UIMgr.Instance.GetPanel(UIDefine.StrategyView.name).view;
            // The page is found by type among the view's direct children. A null here means no
            // such page was added to the view.
            var page = System.Array.Find(view.GetChildren(), c => c is StrategyAttrPointCom) as StrategyAttrPointCom;
            Assert.NotNull(page);
            // Walks taskList → AttrPoint → taskItem to reach the tree entry for this page, which
            // must start out selected.
            Assert.True(view.GetChild("taskList").asCom.GetChild("AttrPoint").asCom.GetChild("taskItem").asButton.selected);

            Assert.True(Stage.inst.SimulateClick(page.GetChild("btnToBag")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.BagView)));

            BagTests.CloseView(UIDefine.BagView);
        }
    }
}

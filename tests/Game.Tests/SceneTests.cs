/*
 * Checks that a scene switch shows the loading panel and pauses the hall connection while loading.
 * It also checks that the callback runs once the target scene is active. The test first returns to
 * login so it does not depend on where earlier tests left the game, and it ends on the login panel
 * for the tests after it.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>场景（任务 76）：LoadSceneManager.SwitchScene 经播放器的编辑器钩子载入场景，加载界面的进度条走到完成前，回调被调用。</summary>
    public class SceneTests
    {
        [Fact]
        public void SwitchSceneShowsTheLoadingBarLoadsTheSceneAndCallsBack()
        {
            GameHarness.LoadTables();
            GameHarness.ToLoginView(); // 别的测试可能已在主城：先如退出游戏那样回到登录场景 52
            bool called = false;
            LoadSceneManager.Instance.SwitchScene("1002", () => called = true); // 去野外（别的测试可能已在主城或创建/选择角色场景 52）

            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.LoadingView), 100, 2));
            Assert.True(LoadSceneManager.Instance.isLoading);
            Assert.True(HallConnector.Instance.isPause); // 加载时先不处理协议
            var bar = (GProgressBar)UIMgr.Instance.GetPanel(UIDefine.LoadingView.name).view.GetChild("prg");
            // The load runs over frames, so the test polls the callback flag for up to 300 frames;
            // the flag is the only sign that loading finished.
            Assert.True(GameHarness.RunFramesUntil(() => called, 300, 1));
            Assert.Equal("1002", SceneManager.GetActiveScene().name);
            Assert.Equal("1002", LoadSceneManager.Instance.sceneId);
            Assert.False(LoadSceneManager.Instance.isLoading);
            Assert.False(HallConnector.Instance.isPause);
            // The bar is polled separately after the callback because it may still be moving
            // toward its end.
            Assert.True(GameHarness.RunFramesUntil(() => bar.value >= 0.99, 120));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LoadingView)); // 进度到 1 由进入后的界面给出

            UIMgr.Instance.HidePanel(UIDefine.LoadingView);
            UIMgr.Instance.ShowPanel(UIDefine.LoginView); // 回到登录界面，给别的测试
            GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.LoginView), 50, 2);
        }
    }
}

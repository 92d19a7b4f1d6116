/*
 * Covers role settings in three tests: values kept per role across logins, the setting panel's
 * controls taking effect, and the camera view picker. Role ids are built from the current tick
 * count, so each run uses ids no earlier run stored values under. The setting-panel test steps
 * through the basic page, the lock panel, the code panel, the sound page and the quality page in
 * one try block, and always hides the panel in finally. The view test resets the camera type and
 * leaves the world in its finally.
 */
using FairyGUI;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>设置（任务 70）：角色的设置存进 PlayerPrefs，按角色分开；换个角色是默认值，回到原角色读回改过的值。</summary>
    public class SettingTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void RoleSettingsPersistPerRole()
        {
            // The 7 and 8 prefixes keep the two ids distinct even if both tick reads return the
            // same value.
            string me = "7" + System.DateTime.UtcNow.Ticks, other = "8" + System.DateTime.UtcNow.Ticks;
            World.Enter(1, (PropCode.Attr_PlayerID, me));
            var settings = Singleton<SettingModel>.Instance;
            // A fresh id reads the default, true for ShowTitle.
            Assert.True(settings.GetBool(SystemType.ShowTitle));
            settings.SetBool(SystemType.ShowTitle, false);
            settings.SetBool(SystemType.LockJoystick, true);
            // Leaving between roles lets the next Enter load the settings of the new id.
            World.Leave();

            World.Enter(1, (PropCode.Attr_PlayerID, other));
            // The other role still sees defaults, so the first role's changes were stored under
            // its own id.
            Assert.True(settings.GetBool(SystemType.ShowTitle));
            Assert.False(settings.GetBool(SystemType.LockJoystick));
            World.Leave();

            World.Enter(1, (PropCode.Attr_PlayerID, me));
            // Re-entering the first id reads back both changed values.
            Assert.False(settings.GetBool(SystemType.ShowTitle));
            Assert.True(settings.GetBool(SystemType.LockJoystick));
        }
    
        /// <summary>设置界面（主界面固定菜单的设置，FunctionUnlockDB 2032，跳转 2032）：基础页的开关存进设置，音量滑条改音乐音量，帧数上限改目标帧率；操作锁定滑到头解锁；
        /// 激活码空着提示、填了发请求。</summary>
        [Fact]
        public void SettingViewChangesTakeEffect()
        {
            MainView main = World.Enter(1, (PropCode.Attr_PlayerID, "9" + System.DateTime.UtcNow.Ticks));
            var settings = Singleton<SettingModel>.Instance;
            BagTests.OpenFromMenu(main, (EnumFunctionId)2032);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SettingView)));
            var mid = new MidSettingView(UIMgr.Instance.GetPanel(UIDefine.SettingView.name).view);
            try
            {
                var baseView = new MidSettingBaseSubView(mid.viewBase);
                // The toggle is checked against the value read just before, because a stored value
                // may already be set.
                bool locked = settings.GetBool(SystemType.LockJoystick);
                Assert.True(Stage.inst.SimulateClick(baseView.labLockJoystick.GetChild("btnToggle")));
                Assert.Equal(!locked, settings.GetBool(SystemType.LockJoystick));

                Assert.True(Stage.inst.SimulateClick(baseView.leftBtnList.GetChild("btn1")));
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.SettingLockView));
                var lockView = UIMgr.Instance.GetPanel(UIDefine.SettingLockView.name).view;
                // Dragging the slider to 100 unlocks. The click on the lock view and one frame
                // then let it close.
                new MidSettingLockView(lockView).slider.SimulateDrag(100);
                Assert.True(Stage.inst.SimulateClick(lockView));
                PlayerLoopRunner.RunFrame();
                Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.SettingLockView));

                Assert.True(Stage.inst.SimulateClick(baseView.leftBtnList.GetChild("btn4")));
                var code = new MidSettingCodeView(UIMgr.Instance.GetPanel(UIDefine.SettingCodeView.name).view);
                // Drain first, so that Next returning null proves the empty code sent nothing
                // while the panel stayed open.
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(code.btnOk));
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.SettingCodeView));
                Assert.Null(GameHarness.Next());
                code.txt.text = "GIFT2026";
                Assert.True(Stage.inst.SimulateClick(code.btnOk));
                Assert.Equal("GIFT2026", GameHarness.Expect(ClientCmdDef.C_ACTIVECODE, NetCmd.ActiveCode.Parser).Code);
                Assert.True(Stage.inst.SimulateClick(mid.tabSound)); // 声音页签
                Assert.Equal(1, mid.ctPage.selectedIndex);
                var sound = new MidSettingSoundSubView(mid.viewSound);
                // Background music is turned on first if it is off, since the volume is then read
                // back through GetMusicVolume.
                if (!sound.btnBackground.selected)
                {
                    Assert.True(Stage.inst.SimulateClick(sound.btnBackground));
                }
                sound.sliderBackGround.SimulateDrag(80);
                // A drag to 80 gives a music volume of 0.4, compared to three decimal places.
                Assert.Equal(0.4f, MonoSingleton<AudioManager>.Instance.GetMusicVolume(), 3);

                Assert.True(Stage.inst.SimulateClick(mid.tabQuality)); // 画面页签
                Assert.Equal(2, mid.ctPage.selectedIndex);
                var frame = new MidSettingQualitySubView(mid.viewQuality).labFrame.GetChild("comboBox").asComboBox;
                Assert.True(Stage.inst.SimulateClick(frame));
                Assert.True(Stage.inst.SimulateClick(frame.dropdown.GetChild("list").asList.GetChildAt(2)));
                // Dropdown entry 2 sets the target frame rate to 60, while the setting stores the
                // index 2 rather than the rate.
                Assert.Equal(60, Application.targetFrameRate);
                Assert.Equal(2, settings.GetNumberApp(SystemType.FrameRate));
            }
            finally
            {
                UIMgr.Instance.HidePanel(UIDefine.SettingView);
            }
        }

        /// <summary>视角（任务 70）：主界面的视角按钮打开视角界面，点 2.5D 的视角选中它，确定后镜头换成 2.5D，按钮跟着显示。</summary>
        [Fact]
        public void ViewPointTapSelectsTheCameraView()
        {
            MainView main = World.Enter();
            try
            {
                GButton btn3D = main.view.GetChild("objChat").asCom.GetChild("btn3D").asButton;
                Assert.True(Stage.inst.SimulateClick(btn3D));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ViewPointView)));
                var mid = new MidViewPointView(UIMgr.Instance.GetPanel(UIDefine.ViewPointView.name).view);
                // The camera starts in D3. Choosing viewPort1 selects index 0, and btnOk switches
                // the camera to D2p5 and relabels btn3D.
                Assert.Equal(EnumCameraFollowType.D3, Singleton<GlobalModel>.Instance.GetCameraFollowType());
                Assert.True(Stage.inst.SimulateClick(mid.viewPort1));
                Assert.Equal(0, mid.ctType.selectedIndex);
                Assert.True(Stage.inst.SimulateClick(mid.btnOk));
                Assert.Equal(EnumCameraFollowType.D2p5, Singleton<GlobalModel>.Instance.GetCameraFollowType());
                Assert.Equal("2.5D", btn3D.text);
            }
            finally
            {
                // The camera type is set back in finally so that later tests do not start in 2.5D,
                // even after a failed assertion.
                Singleton<GlobalModel>.Instance.SetCameraFollowType(EnumCameraFollowType.Normal);
                World.Leave();
            }
        }
}
}

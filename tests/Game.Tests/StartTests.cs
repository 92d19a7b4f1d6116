/*
 * Boots the game through the player loop and checks the login view. Every public field of
 * MidLoginView must be bound, the account input must appear, and the server list must open and
 * close from its buttons.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>启动（任务 1）：播放器的启动跑过 Entry → GameLaunch → UIMgr，登录界面显示，绑定找到每个子元件。</summary>
    public class StartTests
    {
        [Fact]
        public void StartShowsLoginViewWithEveryChildBound()
        {
            // 帧按真实时间走（game.json 的读取在后台完成），登录界面显示即停，至多 200 帧
            PlayerLoopRunner.RealTime = true;
            GameHarness.Boot(); // 播放器启动（一个进程一局游戏，各测试共用）
            // Stops as soon as the panel shows. The 200-frame cap makes a failed start end in the
            // assert below instead of hanging.
            for (int i = 0; i < 200 && !UIMgr.Instance.PanelIsShow(UIDefine.LoginView); i++)
            {
                PlayerLoopRunner.RunFrame();
            }

            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LoginView));
            var mid = new MidLoginView(UIMgr.Instance.GetPanel(UIDefine.LoginView.name).view);
            // Reflection walks every public field of the binding class, so a field added later is
            // checked without changing the test.
            foreach (FieldInfo field in typeof(MidLoginView).GetFields())
            {
                Assert.True(field.GetValue(mid) != null, "MidLoginView." + field.Name + " not bound");
            }

            // 核心包（Audio、Common）预加载完后，没有 SDK 登录时显示账号输入
            for (int i = 0; i < 200 && !mid.txtAccount.visible; i++)
            {
                PlayerLoopRunner.RunFrame();
            }
            Assert.True(mid.txtAccount.visible);

            // 选服按钮打开服务器列表，关闭按钮收起
            Assert.True(FairyGUI.Stage.inst.SimulateClick(mid.btnSelectServer));
            // ctShowServer index 1 means the server list is shown and 0 means it is hidden.
            Assert.Equal(1, mid.ctShowServer.selectedIndex);
            Assert.True(FairyGUI.Stage.inst.SimulateClick(mid.btnClose));
            Assert.Equal(0, mid.ctShowServer.selectedIndex);
        }
    }
}

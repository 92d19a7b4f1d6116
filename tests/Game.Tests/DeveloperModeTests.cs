using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>开发者模式（任务 71）：登录界面的隐藏按钮点满十下才切换开发者模式，并记进 PlayerPrefs 的 dev，服务器列表随之收起开发服。</summary>
    public class DeveloperModeTests
    {
        [Fact]
        public void TenTapsOnTheLoginToggleDeveloperMode()
        {
            GameHarness.Boot();
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LoginView));
            var mid = new MidLoginView(UIMgr.Instance.GetPanel(UIDefine.LoginView.name).view);
            // 从中心服拿到的服务器列表（一组一服）
            var server = new ServerInfo { id = 1, serverId = 1, showName = "s1", status = 2 };
            Singleton<LoginModel>.Instance.SetServerInfo(new System.Collections.Generic.List<ServerGroupInfo>
            {
                new ServerGroupInfo { groupName = "1", listServerInfo = new System.Collections.Generic.List<ServerInfo> { server } },
            });
            bool dev = DeveloperMode.isEnable;
            try
            {
                DeveloperMode.SetDeveloperMode(true);
                for (int i = 0; i < 9; i++)
                {
                    FairyGUI.Stage.inst.SimulateClick(mid.btnShowDevServer);
                }
                Assert.True(DeveloperMode.isEnable);
                FairyGUI.Stage.inst.SimulateClick(mid.btnShowDevServer);
                Assert.False(DeveloperMode.isEnable);
                Assert.Equal(0, PlayerPrefs.GetInt("dev", -1));
                // 开发服随之从列表消失
                Assert.Equal(1, mid.serverlist.numItems);
            }
            finally
            {
                DeveloperMode.SetDeveloperMode(dev);
            }
        }
    }
}

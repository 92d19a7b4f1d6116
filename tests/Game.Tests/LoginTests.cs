using FairyGUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        [Fact]
        public void Explore()
        {
            var mid = GameHarness.ToLoginView();
            GameHarness.SelectServer(mid, 1, 0);
            Assert.Equal("本地1服", GlobalVar.serverInfo.showName);
            GameHarness.Login(mid, "explorer");
            GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CreateRoleView), 30);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.CreateRoleView));
            var create = new MidCreateRoleView(UIMgr.Instance.GetPanel(UIDefine.CreateRoleView.name).view);
            System.Console.WriteLine("NAME=" + create.inputName.text);
            Assert.True(FairyGUI.Stage.inst.SimulateClick(create.btnCreate));
            GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonVideoView), 30);
            UIMgr.Instance.HidePanel(UIDefine.CommonVideoView);
            GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MainView), 30);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.MainView));
        }
    }
}

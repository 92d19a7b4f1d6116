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
            Assert.True(Program.Boot(GlobalVar.Package_Version));
            PlayerLoopRunner.RunFrames(200);

            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LoginView));
            var mid = new MidLoginView(UIMgr.Instance.GetPanel(UIDefine.LoginView.name).view);
            foreach (FieldInfo field in typeof(MidLoginView).GetFields())
            {
                Assert.True(field.GetValue(mid) != null, "MidLoginView." + field.Name + " not bound");
            }
        }
    }
}

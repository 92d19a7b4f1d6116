using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using FairyGUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 登录流程测试的共用部分：进程内的服务器替身（空闲端口），启动一次的游戏，回到登录界面，按帧等待。
    /// </summary>
    public static class GameHarness
    {
        private static string _centerUrl;

        /// <summary>服务器替身（首次调用时在 127.0.0.1 的空闲端口上启动）。</summary>
        public static GameServer.Accounts Accounts { get; private set; }

        /// <summary>游戏启动（一次），中心服地址设置指向测试的服务器，经 SDK 登出回到登录界面，等服务器列表和账号输入框。</summary>
        public static MidLoginView ToLoginView()
        {
            if (_centerUrl == null)
            {
                var data = GameServer.ServerData.Load(Path.Combine(AppContext.BaseDirectory, "servers.json"));
                data.CenterPort = FreePort();
                data.GatePort = FreePort();
                Accounts = new GameServer.Accounts();
                new GameServer.CenterServer(data, Accounts).Start();
                new GameServer.GateServer(data, Accounts).Start();
                _centerUrl = "http://127.0.0.1:" + data.CenterPort;
                // 中心服地址设置（game.json 的 center_url）每帧在脚本的协程之前改指测试的服务器
                PlayerLoopRunner.AddFrameHook(() => GlobalVar.centerUrl = _centerUrl);
            }
            PlayerLoopRunner.RealTime = true;
            if (GameObject.Find("Boot") == null)
            {
                Assert.True(Program.Boot(GlobalVar.Package_Version));
                Assert.True(RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.LoginView)));
            }
            LoginModule.Instance.LogoutCB();
            var mid = new MidLoginView(UIMgr.Instance.GetPanel(UIDefine.LoginView.name).view);
            Assert.True(RunUntil(() => mid.txtAccount.visible && mid.loginpanel.visible));
            return mid;
        }

        /// <summary>输入账号，点登录（服务器先在选服列表里选好）。</summary>
        public static void Login(MidLoginView mid, string account)
        {
            ((GTextInput)mid.txtAccount).SimulateInput(account);
            Assert.True(Stage.inst.SimulateClick(mid.btnLogin));
        }

        /// <summary>在选服列表里点第 group 组的第 index 个服务器。</summary>
        public static void SelectServer(MidLoginView mid, int group, int index)
        {
            Assert.True(Stage.inst.SimulateClick(mid.btnSelectServer));
            Assert.True(Stage.inst.SimulateClick(mid.servergroup.GetChildAt(group)));
            Assert.True(Stage.inst.SimulateClick(mid.serverlist.GetChildAt(index)));
        }

        /// <summary>按真实时间跑帧直到条件成立（至多 timeoutSeconds 秒）。</summary>
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(timeoutSeconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                PlayerLoopRunner.RunFrame();
            }
            return true;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}

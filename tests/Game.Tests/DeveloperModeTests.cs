/*
 * Tests the developer switch and the GM tools. The first test drives the hidden login button and
 * checks the toggle, the saved PlayerPrefs value and the server list. The second turns developer
 * mode on through a chat command, then checks the GM log, the command list, the FPS label and
 * proto recording with playback. Both save DeveloperMode.isEnable first and restore it in finally,
 * because the flag outlives a single test.
 */
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>开发者模式（任务 71）：登录界面的隐藏按钮点满十下才切换开发者模式，并记进 PlayerPrefs 的 dev，服务器列表随之收起开发服。</summary>
    public class DeveloperModeTests : System.IDisposable
    {
        public void Dispose() => World.Leave();
        [Fact]
        public void TenTapsOnTheLoginToggleDeveloperMode()
        {
            var mid = GameHarness.ToLoginView();
            // 从中心服拿到的服务器列表（一组一服）
            var server = new ServerInfo { id = 1, serverId = 1, showName = "s1", status = 2 };
            // One group with one server; with developer mode off, the list shows only this entry.
            Singleton<LoginModel>.Instance.SetServerInfo(new System.Collections.Generic.List<ServerGroupInfo>
            {
                new ServerGroupInfo { groupName = "1", listServerInfo = new System.Collections.Generic.List<ServerInfo> { server } },
            });
            bool dev = DeveloperMode.isEnable;
            try
            {
                // Forces the mode on first, so that the tenth tap has to switch it off.
                DeveloperMode.SetDeveloperMode(true);
                // Nine taps leave the mode unchanged; the count has to reach ten.
                for (int i = 0; i < 9; i++)
                {
                    FairyGUI.Stage.inst.SimulateClick(mid.btnShowDevServer);
                }
                Assert.True(DeveloperMode.isEnable);
                FairyGUI.Stage.inst.SimulateClick(mid.btnShowDevServer);
                Assert.False(DeveloperMode.isEnable);
                // Switching off writes 0 under the key dev; the default of -1 would mean the key
                // was never written.
                Assert.Equal(0, PlayerPrefs.GetInt("dev", -1));
                // 开发服随之从列表消失
                Assert.Equal(1, mid.serverlist.numItems);
            }
            finally
            {
                DeveloperMode.SetDeveloperMode(dev);
            }
        }
    
        /// <summary>任务 71：聊天里打的 @openGM（ChatModule.DoGMCode）开开发者模式、帧率面板和 GMLogView；GMLogView 列出日志和 GMDB 的指令，
        /// 点一条带参数的指令发给服务器；帧率面板显示帧率；收到的协议录进回放文件，回放时照样分发。</summary>
        [Fact]
        public void GMCommandsLogFpsAndRecordPlayback()
        {
            World.Enter();
            bool dev = DeveloperMode.isEnable;
            try
            {
                // Starts with the mode off so that the chat command is what turns it on.
                DeveloperMode.SetDeveloperMode(false);
                // The GM command goes through the normal chat send path.
                Singleton<ChatModule>.Instance.SendChatMsg(ChatType.World, "@openGM");
                PlayerLoopRunner.RunFrames(2);
                Assert.True(DeveloperMode.isEnable);
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.GMFPSView) && UIMgr.Instance.PanelIsShow(UIDefine.GMLogView));
                UnityEngine.Input.SimulateKeyDown(UnityEngine.KeyCode.BackQuote); // 开发者模式下按 ` 键打开日志页（ComJoyStick）
                PlayerLoopRunner.RunFrame();
                var log = new Game.MidGMLogView(UIMgr.Instance.GetPanel(UIDefine.GMLogView.name).view);
                var fps = new Game.MidGMFPSView(UIMgr.Instance.GetPanel(UIDefine.GMFPSView.name).view);

                Logger.Log("gm log line");
                PlayerLoopRunner.RunFrame();
                // The log list has one row for each message GMModel holds, including the line just
                // logged.
                Assert.Equal(Singleton<GMModel>.Instance.GetMsgCount(), log.list_log.numItems);

                Assert.True(FairyGUI.Stage.inst.SimulateClick(log.btn_open_gm));
                Assert.Equal(2, log.list_gm.numItems);
                GameHarness.Drain();
                // With an empty parameter box, clicking a command that takes parameters sends
                // nothing.
                log.text_input_gm.text = "";
                Assert.True(FairyGUI.Stage.inst.SimulateClick(log.list_gm.GetChildAt(1)));
                Assert.Null(GameHarness.Next());
                log.text_input_gm.text = "3 100";
                Assert.True(FairyGUI.Stage.inst.SimulateClick(log.list_gm.GetChildAt(1)));
                // The chat message is the command text followed by the typed parameters.
                Assert.Equal("@make 3 100", GameHarness.Expect(ClientCmdDef.CHAT, NetCmd.ChatInfo.Parser).ChatMsg);

                Assert.True(GameHarness.RunUntil(() => fps.text_fps.text.Contains("FPS:"), 3));

                // Only the single time ack pushed between Init and Stop is recorded.
                LGame.ProtoRecorder.Init();
                GameHarness.Push(ServerCmdDef.S_SERVER_TIME_ACK, new NetCmd.ServerTime { Time = GameHarness.ServerNowMs });
                LGame.ProtoRecorder.Stop();
                int played = 0;
                System.Action<Google.Protobuf.IMessage> count = m => played++;
                // Counts dispatches of that command so that the replay can be observed.
                HallConnector.Instance.AddProtoListener(ServerCmdDef.S_SERVER_TIME_ACK, count);
                // Replays the recording into RecodeDoReceive so it is dispatched like received
                // data; the completion callback does nothing.
                LGame.ProtoRecorder.PlayRecord(HallConnector.Instance.RecodeDoReceive, () => { });
                GameHarness.RunFramesUntil(() => played > 0, 20);
                HallConnector.Instance.RemoveProtoListener(ServerCmdDef.S_SERVER_TIME_ACK, count);
                // Exactly one dispatch: the recorded ack, delivered once.
                Assert.Equal(1, played);
            }
            finally
            {
                // Both GM panels are hidden even when an assertion has failed.
                UIMgr.Instance.HidePanel(UIDefine.GMFPSView);
                UIMgr.Instance.HidePanel(UIDefine.GMLogView);
                DeveloperMode.SetDeveloperMode(dev);
            }
        }
}
}

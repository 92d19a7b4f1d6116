/*
 * Runs one game instance per test process and plays its gateway. Boot starts the player and local
 * GameServer center and gate servers; EnterGame loads tables and connects HallConnector to a
 * loopback TcpListener, whose accepted socket becomes _gateway. Push writes a framed server
 * message to that socket and runs frames until a temporary listener sees it dispatched, while
 * Next, Expect and Drain read and parse the client's framed requests from the same socket.
 * RunFramesUntil runs frames by count with real time off, RunUntil by wall clock with real time
 * restored afterwards. Static fields make Boot, StartServers and EnterGame do their work once, and
 * ToLoginView closes the gateway so a later EnterGame reconnects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FairyGUI;
using Google.Protobuf;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 测试共用：一个进程里一局游戏（如播放器）。Boot 启动到登录界面；LoadTables 像登录返回后 GameManager.GameInit 的第一步那样
    /// 载入配置表；EnterGame 再让游戏按 HallConnector.Connect 连到本机的 TcpListener（测试充当网关），选角之后（isEnterGame）。
    /// 测试经 World.Enter 进世界：它像选角之后那样调 GameManager.GameInit 启动全部模块（模块在 Init 里 AddProtoListener）。Push 按网关的帧格式
    /// 发出一条服务器消息，经 HjTcpNetwork → HallConnector.OnReceivePackage 送到监听者；Next 读出客户端发来的请求。
    /// </summary>
    public static class GameHarness
    {
        /// <summary>
        /// Set on the first Boot; later calls return at once.
        /// </summary>
        private static bool _booted;
        /// <summary>
        /// Server side of the client's connection. Non-null means EnterGame already ran and it
        /// returns early; ToLoginView closes it and sets it back to null.
        /// </summary>
        private static Socket _gateway;

        /// <summary>
        /// Starts when the class is first used; ServerNowMs adds its elapsed milliseconds to a
        /// fixed start instant, so pushed server times move forward with real time.
        /// </summary>
        private static readonly System.Diagnostics.Stopwatch _serverClock = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>测试这台服务器的钟（毫秒）：从 2026-12-14 14:00（东八区）起随真实时间走。它推送的服务器时间都取它，
        /// 领土宣战时段（12:00-19:30）、屠魔场关闭的 4-6 点这样按钟点变的功能不随测试运行的日子与钟点变。</summary>
        public static ulong ServerNowMs => (ulong)(new DateTimeOffset(2026, 12, 14, 14, 0, 0, TimeSpan.FromHours(8)).ToUnixTimeMilliseconds() + _serverClock.ElapsedMilliseconds);

        /// <summary>进游戏服时服务器发来的时间（测试服务器的钟）与开服日（servers.json 的本地1服 12 月 1 日开服）：开服天数随它重算，
        /// 之后的帧里不会因前一个测试留下的钟而换日。</summary>
        public static void LoginServerTime()
        {
            // ENTER_GS_NOTIFY carries the current harness time, a fixed open time and an 8-hour
            // offset, so the client's clock and open-day count are reset from it.
            Push(ServerCmdDef.ENTER_GS_NOTIFY, new EnterGsNotify { ServerTime = ServerNowMs, ServerOpenTime = "2026-12-01 00:00:00", TimeZoneOffset = 8 * 3600, KfServerId = 1 });
        }

        /// <summary>服务器的钟走到测试服务器钟的今天（东八区）hour:minute，如按钟点开的活动时段里。</summary>
        public static void ServerClockAt(int hour, int minute)
        {
            // Rounds down to local midnight in UTC+8: shift the seconds forward 8 hours, truncate
            // to whole days of 86400, and shift back by 28800. For example, 14:30 local truncates
            // to that local day's start; adding hour*3600 + minute*60 then gives the target, and
            // multiplying by 1000 gives milliseconds.
            ulong day = (ServerNowMs / 1000 + 8 * 3600) / 86400 * 86400 - 8 * 3600;
            Push(ServerCmdDef.ENTER_GS_NOTIFY, new EnterGsNotify { ServerTime = (day + (ulong)(hour * 3600 + minute * 60)) * 1000, ServerOpenTime = "2026-12-01 00:00:00", TimeZoneOffset = 8 * 3600, KfServerId = 1 });
        }

        /// <summary>播放器启动（Program.Boot），按真实时间逐帧运行到登录界面显示（game.json 在后台读取）。</summary>
        public static void Boot()
        {
            if (_booted) return;
            _booted = true;
            // 服务器替身先起，中心服地址设置在第一帧之前就指向它（登录界面的公告请求不去 game.json 的地址）
            StartServers();
            // 这次测试运行自己的玩家存档（PlayerPrefs 在 persistentDataPath 下），像一台新机器，不与别的运行共用
            string profile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            // The directory is created and XDG_CONFIG_HOME is set before Program.Boot below, so
            // the player starts with this per-process profile.
            Directory.CreateDirectory(profile);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", profile);
            // Boot runs frames in real time so the background game.json read can progress; the
            // previous mode is restored at the end.
            bool realTime = PlayerLoopRunner.RealTime;
            PlayerLoopRunner.RealTime = true;
            Assert.True(Program.Boot(GlobalVar.Package_Version));
            // At most 300 frames; the assertion after the loop fails if the login view never
            // showed.
            for (int i = 0; i < 300 && !UIMgr.Instance.PanelIsShow(UIDefine.LoginView); i++)
            {
                PlayerLoopRunner.RunFrame();
            }
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LoginView));
            // game.json 的读取在协程里设中心服地址，同一帧里登录界面就去取公告、查手机绑定（帧钩子在协程之前）：那次失败的提示关掉，
            // 查绑定失败的日志等到并略去（不落进随后的测试），地址指回测试的服务器
            if (UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView))
            {
                UIMgr.Instance.HidePanel(UIDefine.CommonCheckView);
            }
            // stderr is captured while up to 300 frames, sleeping 1 ms each, run until the
            // expected failure text appears, so that error does not land in a later test's Clean
            // log. The frame result is ignored and stderr is restored afterwards.
            var log = new StringWriter();
            TextWriter stderr = Console.Error;
            Console.SetError(log);
            RunFramesUntil(() => log.ToString().Contains("获取验证码失败"), 300, 1);
            Console.SetError(stderr);
            // Overrides the address the game.json coroutine just set.
            GlobalVar.centerUrl = GlobalVar.sdkUrl = _centerUrl;
            PlayerLoopRunner.RealTime = realTime;
        }

        /// <summary>配置表加载，如登录返回后 GameManager.GameInit 的第一步（DaoManager.InitDao），逐帧运行到全部加载完。</summary>
        public static void LoadTables()
        {
            Boot();
            DaoManager.InitDao();
            // Allows up to 2000 frames for every table to finish loading.
            Assert.True(RunFramesUntil(() => DaoManager.isLoadedAll, 2000));
        }

        /// <summary>载入配置表、连上本机网关、进游戏（每个测试进程一次）；模块由 World.Enter 的 GameManager.GameInit 启动。</summary>
        public static void EnterGame()
        {
            // Set before the early return so even a repeat call marks the client as in the game
            // again.
            HallConnector.isEnterGame = true;
            if (_gateway != null)
            {
                return;
            }
            LoadTables();
            // 登录按钮连网关前预加载的普通公共包（头顶条、NPC 头像 ...）
            UIMgr.Instance.PreLoadNormalPackages();
            // 登录时选中的服务器（LoginView 的选服列表）
            GlobalVar.serverInfo = GlobalVar.serverInfo ?? new ServerInfo { id = 1, serverId = 1, showName = "本地1服", status = 1 };
            UIMgr.Instance.PreLoadNormalPackages(); // 如点登录时（头顶条、地图点等公共包）
            GameManager.Instance.Startup();

            // Port 0 lets the OS pick a free loopback port. The client connects to it,
            // AcceptSocket blocks until that connection arrives, and the listener is then stopped
            // because only one connection is needed.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            HallConnector.Instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, null, null, null);
            _gateway = listener.AcceptSocket();
            listener.Stop();
            // Up to 200 frames until HallConnector reports the TCP connection up.
            for (int i = 0; i < 200 && !HallConnector.Instance.isTcpNetworkConnected(); i++)
            {
                Frame();
            }
            // From here on a Receive that waits longer than 2 seconds throws instead of blocking
            // forever.
            _gateway.ReceiveTimeout = 2000;
            // Discards whatever the client sent while connecting.
            Drain();
        }

        /// <summary>此刻已建的界面与它是否显示（交给 DestroyPanelsSince）。</summary>
        public static Dictionary<string, bool> Panels()
        {
            // Maps every created panel's name to its current visibility.
            var panels = new Dictionary<string, bool>();
            foreach (string name in UIMgr.Instance.dictAllPanel.Keys)
            {
                panels[name] = UIMgr.Instance.GetPanel(name).visible;
            }
            return panels;
        }

        /// <summary>关上并销毁 before 之后建的界面（如切场景后显示的主界面），那时显示的界面（如登录界面）再显示：别的测试看到的 UIMgr 如同那之前。
        /// 飘字提示条留着，如游戏里（Common 包不卸载，它建好后每帧的计时器一直在）。</summary>
        public static void DestroyPanelsSince(Dictionary<string, bool> before)
        {
            // The keys are copied first because destroying panels changes dictAllPanel during the
            // loop.
            foreach (string name in new List<string>(UIMgr.Instance.dictAllPanel.Keys))
            {
                // Panels in the snapshot and the tip line panel are kept; all others are hidden
                // and destroyed.
                if (!before.ContainsKey(name) && name != UIDefine.CommonTipLineView.name)
                {
                    try
                    {
                        UIMgr.Instance.HidePanel(UIMgr.Instance.GetPanel(name).panelType);
                        UIMgr.Instance.DestroyPanel(name);
                    }
                    catch (Exception)
                    {
                        // If hiding or destroying throws, the panel is still removed from UIMgr so
                        // later tests do not find it.
                        UIMgr.Instance.RemovePanel(name);
                    }
                }
            }
            foreach (var panel in before)
            {
                // Shows again the panels that were visible in the snapshot but are hidden now.
                if (panel.Value && UIMgr.Instance.GetPanel(panel.Key) is UIPanelBase shown && !shown.visible)
                {
                    UIMgr.Instance.ShowPanel(shown.panelType);
                }
            }
            // The predicate is always false, so this just runs two frames for the changes to take
            // effect.
            RunFramesUntil(() => false, 2);
        }

        /// <summary>网关的 GS_GG_CLI_MSG 包：外层消息号 36、长度、2 个保留字节，内层类型字节、ServerCmdDef、包体长度、protobuf 包体（大端）。</summary>
        public static byte[] GameFrame(int innerId, IMessage msg, int innerLenError = 0)
        {
            // A null message gives an empty body, as the quit acknowledgement in ToLoginView uses.
            byte[] body = msg == null ? new byte[0] : msg.ToByteArray();
            var f = new List<byte>();
            // Writes a 16-bit value big-endian, high byte first.
            void Short(int v) { f.Add((byte)(v >> 8)); f.Add((byte)v); }
            Short(36);
            // The outer length counts the five inner header bytes plus the body; a 10-byte body
            // gives 15. The three zero bytes are the two reserved bytes and the inner type byte.
            Short(body.Length + 5);
            f.Add(0); f.Add(0); f.Add(0);
            Short(innerId);
            // innerLenError is added only to the inner length field, so a test can send a frame
            // whose declared body length differs from the bytes that follow.
            Short(body.Length + innerLenError);
            f.AddRange(body);
            return f.ToArray();
        }

        /// <summary>网关发出原样的字节。</summary>
        public static void Send(byte[] bytes)
        {
            _gateway.Send(bytes);
        }

        /// <summary>网关推送一条游戏消息（GS_GG_CLI_MSG 包着 ServerCmdDef id 与 protobuf），跑帧直到它被分发。</summary>
        public static void Push(ServerCmdDef id, IMessage msg)
        {
            // The temporary listener only flags arrival; it is removed after the loop whether or
            // not the message came.
            bool arrived = false;
            Action<IMessage> mark = m => arrived = true;
            HallConnector.Instance.AddProtoListener(id, mark);
            _gateway.Send(GameFrame((int)id, msg));
            // Up to 500 frames, each with a 1 ms sleep, before the push counts as lost.
            for (int i = 0; i < 500 && !arrived; i++)
            {
                Frame();
            }
            HallConnector.Instance.RemoveProtoListener(id, mark);
            if (!arrived)
            {
                throw new InvalidOperationException(id + " not delivered");
            }
        }

        /// <summary>网关已收到的下一个包（外层消息号、包体）；没有则返回 null。</summary>
        public static (int outer, byte[] body)? NextPacket()
        {
            // Six bytes are the outer header: id, length and two reserved bytes. With fewer
            // available there is no complete header yet.
            if (_gateway.Available < 6)
            {
                return null;
            }
            byte[] head = Read(6);
            // The outer id comes from bytes 0–1 and the body length from bytes 2–3, both
            // big-endian; Read blocks until the whole body has arrived.
            return ((head[0] << 8) | head[1], Read((head[2] << 8) | head[3]));
        }

        /// <summary>读出客户端下一条发往网关的游戏请求（CLI_GG_GS_MSG），跳过心跳、定时对时等其他包；没有则返回 null。</summary>
        public static (ClientCmdDef id, byte[] body)? Next()
        {
            // One frame first, so the client's Update sends any pending requests before the socket
            // is read.
            Frame();
            _gateway.Poll(20000, SelectMode.SelectRead); // 本机回环上刚发出的字节至多等 20 毫秒
            for (var p = NextPacket(); p != null; p = NextPacket())
            {
                if (p.Value.outer == CliGgProto.MessageID["CLI_GG_GS_MSG"])
                {
                    byte[] body = p.Value.body;
                    // The inner layout matches GameFrame: byte 0 is the type, bytes 1–2 the
                    // command id, bytes 3–4 the length, and the body starts at 5.
                    var id = (ClientCmdDef)((body[1] << 8) | body[2]);
                    if (id != ClientCmdDef.C_SERVER_TIME_REQ) // 定时的对时请求如心跳，跳过
                    {
                        return (id, body.AsSpan(5).ToArray());
                    }
                }
            }
            return null;
        }

        /// <summary>丢掉客户端已发出的所有请求。</summary>
        public static void Drain()
        {
            // Consumes requests until Next finds none within its single frame and wait.
            while (Next() != null)
            {
            }
        }

        /// <summary>读出下一条 id 为 want 的请求并解析；中间的其他请求丢掉。</summary>
        public static T Expect<T>(ClientCmdDef want, MessageParser<T> parser) where T : IMessage<T>
        {
            // Requests before the wanted one are consumed and lost. If none is left, the test
            // fails with the command's name.
            for (var req = Next(); req != null; req = Next())
            {
                if (req.Value.id == want)
                {
                    return parser.ParseFrom(req.Value.body);
                }
            }
            throw new Xunit.Sdk.XunitException(want + " not sent");
        }

        /// <summary>一帧播放器循环（HallConnector.Update 在其中收发网络包）。</summary>
        public static void Frame()
        {
            PlayerLoopRunner.RunFrame();
            // The 1 ms sleep gives other threads time to run between frames.
            Thread.Sleep(1);
        }

        /// <summary>逐帧运行直到 done 成立（至多 maxFrames 帧，帧不按真实时间等待，每帧让后台线程走 sleepMs 毫秒）。</summary>
        public static bool RunFramesUntil(Func<bool> done, int maxFrames = 300, int sleepMs = 0)
        {
            // RealTime stays off after return, unlike RunUntil, which restores the previous mode.
            PlayerLoopRunner.RealTime = false;
            for (int i = 0; i < maxFrames; i++)
            {
                // done is checked before each frame and once more after the last, so a condition
                // that is already true costs no frame.
                if (done()) return true;
                PlayerLoopRunner.RunFrame();
                if (sleepMs > 0) Thread.Sleep(sleepMs);
            }
            return done();
        }

        private static byte[] Read(int n)
        {
            byte[] data = new byte[n];
            // Receive may return fewer bytes than asked for, so it loops until all n bytes are
            // read.
            for (int got = 0; got < n;)
            {
                got += _gateway.Receive(data, got, n - got, SocketFlags.None);
            }
            return data;
        }

        /// <summary>
        /// Set once by StartServers; non-null also means the servers are already running.
        /// </summary>
        private static string _centerUrl;

        /// <summary>服务器替身（启动时在 127.0.0.1 的空闲端口上起）。</summary>
        public static GameServer.Accounts Accounts { get; private set; }

        /// <summary>中心服替身（手机绑定的 SDK 网页接口在它那里）。</summary>
        public static GameServer.CenterServer Center { get; private set; }

        /// <summary>服务器替身在 127.0.0.1 的空闲端口上启动（一次），中心服与 SDK 网页接口的地址设置（game.json 的 center_url、sdk_url）每帧在脚本的协程之前改指它。</summary>
        private static void StartServers()
        {
            if (_centerUrl != null) return;
            var data = GameServer.ServerData.Load(Path.Combine(AppContext.BaseDirectory, "servers.json"));
            // Both ports are chosen before the servers start, and the center port also forms
            // _centerUrl.
            data.CenterPort = FreePort();
            data.GatePort = FreePort();
            Accounts = new GameServer.Accounts();
            Center = new GameServer.CenterServer(data, Accounts);
            Center.Start();
            // The gate server reads the harness clock, so its times agree with the server times
            // pushed to the client.
            new GameServer.GateServer(data, Accounts) { Clock = () => DateTimeOffset.FromUnixTimeMilliseconds((long)ServerNowMs) }.Start();
            _centerUrl = "http://127.0.0.1:" + data.CenterPort;
            PlayerLoopRunner.AddFrameHook(() => GlobalVar.centerUrl = GlobalVar.sdkUrl = _centerUrl);
        }

        /// <summary>游戏启动（一次），经 SDK 登出回到登录界面，等服务器列表和账号输入框。</summary>
        public static MidLoginView ToLoginView()
        {
            Boot();
            // 别的测试当网关的连接让给登录流程（它们的 EnterGame 之后重连）；如退出游戏（GameModule.QuitGame）时一样不在游戏中、没有主角数据
            if (_gateway != null)
            {
                // 在世界里：退出游戏（GameModule.QuitGame 发 QUIT，网关回 S_QUIT_ACK），回到登录场景
                if (LoadSceneManager.Instance.sceneId != "" && LoadSceneManager.Instance.sceneId != "52")
                {
                    Singleton<GameModule>.Instance.QuitGame();
                    // The quit acknowledgement has no body; Push still waits until it is
                    // dispatched.
                    Push(ServerCmdDef.S_QUIT_ACK, null);
                    Assert.True(RunUntil(() => LoadSceneManager.Instance.sceneId == "52" && !LoadSceneManager.Instance.isLoading));
                }
                // Closing the gateway and clearing isEnterGame and the hero data makes the next
                // EnterGame connect again from the start.
                _gateway.Close();
                _gateway = null;
                HallConnector.isEnterGame = false;
                Singleton<HeroModel>.Instance.Clear();
            }
            // Points the client back at the local center server before logging out.
            GlobalVar.centerUrl = GlobalVar.sdkUrl = _centerUrl;
            LoginModule.Instance.LogoutCB();
            Assert.True(RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.LoginView)));
            var mid = new MidLoginView(UIMgr.Instance.GetPanel(UIDefine.LoginView.name).view);
            // The login view counts as ready only once both the account input and the login panel
            // are visible.
            Assert.True(RunUntil(() => mid.txtAccount.visible && mid.loginpanel.visible));
            return mid;
        }

        /// <summary>输入账号，点登录（服务器先在选服列表里选好）。</summary>
        public static void Login(MidLoginView mid, string account)
        {
            mid.txtAccount.SimulateInput(account);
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
            // Real time is forced on for the wait and the previous mode is restored before
            // returning.
            bool realTime = PlayerLoopRunner.RealTime;
            PlayerLoopRunner.RealTime = true;
            DateTime end = DateTime.Now.AddSeconds(timeoutSeconds);
            bool done;
            // The condition is checked before each frame; its last value is returned, so a
            // condition that turns true at the deadline still succeeds.
            while (!(done = condition()) && DateTime.Now <= end)
            {
                PlayerLoopRunner.RunFrame();
            }
            PlayerLoopRunner.RealTime = realTime;
            return done;
        }

        /// <summary>跑一段玩家的步骤，其间的日志里没有错误和异常：模型没有动作状态（美术，“的动作…不存在”）、README 列出的没有模块注册的红点、
        /// kfConfigDB 里查不到本服（跨服配置，README 所说）除外。</summary>
        public static void Clean(Action steps)
        {
            var log = new StringWriter();
            TextWriter stderr = Console.Error;
            Console.SetError(log);
            try
            {
                steps();
            }
            finally
            {
                Console.SetError(stderr);
            }
            // Red-point keys whose "not registered" errors are allowed.
            var unregistered = new[] { 203, 204, 205, 207, 208, 209, 210, 250 };
            foreach (string line in log.ToString().Split('\n'))
            {
                // A line fails the test if it starts with "Exception: ", or with "Error: " unless
                // it contains one of the excused texts. The offending line itself is the failure
                // message.
                Assert.False(line.StartsWith("Exception: ") || (line.StartsWith("Error: ") && !line.Contains("的动作") && !line.Contains("kfConfigDB")
                    && !Array.Exists(unregistered, k => line.StartsWith("Error: 小红点:" + k + " 未注册"))), line);
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free port, which is read and released for a server to bind
            // later.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}

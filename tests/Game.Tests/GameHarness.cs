using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Google.Protobuf;
using NetCmd;
using Proto;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// 进入游戏后的网络环境：配置表按 GameManager.GameInit 的第一步载入，游戏按 HallConnector.Connect 连到
    /// 本机的 TcpListener（测试充当网关）。测试像 GameInit 那样 Startup 要测的模块（模块在 Init 里 AddProtoListener）。Push 按网关的帧格式发出一条
    /// 服务器消息，经 HjTcpNetwork → HallConnector.OnReceivePackage 送到监听者；Next 读出客户端发来的请求。
    /// </summary>
    public static class GameHarness
    {
        private static Socket _gateway;

        /// <summary>载入配置表、连上本机网关、进游戏（每个测试进程一次）。</summary>
        public static void EnterGame()
        {
            if (_gateway != null)
            {
                return;
            }
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "002_Game")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Directory.SetCurrentDirectory(Path.Combine(dir, "002_Game"));
            PlayerLoopRunner.RealTime = true;
            // 编辑器的钩子（同 Program.Boot）：资源从文件读
            Entry.SetFuncLoadAssetAtPath((assetPath, type) => AssetFile.Load(Path.GetFullPath(assetPath), type));

            // 编辑器里 Entry.Start 打开开发者模式；GameManager.GameInit 的第一步：载入全部配置表
            DeveloperMode.SetDeveloperMode(Application.isEditor);
            DaoManager.InitDao();
            for (int i = 0; i < 5000 && !DaoManager.isLoadedAll; i++)
            {
                PlayerLoopRunner.RunFrame();
            }

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            HallConnector.Instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, null, null, null);
            _gateway = listener.AcceptSocket();
            listener.Stop();
            for (int i = 0; i < 200 && !HallConnector.Instance.isTcpNetworkConnected(); i++)
            {
                Frame();
            }
            _gateway.ReceiveTimeout = 2000;
            HallConnector.isEnterGame = true;
            Drain();
        }

        /// <summary>主角数据，如 CharModule 收到 HERO_DATA_INFO 时交给 HeroModel 并读出本角色设置的那样，人在主城（其余的登录后续要整套表）。</summary>
        public static void Hero(uint objId, params (PropCode code, object value)[] props)
        {
            var list = new Google.Protobuf.Collections.RepeatedField<PerProperty>();
            foreach (var p in props)
            {
                list.Add(p.value is string text
                    ? new PerProperty { ProperCode = (int)p.code, ValType = 8, StrValue = ByteString.CopyFromUtf8(text) }
                    : new PerProperty { ProperCode = (int)p.code, IntValue = System.Convert.ToInt64(p.value) });
            }
            Singleton<HeroModel>.Instance.InitHeroData(list, objId);
            Singleton<SettingModel>.Instance.LoadData();
            // 主城（MapDB 的 1001），如 CharModule 收到 APPEAR_MAP_PROPERTY 时所设
            Singleton<MapModel>.Instance.SetMapCode("1001", "1001");
        }

        /// <summary>网关推送一条游戏消息（GS_GG_CLI_MSG 包着 ServerCmdDef id 与 protobuf），跑帧直到它被分发。</summary>
        public static void Push(ServerCmdDef id, IMessage msg)
        {
            byte[] body = msg == null ? new byte[0] : msg.ToByteArray();
            var buf = new ExByteBuffer();
            buf.WriteShort((short)CliGgProto.MessageID["GS_GG_CLI_MSG"]);
            buf.WriteShort((short)(body.Length + 5));
            buf.WriteByte(0);
            buf.WriteByte(0);
            buf.WriteByte(0);
            buf.WriteShort((short)id);
            buf.WriteShort((short)body.Length);
            buf.WriteBytes(body);
            bool arrived = false;
            Action<IMessage> mark = m => arrived = true;
            HallConnector.Instance.AddProtoListener(id, mark);
            _gateway.Send(buf.ToBytes());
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

        /// <summary>读出客户端下一条发往网关的游戏请求（CLI_GG_GS_MSG），跳过心跳等其他包；没有则返回 null。</summary>
        public static (ClientCmdDef id, byte[] body)? Next()
        {
            Frame();
            while (_gateway.Available > 0)
            {
                byte[] head = Read(6);
                int outer = (head[0] << 8) | head[1];
                byte[] body = Read((head[2] << 8) | head[3]);
                if (outer == CliGgProto.MessageID["CLI_GG_GS_MSG"])
                {
                    return ((ClientCmdDef)((body[1] << 8) | body[2]), body.AsSpan(5).ToArray());
                }
            }
            return null;
        }

        /// <summary>丢掉客户端已发出的所有请求。</summary>
        public static void Drain()
        {
            while (Next() != null)
            {
            }
        }

        /// <summary>读出下一条 id 为 want 的请求并解析；中间的其他请求丢掉。</summary>
        public static T Expect<T>(ClientCmdDef want, MessageParser<T> parser) where T : IMessage<T>
        {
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
            System.Threading.Thread.Sleep(1);
        }

        private static byte[] Read(int n)
        {
            byte[] data = new byte[n];
            for (int got = 0; got < n;)
            {
                got += _gateway.Receive(data, got, n - got, SocketFlags.None);
            }
            return data;
        }
    }
}

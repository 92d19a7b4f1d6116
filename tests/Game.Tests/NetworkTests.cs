using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using Google.Protobuf;
using NetCmd;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>网络（任务 72）：网关发来的包经 HjTcpNetwork 拼包、HallConnector 解包分发，到 AddProtoListener 注册的监听。</summary>
    public class NetworkTests : IDisposable
    {
        private readonly TcpListener _gateway = new TcpListener(IPAddress.Loopback, 0);
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly List<IMessage> _received = new List<IMessage>();
        private readonly Action<IMessage> _listener;

        /// <summary>本机网关：HallConnector 连上它（登录时 LoginModule 的做法），收到的消息记入 _received。</summary>
        public NetworkTests()
        {
            GameHarness.Boot();
            _listener = m => _received.Add(m);
            HallConnector.isEnterGame = true; // 选角返回之后（LoginModule.SelectRoleAck）
            _gateway.Start();
            bool connected = false;
            HallConnector.Instance.Connect("127.0.0.1", ((IPEndPoint)_gateway.LocalEndpoint).Port, () => connected = true, null, null);
            _client = _gateway.AcceptTcpClient();
            _client.NoDelay = true;
            _stream = _client.GetStream();
            Assert.True(GameHarness.RunUntil(() => connected, 200, 5));
            HallConnector.Instance.AddProtoListener(ServerCmdDef.CHAT_MSG, _listener);
        }

        public void Dispose()
        {
            HallConnector.Instance.RemoveProtoListener(ServerCmdDef.CHAT_MSG, _listener);
            HallConnector.Instance.Close();
            HallConnector.isEnterGame = false;
            _client.Close();
            _gateway.Stop();
        }

        private static ChatInfo Chat(string text)
        {
            return new ChatInfo { ChatType = 3, ChatMsg = text, SendMan = "a", SendPlayerID = 123456789012UL };
        }

        private void Send(params byte[][] frames)
        {
            foreach (byte[] f in frames) _stream.Write(f, 0, f.Length);
            _stream.Flush();
        }

        [Fact]
        public void GameMessageReachesListenerAndPrintsAsJson()
        {
            ChatInfo sent = Chat("你好");
            Send(GameHarness.GameFrame((int)ServerCmdDef.CHAT_MSG, sent));

            Assert.True(GameHarness.RunUntil(() => _received.Count > 0, 200, 5));
            ChatInfo got = Assert.IsType<ChatInfo>(Assert.Single(_received));
            Assert.Equal(sent, got);
            // 协议日志（HallConnector.ConvertJsonString）读的 ToString() 是 JSON
            JsonElement json = JsonDocument.Parse(got.ToString()).RootElement;
            Assert.Equal("你好", json.GetProperty("ChatMsg").GetString());
            Assert.Equal("123456789012", json.GetProperty("SendPlayerID").GetString());
        }

        [Fact]
        public void PacketSplitAcrossReadsAndPacketsSharingOneReadEachArriveWhole()
        {
            byte[] first = GameHarness.GameFrame((int)ServerCmdDef.CHAT_MSG, Chat("1"));
            Send(first[..7]);
            GameHarness.RunUntil(() => false, 20, 5);
            Assert.Empty(_received);

            byte[] rest = first[7..];
            byte[] two = GameHarness.GameFrame((int)ServerCmdDef.CHAT_MSG, Chat("2"));
            byte[] three = GameHarness.GameFrame((int)ServerCmdDef.CHAT_MSG, Chat("3"));
            byte[] oneRead = new byte[rest.Length + two.Length + three.Length];
            rest.CopyTo(oneRead, 0);
            two.CopyTo(oneRead, rest.Length);
            three.CopyTo(oneRead, rest.Length + two.Length);
            Send(oneRead);

            Assert.True(GameHarness.RunUntil(() => _received.Count >= 3, 200, 5));
            Assert.Equal(new[] { "1", "2", "3" }, _received.ConvertAll(m => ((ChatInfo)m).ChatMsg));
        }

        /// <summary>被丢弃的包不到监听，也不打乱后面的包：未进入游戏时、内层消息号没有解析器时、内层长度与外层不符时。</summary>
        [Theory]
        [InlineData("beforeEnterGame")]
        [InlineData("unknownInnerId")]
        [InlineData("innerLengthMismatch")]
        public void DroppedMessageReachesNoListenerAndNextOneStillArrives(string fault)
        {
            var unknown = new List<IMessage>();
            const int unknownId = (int)ServerCmdDef.S_ACTIVITY_UPDATE_ACK; // 服务器会发、客户端没有解析器的消息号
            Action<IMessage> onUnknown = m => unknown.Add(m);
            HallConnector.Instance.AddProtoListener(unknownId, onUnknown);
            HallConnector.isEnterGame = fault != "beforeEnterGame";
            Send(fault == "unknownInnerId" ? GameHarness.GameFrame(unknownId, Chat("x"))
                : GameHarness.GameFrame((int)ServerCmdDef.CHAT_MSG, Chat("x"), fault == "innerLengthMismatch" ? 1 : 0));
            GameHarness.RunUntil(() => false, 20, 5);
            Assert.Empty(_received);
            Assert.Empty(unknown);

            HallConnector.isEnterGame = true;
            Send(GameHarness.GameFrame((int)ServerCmdDef.CHAT_MSG, Chat("ok")));
            Assert.True(GameHarness.RunUntil(() => _received.Count > 0, 200, 5));
            Assert.Equal("ok", ((ChatInfo)Assert.Single(_received)).ChatMsg);
            HallConnector.Instance.RemoveProtoListener((ServerCmdDef)unknownId, onUnknown);
        }

        [Fact]
        public void HeartbeatEveryThreeSecondsAndItsEchoSetsPing()
        {
            float connectedAt = Time.time;
            Assert.True(GameHarness.RunUntil(() => _client.Available >= 6, 400, 1));
            Assert.True(Time.time - connectedAt > 2f);
            byte[] beat = new byte[6];
            Assert.Equal(6, _stream.Read(beat, 0, 6));
            Assert.Equal(new byte[] { 0x4E, 0x20, 0, 0, 0, 0 }, beat); // 心跳 20000，无包体
            Assert.Equal(0f, HallConnector.Instance.GetPing());

            float echoAt = Time.time;
            Send(new byte[] { 0x4E, 0x21, 0, 0, 0, 0 }); // 网关回 20001
            Assert.True(GameHarness.RunUntil(() => HallConnector.Instance.GetPing() > 0f, 200, 5));
            // 从这次心跳发出算起（不是从 0 秒）
            Assert.InRange(HallConnector.Instance.GetPing(), 0.001f, Time.time - echoAt + 0.1f);
        }
    }
}

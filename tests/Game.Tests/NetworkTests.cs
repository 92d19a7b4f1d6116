/*
 * Tests the path from raw gateway bytes to registered listeners. The constructor enters the game
 * and registers _listener for chat messages. Dispose removes it, restores isEnterGame, which one
 * theory case turns off, and leaves the world. Tests send framed bytes through GameHarness.Send
 * and run frames until the listener list fills. They cover a whole packet, packets split across
 * reads or sharing one read, dropped packets, the heartbeat and its ping, and the Messenger
 * calling two handlers of one object.
 */
using System;
using System.Collections.Generic;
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
        /// <summary>
        /// Every chat message that reaches the listener, in arrival order.
        /// </summary>
        private readonly List<IMessage> _received = new List<IMessage>();
        /// <summary>
        /// Held in a field so the same delegate instance can be removed again in Dispose.
        /// </summary>
        private readonly Action<IMessage> _listener;

        /// <summary>游戏已连上本机网关、进了游戏、有了主角数据；收到的聊天消息记入 _received。</summary>
        public NetworkTests()
        {
            World.Enter(50);
            _listener = m => _received.Add(m);
            HallConnector.Instance.AddProtoListener(ServerCmdDef.CHAT_MSG, _listener);
        }

        public void Dispose()
        {
            HallConnector.Instance.RemoveProtoListener(ServerCmdDef.CHAT_MSG, _listener);
            // Set back to true because the beforeEnterGame case turns it off, and later tests need
            // incoming packets delivered.
            HallConnector.isEnterGame = true;
            World.Leave();
        }

        /// <summary>一行家族聊天，附加信息如服务器转发的那样完整（ChatModule 也收它）。</summary>
        private static ChatInfo Chat(string text)
        {
            return new ChatInfo
            {
                ChatType = (int)ChatType.Family, ChatMsg = text, SendMan = "bob", SendLevel = 40, SendPlayerID = 123456789012UL,
                ChatAnnexe = string.Join(ChatModule.PARSE_SPLIT, text, "1", "1", "0", "0", "0", "0", "0"),
            };
        }

        /// <summary>
        /// innerLenError is passed to GameFrame to make the inner length disagree with the outer
        /// one; 0 gives a valid frame.
        /// </summary>
        private static byte[] ChatFrame(string text, int innerLenError = 0)
        {
            return GameHarness.GameFrame((int)ServerCmdDef.CHAT_MSG, Chat(text), innerLenError);
        }

        [Fact]
        public void GameMessageReachesListenerAndPrintsAsJson()
        {
            ChatInfo sent = Chat("你好");
            GameHarness.Send(GameHarness.GameFrame((int)ServerCmdDef.CHAT_MSG, sent));

            Assert.True(GameHarness.RunFramesUntil(() => _received.Count > 0, 200, 5));
            ChatInfo got = Assert.IsType<ChatInfo>(Assert.Single(_received));
            // Equality over the whole message shows every field survived framing and parsing.
            Assert.Equal(sent, got);
            // 协议日志（HallConnector.ConvertJsonString）读的 ToString() 是 JSON
            JsonElement json = JsonDocument.Parse(got.ToString()).RootElement;
            Assert.Equal("你好", json.GetProperty("ChatMsg").GetString());
            // The 64-bit player id reads back as a JSON string, not a number.
            Assert.Equal("123456789012", json.GetProperty("SendPlayerID").GetString());
        }

        [Fact]
        public void PacketSplitAcrossReadsAndPacketsSharingOneReadEachArriveWhole()
        {
            byte[] first = ChatFrame("1");
            // Only the first 7 bytes of a frame are sent, so nothing may reach the listener during
            // the 20 frames that follow.
            GameHarness.Send(first[..7]);
            GameHarness.RunFramesUntil(() => false, 20, 5);
            Assert.Empty(_received);

            // The rest of frame one plus two whole frames arrive in one read; the first must be
            // completed and the other two split apart.
            var oneRead = new List<byte>(first[7..]);
            oneRead.AddRange(ChatFrame("2"));
            oneRead.AddRange(ChatFrame("3"));
            GameHarness.Send(oneRead.ToArray());

            Assert.True(GameHarness.RunFramesUntil(() => _received.Count >= 3, 200, 5));
            // The order 1, 2, 3 shows no frame was lost, merged or reordered.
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
            const ServerCmdDef unknownId = ServerCmdDef.S_ACTIVITY_UPDATE_ACK; // 服务器会发、客户端没有解析器的消息号
            Action<IMessage> onUnknown = m => unknown.Add(m);
            HallConnector.Instance.AddProtoListener(unknownId, onUnknown);
            // Only the beforeEnterGame case turns the flag off; the other two cases send while
            // entered.
            HallConnector.isEnterGame = fault != "beforeEnterGame";
            GameHarness.Send(fault == "unknownInnerId" ? GameHarness.GameFrame((int)unknownId, Chat("x"))
                : ChatFrame("x", fault == "innerLengthMismatch" ? 1 : 0));
            // The predicate never holds, so this simply runs 20 frames to give a wrongly delivered
            // packet time to show up.
            GameHarness.RunFramesUntil(() => false, 20, 5);
            HallConnector.Instance.RemoveProtoListener(unknownId, onUnknown);
            Assert.Empty(_received);
            Assert.Empty(unknown);

            HallConnector.isEnterGame = true;
            // A valid frame after the bad one must still arrive alone, showing the bad bytes did
            // not throw the stream out of step.
            GameHarness.Send(ChatFrame("ok"));
            Assert.True(GameHarness.RunFramesUntil(() => _received.Count > 0, 200, 5));
            Assert.Equal("ok", ((ChatInfo)Assert.Single(_received)).ChatMsg);
        }

        [Fact]
        public void HeartbeatEveryThreeSecondsAndItsEchoSetsPing()
        {
            GameHarness.Drain();
            float start = Time.time;
            (int outer, byte[] body)? beat = null;
            // Polls outgoing packets for up to 400 frames until one with outer id 20000 appears,
            // keeping it in beat.
            Assert.True(GameHarness.RunFramesUntil(() => (beat = GameHarness.NextPacket()) is { outer: 20000 }, 400, 1));
            Assert.InRange(Time.time - start, 0f, 3.1f); // 心跳 20000，3 秒一次，无包体
            Assert.Empty(beat.Value.body);

            float seenAt = Time.time;
            GameHarness.Send(new byte[] { 0x4E, 0x21, 0, 0, 0, 0 }); // 网关回 20001
            // Also waits for time to pass seenAt so the ping has a nonzero span to measure.
            Assert.True(GameHarness.RunFramesUntil(() => HallConnector.Instance.GetPing() > 0f && Time.time > seenAt, 200, 5));
            // 从这次心跳发出算起（不是从 0 秒）
            Assert.InRange(HallConnector.Instance.GetPing(), 0.001f, Time.time - seenAt + 0.5f);
        }

        /// <summary>
        /// Bit mask: HearOne sets 1 and HearTwo sets 2, so 3 means both handlers ran.
        /// </summary>
        private int _heard;
        private void HearOne(IMessage msg) { _heard |= 1; }
        private void HearTwo(IMessage msg) { _heard |= 2; }

        [Fact]
        public void TwoMethodsOfOneObjectOnOneMessageBothRun()
        {
            // 分发用的 Messenger 按监听者（对象和方法）区分：同一对象的两个方法都收到
            var messenger = new Messenger<IMessage>();
            messenger.AddListener("1527", HearOne);
            messenger.AddListener("1527", HearTwo);
            messenger.Broadcast("1527", null);
            Assert.Equal(3, _heard);
        }
    }
}

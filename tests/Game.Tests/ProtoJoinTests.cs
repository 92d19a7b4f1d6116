/*
 * Feeds server messages through HallConnector's real receive path instead of the harness push, so
 * the packet framing, command lookup and parser all run before the module listeners do. Receive
 * builds one gateway packet by hand, hands it to the replay entry and runs one Update to dispatch
 * it. The test forces HallConnector.isEnterGame on for the duration and restores it in finally, so
 * a failed assert does not leave the flag changed for other tests.
 */
using Google.Protobuf;
using HotUpdate.Scripts.Modules;
using NetCmd;
using Xunit;

namespace Game.Tests
{
    /// <summary>协议表（任务 72）：以前没有解析器或解析成别的类型的服务器消息，经 HallConnector 的收包路径到达模块的监听者。</summary>
    public class ProtoJoinTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void PushesReachTheirModulesListeners()
        {
            World.Enter();
            bool entered = HallConnector.isEnterGame;
            // Packets are dispatched to modules only while this flag is set, so it is turned on
            // here and restored in finally.
            HallConnector.isEnterGame = true;
            try
            {
                // 行会 GVE：进入应答置 Enter，离开应答（S_NEWGUILD_LEAVE_GVE_MAP_ACK）置回 None
                Receive(ServerCmdDef.S_NEWGUILD_ENTER_GVE_MAP_ACK, new NewGuildGVEMapEnter { Res = (uint)ErrorCode.Ok });
                Assert.Equal(GuildGVEState.Enter, Singleton<GuildModule>.Instance.GetGVEState());
                // The leave ack reuses the enter message type with default fields.
                Receive(ServerCmdDef.S_NEWGUILD_LEAVE_GVE_MAP_ACK, new NewGuildGVEMapEnter());
                Assert.Equal(GuildGVEState.None, Singleton<GuildModule>.Instance.GetGVEState());

                // 等级礼包：S_LEVEL_GIFT_INFO 的列表记下已领的等级
                var info = new LevelGiftInfo();
                info.Levelgiftlist.Add(new LevelGifts { Level = 30 });
                Receive(ServerCmdDef.S_LEVEL_GIFT_INFO, info);
                // The level 30 entry from the info list is now recorded as taken.
                Assert.True(SignInModule.Instance.JudgeLevelReward(30));
            }
            finally
            {
                HallConnector.isEnterGame = entered;
            }
        }

        /// <summary>网关的 GS_GG_CLI_MSG 包（外层 id、长度、保留 2 字节；内层类型字节、ServerCmdDef、包体长度、包体），经 HallConnector 的回放入口收下，下一次 Update 分发。</summary>
        private static void Receive(ServerCmdDef id, IMessage msg)
        {
            byte[] body = msg.ToByteArray();
            var buf = new ExByteBuffer();
            buf.WriteShort((short)CliGgProto.MessageID["GS_GG_CLI_MSG"]);
            // The outer length counts the inner header, which is 1 type byte, a 2-byte command and
            // a 2-byte body length, plus the body; for example, a 10-byte body gives 15.
            buf.WriteShort((short)(body.Length + 5));
            // The first two zero bytes are the outer reserved bytes, and the third is the inner
            // type byte.
            buf.WriteByte(0);
            buf.WriteByte(0);
            buf.WriteByte(0);
            buf.WriteShort((short)id);
            buf.WriteShort((short)body.Length);
            buf.WriteBytes(body);
            HallConnector.Instance.RecodeDoReceive(buf.ToBytes());
            // The packet is only queued by the replay call, so Update runs once to hand it to the
            // listeners before Receive returns.
            HallConnector.Instance.Update();
        }
    }
}

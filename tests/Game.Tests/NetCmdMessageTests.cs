using Google.Protobuf;
using NetCmd;
using Xunit;

namespace Game.Tests
{
    /// <summary>消息编码：WriteTo 写出的字节由 Parser 读回，每个字段都保留（网络收包依赖于此）。</summary>
    public class NetCmdMessageTests
    {
        [Fact]
        public void WrittenMessageReadsBackWithEveryField()
        {
            var sent = new ChatInfo
            {
                ChatType = 3, FontColor = 0xFF00FFu, ChatMsg = "你好", SendMan = "a", RecieveMan = "b",
                SendLevel = 40, SendTeQuanLevel = -2, ChatAnnexe = "x", Presys = 1, Mapid = "1001",
                DupDirectType = 5, SendTime = 1700000000u, GuildDuty = 2, SendPlayerID = ulong.MaxValue,
                SendGuildName = "g", SendGuildID = 9u, MsgID = 77u,
            };
            sent.ArgList.Add(new[] { "p", "" });
            sent.GuildIDs.Add(new[] { 1u, 0u, uint.MaxValue });
            sent.PlayerIDs.Add(123456789012UL);

            byte[] bytes = sent.ToByteArray();
            ChatInfo read = ChatInfo.Parser.ParseFrom(bytes);

            Assert.Equal(sent, read);
            Assert.Equal("你好", read.ChatMsg);
            Assert.Equal(new[] { 1u, 0u, uint.MaxValue }, read.GuildIDs);
            Assert.Equal(bytes, read.ToByteArray());
        }
    }
}

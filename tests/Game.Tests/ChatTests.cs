using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>聊天（任务 39）：收到的聊天按频道进 ChatModule 的列表，附加信息坏了的丢掉；发出的聊天带上发送者与附加信息。</summary>
    public class ChatTests
    {
        private static ChatInfo Line(string text, string annexe) => new ChatInfo
        {
            ChatType = (int)ChatType.Family, ChatMsg = text, ChatAnnexe = annexe, SendMan = "bob", SendLevel = 40, SendPlayerID = 77,
        };

        [Fact]
        public void FamilyLinesReachTheirChannelAndCorruptAnnexesAreDropped()
        {
            GameHarness.EnterGame();
            GameHarness.Hero(9001, (PropCode.Attr_PlayerID, "9001"), (PropCode.Attr_DisplayName, "me"), (PropCode.Attr_Level, 50),
                (PropCode.Attr_RechargeTotalRMB, 100));
            var chat = Singleton<ChatModule>.Instance;
            string sep = ChatModule.PARSE_SPLIT;
            int before = chat.GetChatsByType((int)ChatType.Family, null).Count;

            GameHarness.Push(ServerCmdDef.CHAT_MSG, Line("hi", string.Join(sep, "hi", "1", "1", "0", "0", "0", "0", "0")));
            // 九段、性别不对、数字读不出：都是坏数据
            GameHarness.Push(ServerCmdDef.CHAT_MSG, Line("x", string.Join(sep, "x", "1", "1", "0", "0", "0", "0", "0", "0")));
            GameHarness.Push(ServerCmdDef.CHAT_MSG, Line("y", string.Join(sep, "y", "1", "7", "0", "0", "0", "0", "0")));
            GameHarness.Push(ServerCmdDef.CHAT_MSG, Line("z", string.Join(sep, "z", "a", "1", "0", "0", "0", "0")));

            var family = chat.GetChatsByType((int)ChatType.Family, null);
            Assert.Equal(before + 1, family.Count);
            ChatInfoClass got = family[family.Count - 1];
            Assert.Equal("hi", got.ParseInfo.ChatShow);
            Assert.Equal("bob", got.SendMan);
            Assert.False(got.IsMine);

            GameHarness.Drain();
            chat.SendChatMsg(ChatType.Family, "hello");
            ChatInfo sent = GameHarness.Expect(ClientCmdDef.CHAT, ChatInfo.Parser);
            Assert.Equal("hello", sent.ChatMsg);
            Assert.Equal("me", sent.SendMan);
            Assert.Equal(9001ul, sent.SendPlayerID);
            Assert.Equal("hello", sent.ChatAnnexe.Split(sep)[0]);
            Assert.Equal(8, sent.ChatAnnexe.Split(sep).Length);
        }
    }
}

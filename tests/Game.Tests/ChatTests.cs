/*
 * Drives the chat feature end to end through the test harness. Server messages are pushed with
 * GameHarness.Push, the client's outgoing packets are read back with GameHarness.Expect, and
 * panels are clicked through Stage.inst.SimulateClick. Each test enters the world, and Dispose
 * leaves it, but the ChatModule singleton keeps its channel lists between tests. For that reason
 * the assertions compare against a count read before pushing, or look at the newest row, instead
 * of assuming a channel is empty. Annexes are built by joining fields with ChatModule.PARSE_SPLIT,
 * and the first test fixes which shapes of annexe are kept.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>聊天（任务 39）：收到的聊天按频道进 ChatModule 的列表，附加信息坏了的丢掉；发出的聊天带上发送者与附加信息。</summary>
    public class ChatTests : System.IDisposable
    {
        /// <summary>
        /// Runs after every test so the next test enters the world afresh; it does not clear
        /// ChatModule's channel lists, which is why counts are taken against a baseline.
        /// </summary>
        public void Dispose() => World.Leave();

        /// <summary>
        /// Builds an incoming Family-channel line from one fixed sender (bob, level 40, id 77), so
        /// tests only vary the text and the annexe; callers change ChatType when they need another
        /// channel.
        /// </summary>
        private static ChatInfo Line(string text, string annexe) => new ChatInfo
        {
            ChatType = (int)ChatType.Family, ChatMsg = text, ChatAnnexe = annexe, SendMan = "bob", SendLevel = 40, SendPlayerID = 77,
        };

        [Fact]
        public void FamilyLinesReachTheirChannelAndCorruptAnnexesAreDropped()
        {
            // The hero enters at level 50 with Attr_RechargeTotalRMB at 100, the same property the
            // view test pushes separately before it sends chat.
            World.Enter(50, (PropCode.Attr_RechargeTotalRMB, 100));
            var chat = Singleton<ChatModule>.Instance;
            string sep = ChatModule.PARSE_SPLIT;
            // Baseline taken before any push, because the singleton's Family list may already hold
            // lines from earlier tests; the check below expects exactly one more than this.
            int before = chat.GetChatsByType((int)ChatType.Family, null).Count;

            // The only well-formed annexe here: the shown text followed by seven fields, eight
            // segments in all, with the second and third fields both 1; every valid line in these
            // tests uses this shape.
            GameHarness.Push(ServerCmdDef.CHAT_MSG, Line("hi", string.Join(sep, "hi", "1", "1", "0", "0", "0", "0", "0")));
            // 九段、性别不对、数字读不出：都是坏数据
            GameHarness.Push(ServerCmdDef.CHAT_MSG, Line("x", string.Join(sep, "x", "1", "1", "0", "0", "0", "0", "0", "0")));
            // Differs from the good annexe only in the third field (7 instead of 1), so this
            // rejection comes from that value alone.
            GameHarness.Push(ServerCmdDef.CHAT_MSG, Line("y", string.Join(sep, "y", "1", "7", "0", "0", "0", "0", "0")));
            // The second field is not a number, and this annexe also has only seven segments, so
            // the test does not separate the two reasons for dropping it.
            GameHarness.Push(ServerCmdDef.CHAT_MSG, Line("z", string.Join(sep, "z", "a", "1", "0", "0", "0", "0")));

            var family = chat.GetChatsByType((int)ChatType.Family, null);
            // Exactly one of the four pushes survives, the 'hi' line; if any corrupt annexe were
            // kept, the count would be before + 2 or more.
            Assert.Equal(before + 1, family.Count);
            // New lines are appended at the end, so the last element is the one just pushed.
            ChatInfoClass got = family[family.Count - 1];
            // ChatShow comes from the parsed annexe, whose first segment was 'hi'.
            Assert.Equal("hi", got.ParseInfo.ChatShow);
            Assert.Equal("bob", got.SendMan);
            // The sender id 77 is not the hero's id, so the line is not marked as the player's
            // own.
            Assert.False(got.IsMine);

            // Discards the packets queued by entering the world, so Expect below reads the chat
            // packet and not an earlier one.
            GameHarness.Drain();
            chat.SendChatMsg(ChatType.Family, "hello");
            ChatInfo sent = GameHarness.Expect(ClientCmdDef.CHAT, ChatInfo.Parser);
            Assert.Equal("hello", sent.ChatMsg);
            // The outgoing sender is the hero that World.Enter sets up ('me', World.HeroId), not a
            // value taken from any received line.
            Assert.Equal("me", sent.SendMan);
            Assert.Equal(World.HeroId, sent.SendPlayerID);
            // The outgoing annexe has the same shape as the accepted incoming one: the text first,
            // then eight segments in total.
            Assert.Equal("hello", sent.ChatAnnexe.Split(sep)[0]);
            Assert.Equal(8, sent.ChatAnnexe.Split(sep).Length);
        }

        /// <summary>
        /// Returns the view of a panel by its type name, or null when UIMgr has no panel of that
        /// name; callers that dereference the result assume the panel is already shown.
        /// </summary>
        private static GComponent View(UIPanelType type) => UIMgr.Instance.GetPanel(type.name)?.view;

        /// <summary>世界里主界面的聊天条展开的聊天窗口：世界频道收到的一行显示出来；表情面板插入表情，发送带上表情；含敏感词的不发；系统公告走马灯。</summary>
        [Fact]
        public void ChatViewShowsLinesSendsEmojiFiltersAndScrollsNotices()
        {
            MainView main = World.Enter(50);
            // Grants the recharge total after entering, through a property-change push, so the
            // hero ends up in the same state as in the first test.
            var paid = new ObjProperty { ObjID = World.HeroId };
            paid.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_RechargeTotalRMB, IntValue = 100 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, paid);
            string sep = ChatModule.PARSE_SPLIT;
            // 主界面显示时带页 1 打开聊天窗口，点聊天条展开
            var mid = new MidChatView(View(UIDefine.ChatView));
            Assert.True(Stage.inst.SimulateClick(main.view.GetChild("objChat").asCom.GetChild("listChat")));
            // cShow 0 is the expanded state; the strip test shows that it is 1 before the click.
            Assert.Equal(0, mid.cShow.selectedIndex);
            // Channel index 0 is the world channel, which is why the World line pushed next
            // appears in listChat.
            Assert.Equal(0, mid.cChannel.selectedIndex);

            var line = Line("hi", string.Join(sep, "hi", "1", "1", "0", "0", "0", "0", "0"));
            // Changed to World so the line lands in the channel the window currently has selected.
            line.ChatType = (int)ChatType.World;
            GameHarness.Push(ServerCmdDef.CHAT_MSG, line);
            Assert.True(mid.listChat.numItems > 0);
            // The last child is the row for the newest line.
            var last = mid.listChat.GetChildAt(mid.listChat.numChildren - 1).asCom;
            Assert.Equal("hi", last.GetChild("txtChat").text);

            Assert.True(Stage.inst.SimulateClick(mid.btnFace));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChatEmojiView)));
            var emoji = new MidChatEmojiView(View(UIDefine.ChatEmojiView));
            Assert.Equal(55, emoji.listEmoji.numItems);
            // The first emoji inserts the token (1) into the still-empty input, and the panel
            // closes itself on selection.
            Assert.True(Stage.inst.SimulateClick(emoji.listEmoji.GetChildAt(0)));
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.ChatEmojiView));
            Assert.Equal("(1)", mid.inputChat.text);

            // Clears the queue so that Expect reads only the packet sent by this click.
            GameHarness.Drain();
            // Text with an embedded emoji token goes out as typed; the ChatMsg asserted below is
            // the same string.
            mid.inputChat.text = "hello(1)";
            Assert.True(Stage.inst.SimulateClick(mid.btnSend));
            ChatInfo sent = GameHarness.Expect(ClientCmdDef.CHAT, ChatInfo.Parser);
            // The send goes to the channel selected in the window, World.
            Assert.Equal((int)ChatType.World, sent.ChatType);
            Assert.Equal("hello(1)", sent.ChatMsg);
            // After a successful send the input is cleared; the blocked send below keeps its text
            // instead.
            Assert.Equal("", mid.inputChat.text);

            // 敏感词（SensitiveDB）：不发，输入留着
            mid.inputChat.text = "卖外挂";
            Assert.True(Stage.inst.SimulateClick(mid.btnSend));
            // Next returns null, so no packet of any kind was queued for the filtered text.
            Assert.Null(GameHarness.Next());
            Assert.Equal("卖外挂", mid.inputChat.text);
            // Cleared by hand so the later steps start from an empty box.
            mid.inputChat.text = "";

            // The notice checks run inside GameHarness.Clean, and the HidePanel at the end leaves
            // ServerNoticeView closed for later tests.
            GameHarness.Clean(() =>
            {
                // 系统消息：走马灯公告，内容是 PromptDB 的 1 号填上服务器给的参数（玩家名、地图）
                var notice = new ChatInfo { ChatType = (int)ChatType.System, MsgID = 1, ChatAnnexe = sep, Presys = 1 };
                // ArgList carries the fill-in parameters; the expected text uses amy as the player
                // and the name of map 1001, which ConfigTests shows MapDB calls the main city.
                notice.ArgList.Add(new[] { "0", "amy", "3", "1001" });
                GameHarness.Push(ServerCmdDef.CHAT_MSG, notice);
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ServerNoticeView)));
                var tip = View(UIDefine.ServerNoticeView).GetChild("objTip").asCom.GetChild("title");
                // The marquee shows its text over time, so the test polls for up to 300 frames
                // rather than asserting at once.
                Assert.True(GameHarness.RunFramesUntil(() => tip.text == "amy在主城击败了世界首领", 300, 2));
                // 服务器的提示码：NewPromptDB 的 1000102 填上参数，走马灯播出
                var code = new GeneralCode { Code = 1000102, ChatType = 9 };
                code.ParamList.Add(new GeneralCodeParam { ParamType = 0, Param = "amy" });
                // This param ("1" with ParamType 11) is not shown literally; as the expected text
                // shows, it is resolved to a place name before display.
                code.ParamList.Add(new GeneralCodeParam { ParamType = 11, Param = "1" });
                GameHarness.Push(ServerCmdDef.S_GENERAL_SERVER_CODE_NEW, code);
                // Polls the same tip label again, so the second notice replaces the first text in
                // the one marquee component.
                Assert.True(GameHarness.RunFramesUntil(() => tip.text == "amy的行会占领了黑石要塞", 600, 2));
                UIMgr.Instance.HidePanel(UIDefine.ServerNoticeView);
            });
        }

        /// <summary>在世界里点聊天行的头像：玩家名片请求角色信息，回包后列出操作，屏蔽确认后发拉黑请求。</summary>
        [Fact]
        public void ChatLineHeadOpensPlayerCardAndBlacks()
        {
            MainView main = World.Enter(50);
            // A well-formed World line from bob (id 77), pushed before the window is expanded; it
            // must still be in the list after the window opens.
            GameHarness.Push(ServerCmdDef.CHAT_MSG, new ChatInfo
            {
                ChatType = (int)ChatType.World, ChatMsg = "yo", SendMan = "bob", SendLevel = 40, SendPlayerID = 77,
                ChatAnnexe = string.Join(ChatModule.PARSE_SPLIT, "yo", "1", "1", "0", "0", "0", "0", "0"),
            });
            var chat = new MidChatView(View(UIDefine.ChatView));
            Assert.True(Stage.inst.SimulateClick(main.view.GetChild("objChat").asCom.GetChild("listChat"))); // 聊天条展开聊天窗口
            Assert.True(Stage.inst.SimulateClick(View(UIDefine.ChatView).GetChild("listChannel").asList.GetChildAt(0))); // 世界频道
            // Finds the row by its text and takes the last match, because earlier tests may have
            // left other lines in the shared World channel.
            GComponent line = chat.listChat.GetChildren().Cast<GComponent>().Last(c => c.GetChild("txtChat").text == "yo");
            // Clears the queue so that the ROLE_INFO request read below is the one caused by the
            // avatar click.
            GameHarness.Drain();
            // Clicking the avatar both opens the player card and sends a role-info request; the
            // card may take several frames to appear, hence the wait.
            Assert.True(Stage.inst.SimulateClick(line.GetChild("objPlayer")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChatTipPlayerView)));
            RequestRoleInfo ask = GameHarness.Expect(ClientCmdDef.ROLE_INFO, RequestRoleInfo.Parser);
            Assert.Equal("bob", ask.TargetName);
            // The player id is sent as the decimal string of SendPlayerID 77.
            Assert.Equal("77", ask.TargetPlayerId);

            // A minimal reply: the name and id echo the request, with Level and Job properties and
            // an empty EquipItem.
            var reply = new RequestRoleInfo { TargetName = "bob", TargetPlayerId = "77", Prop = new ObjProperty { ObjID = 77 }, Equip = new EquipItem() };
            reply.Prop.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Level, IntValue = 40 });
            reply.Prop.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Job, IntValue = 1 });
            GameHarness.Push(ServerCmdDef.ROLE_INFO, reply);
            var card = new MidChatTipPlayerView(View(UIDefine.ChatTipPlayerView));
            // There are at least four action buttons; only the first and the last are checked by
            // title.
            Assert.True(card.listBtns.numItems >= 4);
            Assert.Equal("查看信息", card.listBtns.GetChildAt(0).asButton.title); // 名片按钮的字：TipPlayerBtn_{按钮类型}
            // 最后一个是屏蔽（不在黑名单里）
            Assert.Equal("拉黑", card.listBtns.GetChildAt(card.listBtns.numItems - 1).asButton.title);
            // Blocking goes through the CommonCheckView confirmation; the AddRelation packet is
            // expected only after btnOk is clicked.
            Assert.True(Stage.inst.SimulateClick(card.listBtns.GetChildAt(card.listBtns.numItems - 1)));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 2));
            Assert.True(Stage.inst.SimulateClick(View(UIDefine.CommonCheckView).GetChild("btnOk")));
            AddRelation black = GameHarness.Expect(ClientCmdDef.C_REQ_RELATION, AddRelation.Parser);
            Assert.Equal((int)FriendRelationType.Black, black.RelationType);
            // The relation entry names the player, bob, rather than carrying the id.
            Assert.Equal("bob", black.RelationList[0].PlayerName);
        }

        /// <summary>聊天记录：好友列表到来后请求世界频道的历史，服务器的历史按时间顺序进世界频道。</summary>
        [Fact]
        public void ChatHistoryIsAskedOnceFriendsArriveAndFillsTheWorldChannel()
        {
            World.Enter(50);
            // Clears the queue so the first packet read after the relation push is the one that
            // push triggers.
            GameHarness.Drain();
            // A relation-info push, here a BestFriend list, triggers the request for the world
            // channel's history.
            GameHarness.Push(ServerCmdDef.S_RELATION_INFO, new RelationInfo { RelationType = (uint)FriendRelationType.BestFriend });
            HisChatList ask = GameHarness.Expect(ClientCmdDef.C_GET_HIS_CHAT_LIST, HisChatList.Parser);
            Assert.Equal((int)ChatType.World, ask.ChatType);

            var history = new HisChatList { ChatType = (int)ChatType.World };
            // The server history is supplied newest first, 'later' then 'earlier'.
            foreach (string text in new[] { "later", "earlier" })
            {
                history.ChatList.Add(new ChatInfo
                {
                    ChatType = (int)ChatType.World, ChatMsg = text, SendMan = "amy", SendLevel = 30, SendPlayerID = 42,
                    ChatAnnexe = string.Join(ChatModule.PARSE_SPLIT, text, "1", "1", "0", "0", "0", "0", "0"),
                });
            }
            GameHarness.Push(ServerCmdDef.S_HIS_CHAT_LIST, history);
            var world = Singleton<ChatModule>.Instance.GetChatsByType((int)ChatType.World, null);
            // The last two World lines read earlier then later, so the client reverses the
            // server's order; Skip is used because the World list may already hold lines.
            Assert.Equal(new[] { "earlier", "later" }, world.Skip(world.Count - 2).Select(c => c.ParseInfo.ChatShow));
        }

        /// <summary>世界里点主界面的聊天条展开聊天窗口；频道页签换频道，那个频道的一行显示出来；皮肤、设置、过滤按钮打开各自的界面。
        /// 聊天窗口与主界面同层：菜单打开的背包不把它关掉，背包关上后聊天条照样展开收起它。</summary>
        [Fact]
        public void ChatStripOpensChannelsAndChatSettings()
        {
            MainView main = World.Enter(50);
            var chat = new MidChatView(View(UIDefine.ChatView));
            GList strip = main.view.GetChild("objChat").asCom.GetChild("listChat").asList;
            // Before any click the window is collapsed, with cShow at 1.
            Assert.Equal(1, chat.cShow.selectedIndex);
            Assert.True(Stage.inst.SimulateClick(strip));
            Assert.Equal(0, chat.cShow.selectedIndex);

            // Channel tab 1 is the nearby channel; a Near line pushed now becomes the newest row
            // shown.
            Assert.True(Stage.inst.SimulateClick(View(UIDefine.ChatView).GetChild("listChannel").asList.GetChildAt(1)));
            Assert.Equal(1, chat.cChannel.selectedIndex); // 附近
            GameHarness.Push(ServerCmdDef.CHAT_MSG, new ChatInfo
            {
                ChatType = (int)ChatType.Near, ChatMsg = "near", SendMan = "bob", SendLevel = 40, SendPlayerID = 77,
                ChatAnnexe = string.Join(ChatModule.PARSE_SPLIT, "near", "1", "1", "0", "0", "0", "0", "0"),
            });
            Assert.Equal("near", chat.listChat.GetChildAt(chat.listChat.numChildren - 1).asCom.GetChild("txtChat").text);

            // Each settings button opens its own panel, which may take frames to appear; hiding it
            // before the next click keeps each check independent.
            foreach (var (button, type) in new[] { (chat.btnSkin, UIDefine.ChatSkinView), (chat.btnSetting, UIDefine.ChatSettingView), (chat.btnFilter, UIDefine.ChatFilterView) })
            {
                Assert.True(Stage.inst.SimulateClick(button));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(type)));
                UIMgr.Instance.HidePanel(type);
            }

            // Opens the bag through the main menu while chat is expanded; ChatView must stay shown
            // alongside the bag.
            BagTests.OpenFromMenu(main, EnumFunctionId.Bag);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.BagView));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.ChatView));
            UIMgr.Instance.HidePanel(UIDefine.BagView);
            // The state is read rather than assumed, and a strip click must flip it to the other
            // of the two values, 0 or 1.
            int shown = chat.cShow.selectedIndex;
            Assert.True(Stage.inst.SimulateClick(strip));
            Assert.Equal(1 - shown, chat.cShow.selectedIndex);
            // Selects the world channel tab again so that later tests find the window on channel
            // 0.
            Assert.True(Stage.inst.SimulateClick(View(UIDefine.ChatView).GetChild("listChannel").asList.GetChildAt(0)));
        }
    }
}

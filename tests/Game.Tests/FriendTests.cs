/*
 * Exercises the friend feature end to end through the harness. Each test enters the world and
 * pushes server relation messages with GameHarness.Push, so FriendModule updates FriendModel
 * before the next assertion. The tests then check either the model directly or Mid* wrappers built
 * over the open friend panel. UI tests read the client's requests back with GameHarness.Expect, so
 * they Drain first to drop anything sent while entering. Dispose leaves the world after every
 * test, so each test starts again from World.Enter.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>好友（任务 40）：好友申请进申请列表，拉黑把人移出申请列表并记进黑名单，删除黑名单放出来，经 FriendModule 进 FriendModel。</summary>
    public class FriendTests : System.IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and calls Dispose after it, so every
        /// World.Enter in a test is paired with this World.Leave.
        /// </summary>
        public void Dispose() => World.Leave();

        /// <summary>
        /// Builds a one-entry AddRelation of the given type. The player ID is always 42, so the
        /// same player can go to the apply list and then the blacklist, and IsBlack is queried with
        /// that ID as the string "42".
        /// </summary>
        private static AddRelation Add(FriendRelationType type, string name)
        {
            var msg = new AddRelation { RelationType = (int)type };
            msg.RelationList.Add(new RelationData { PlayerName = name, PlayerID = 42, Level = 30, Job = 1, Sex = 1 });
            return msg;
        }

        [Fact]
        public void ApplyBlackAndUnblack()
        {
            World.Enter();
            var friends = Singleton<FriendModel>.Instance;

            // Push returns only after the message has been dispatched, so the model is already
            // updated when the assertion runs.
            GameHarness.Push(ServerCmdDef.S_ADD_RELATION, Add(FriendRelationType.ApplyList, "amy"));
            Assert.Contains(friends.GetApplyList(), r => r.PlayerName == "amy");

            // Blacklisting the same ID must also take the entry out of the apply list, which the
            // next assertion checks.
            GameHarness.Push(ServerCmdDef.S_ADD_RELATION, Add(FriendRelationType.Black, "amy"));
            Assert.DoesNotContain(friends.GetApplyList(), r => r.PlayerName == "amy");
            Assert.True(friends.IsBlack("42"));

            // Deleting carries only the relation type plus the player's name and ID; level, job
            // and sex are left unset.
            var del = new DelRelation { RelationType = (int)FriendRelationType.Black };
            del.RelationList.Add(new RelationData { PlayerName = "amy", PlayerID = 42 });
            GameHarness.Push(ServerCmdDef.S_DELETE_RELATION, del);
            Assert.False(friends.IsBlack("42"));
        }

        /// <summary>
        /// Lists the names in order with IDs counting up from 50, all online. With two names the
        /// second gets 51, which is the SendPlayerID the private-chat test gives its sender.
        /// </summary>
        private static RelationInfo Info(FriendRelationType type, params string[] names)
        {
            var msg = new RelationInfo { RelationType = (uint)type };
            long id = 50;
            foreach (string name in names)
            {
                msg.RelationList.Add(new RelationData { PlayerName = name, PlayerID = id++, OnLine = 1, Level = 30, Job = 1, Sex = 1 });
            }
            return msg;
        }

        /// <summary>ann 发来一句私聊；好友界面里选中还没有私聊的 amy 清空聊天，只清 amy 的：再选 ann，她那句还在。</summary>
        [Fact]
        public void ClearingOneChatKeepsTheOtherPrivateChats()
        {
            MainView main = World.Enter();
            // Clean fails the test on any error logged while the steps run, so the whole UI flow
            // sits inside it.
            GameHarness.Clean(() =>
            {
                // Drops requests left over from entering the world.
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(main.view.GetChild("objChat").asCom.GetChild("btnFriend")));
                // The panel opens over several frames, so frames run until UIMgr reports it shown;
                // the assert fails if it never does.
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.FriendView)));
                GameHarness.Push(ServerCmdDef.S_RELATION_INFO, Info(FriendRelationType.BestFriend, "amy", "ann"));
                // The annex is the fields joined with ChatModule.PARSE_SPLIT, starting with the
                // message text. The sender's name and ID 51 match the second friend pushed just
                // above.
                GameHarness.Push(ServerCmdDef.CHAT_MSG, new ChatInfo { ChatType = (int)ChatType.Private, ChatMsg = "hi", SendMan = "ann", RecieveMan = "me", SendLevel = 30, SendPlayerID = 51,
                    ChatAnnexe = string.Join(ChatModule.PARSE_SPLIT, "hi", "1", "1", "0", "0", "0", "0", "0") });
                // Wrappers are built over the already-open panel's view to reach its named
                // children.
                var view = new MidFriendView(UIMgr.Instance.GetPanel(UIDefine.FriendView.name).view);
                var best = new MidFriendBestFriendSubView(view.viewBest);
                var chat = new MidFriendChatSubView(view.viewChat);
                // Finds the cell whose labName text matches. Cells without a labName child give
                // null through ?. and never match; First throws if no cell matches.
                GComponent Cell(string name) => best.listInfo.GetChildren().Cast<GComponent>().First(c => c.GetChild("labName")?.text == name);
                Assert.True(Stage.inst.SimulateClick(Cell("amy")));
                // Clearing while the friend without any messages is selected must affect only that
                // friend's chat.
                Assert.True(Stage.inst.SimulateClick(chat.btnClear));
                Assert.True(Stage.inst.SimulateClick(Cell("ann")));
                // Selecting the friend who sent the message must still show exactly that one chat
                // line.
                Assert.Equal(1, chat.listChat.numItems);
            });
        }

        /// <summary>主界面的好友按钮打开好友界面（页 1）：请求关系列表，好友进树；加好友界面接受申请、查找玩家并申请。</summary>
        [Fact]
        public void FriendViewListsFriendsFindsAndAcceptsApplies()
        {
            MainView main = World.Enter();
            GameHarness.Clean(() =>
            {
                // Drain here so the Expect below reads the request sent by opening the view, not
                // one from entering the world.
                GameHarness.Drain();

                Assert.True(Stage.inst.SimulateClick(main.view.GetChild("objChat").asCom.GetChild("btnFriend")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.FriendView)));
                // Expect skips other requests and fails with the command name if no
                // C_RELATION_INFO was sent.
                Assert.Equal((uint)FriendRelationType.BestFriend, GameHarness.Expect(ClientCmdDef.C_RELATION_INFO, RelationInfo.Parser).RelationType);
                GameHarness.Push(ServerCmdDef.S_RELATION_INFO, Info(FriendRelationType.BestFriend, "amy", "ann"));
                // One blacklist entry is pushed so its group header shows a count of 1, checked
                // below.
                GameHarness.Push(ServerCmdDef.S_RELATION_INFO, Info(FriendRelationType.Black, "dan"));
                var best = new MidFriendBestFriendSubView(new MidFriendView(UIMgr.Instance.GetPanel(UIDefine.FriendView.name).view).viewBest);
                var cells = best.listInfo.GetChildren().Cast<GComponent>().ToList();
                // 好友组展开（组头、两个好友），黑名单组收起（组头）
                Assert.Equal(4, cells.Count);
                // The first cell is the friend group header showing count over GetMaxCount; with
                // two friends pushed it reads "2/" followed by the model's maximum.
                Assert.Equal("2/" + Singleton<FriendModel>.Instance.GetMaxCount(FriendRelationType.BestFriend), cells[0].GetChild("labListCount").text);
                // Names are sorted before comparing, so the test does not depend on the order the
                // list shows friends in.
                Assert.Equal(new[] { "amy", "ann" }, cells.Skip(1).Take(2).Select(c => c.GetChild("labName").text).OrderBy(n => n));
                // cells[3] is the collapsed blacklist header; only the count prefix is checked
                // because the maximum comes from the model.
                Assert.StartsWith("1/", cells[3].GetChild("labListCount").text);
                // 还没选好友：聊天的空布局（cUi 0）藏起要选中的人的按钮；点一个好友，聊天页显出来
                var chat = new MidFriendChatSubView(new MidFriendView(UIMgr.Instance.GetPanel(UIDefine.FriendView.name).view).viewChat);
                // All three buttons must be unreachable by touch before any friend is selected.
                Assert.False(chat.btnSend.touchReachable || chat.btnClear.touchReachable || chat.btnAdd.touchReachable);
                // Clicking the first friend cell selects it, which must make send and clear
                // reachable.
                Assert.True(Stage.inst.SimulateClick(cells[1]));
                Assert.True(chat.btnSend.touchReachable && chat.btnClear.touchReachable);

                Assert.True(Stage.inst.SimulateClick(best.btnAdd));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.FriendFindView)));
                var find = new MidFriendFindView(UIMgr.Instance.GetPanel(UIDefine.FriendFindView.name).view);
                GameHarness.Push(ServerCmdDef.S_ADD_RELATION, Add(FriendRelationType.ApplyList, "bob"));
                // A single pushed apply must show up at once in the open find view's add list.
                Assert.Equal(1, find.listAdd.numItems);
                // Drain before clicking so the Expect below reads the accept request and not an
                // older one.
                Assert.True(best.btnAdd.GetChild("redPoint").visible); // 申请列表有人：好友页的加好友按钮亮（16，FriendModel 登记的申请键）
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(find.listAdd.GetChildAt(0).asCom.GetChild("btnYes")));
                AddRelation ack = GameHarness.Expect(ClientCmdDef.C_ACK_RELATION, AddRelation.Parser);
                Assert.Equal("bob", ack.RelationList[0].PlayerName);
                // Accepting sends C_ACK_RELATION naming the applicant with the agree status.
                Assert.Equal((int)EnumTicketStatus.Ticket_Agree, ack.Status);

                find.inputFindName.SimulateInput("cat");
                Assert.True(Stage.inst.SimulateClick(find.btnFind));
                // The find request carries exactly the name typed into the input.
                Assert.Equal("cat", GameHarness.Expect(ClientCmdDef.C_RELATION_FIND, RelationData.Parser).PlayerName);
                GameHarness.Push(ServerCmdDef.S_RELATION_FIND, new RelationData { PlayerName = "cat", PlayerID = 60, Level = 20, Job = 1, Sex = 1 });
                Assert.Equal(1, find.listFind.numItems);
                Assert.Equal("cat", find.listFind.GetChildAt(0).asCom.GetChild("labName").text);
                Assert.True(Stage.inst.SimulateClick(find.listFind.GetChildAt(0).asCom.GetChild("btnAdd")));
                // Applying to the found player sends C_REQ_RELATION with the ApplyList type and
                // that player's name.
                AddRelation apply = GameHarness.Expect(ClientCmdDef.C_REQ_RELATION, AddRelation.Parser);
                Assert.Equal((int)FriendRelationType.ApplyList, apply.RelationType);
                Assert.Equal("cat", apply.RelationList[0].PlayerName);
                // Hiding the find view leaves the friend view's tabs clickable for the steps
                // below.
                UIMgr.Instance.HidePanel(UIDefine.FriendFindView);

                // 最近页签，再点它的陌生人页签：列出陌生人
                GameHarness.Push(ServerCmdDef.S_RELATION_INFO, Info(FriendRelationType.StrangerList, "eve", "fay"));
                // A new wrapper is built over the same panel view to reach the tab buttons.
                var view = new MidFriendView(UIMgr.Instance.GetPanel(UIDefine.FriendView.name).view);
                Assert.True(Stage.inst.SimulateClick(view.btnTab1));
                var recently = new MidFriendRecentlySubView(view.viewRecently);
                Assert.True(Stage.inst.SimulateClick(recently.btnTab2));
                // Both pushed strangers must be listed in the stranger tab.
                Assert.Equal(2, recently.listInfo.numItems);
            });
        }
    }
}

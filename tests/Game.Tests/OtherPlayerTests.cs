/*
 * Checks the other-player card. A world chat line from bob is pushed, the chat view is set to
 * channel 0, and his avatar is clicked, which opens the card and sends a role info request by
 * name. The test replies with level, job, sex, display name and one equipped item, then clicks the
 * card's first button. It checks that BagOtherPlayerInfoView shows bob's name on the attribute
 * page and object 990 somewhere in the equip area. With no Dispose in the class, the test hides
 * the view and leaves the world itself.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>别的玩家（任务 22）：点聊天行的头像出玩家名片，它请求角色信息；回包后点“查看”打开 BagOtherPlayerInfoView，显示服务器发来的这个玩家的属性与装备。</summary>
    public class OtherPlayerTests
    {
        [Fact]
        public void ChatPlayerCardDetailShowsTheOtherPlayer()
        {
            World.Enter(50);
            GameHarness.Push(ServerCmdDef.CHAT_MSG, new ChatInfo
            {
                ChatType = (int)ChatType.World, ChatMsg = "yo", SendMan = "bob", SendLevel = 40, SendPlayerID = 77,
                ChatAnnexe = string.Join(ChatModule.PARSE_SPLIT, "yo", "1", "1", "0", "0", "0", "0", "0"),
            });
            var chat = new MidChatView(UIMgr.Instance.GetPanel(UIDefine.ChatView.name).view);
            UIMgr.Instance.Broadcast(UIEventType.OnChatSwitch);
            chat.cChannel.selectedIndex = 0;
            // Takes the last line whose text is "yo", the one just pushed; Cast throws if any list
            // child is not a GComponent.
            GComponent line = chat.listChat.GetChildren().Cast<GComponent>().Last(c => c.GetChild("txtChat").text == "yo");
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(line.GetChild("objPlayer")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ChatTipPlayerView)));
            Assert.Equal("bob", GameHarness.Expect(ClientCmdDef.ROLE_INFO, RequestRoleInfo.Parser).TargetName);

            // 服务器的角色信息：40 级、职业 3（装备栏的模型页按职业）、性别 1，武器位上一把铁剑
            var reply = new RequestRoleInfo { TargetName = "bob", TargetPlayerId = "77", Prop = new ObjProperty { ObjID = 77 }, Equip = new EquipItem() };
            foreach (var (code, value) in new[] { (PropCode.Attr_Level, 40L), (PropCode.Attr_Job, 3L), (PropCode.Attr_Sex, 1L) })
            {
                reply.Prop.Objprops.Add(new PerProperty { ProperCode = (int)code, IntValue = value });
            }
            // The display name is sent as UTF-8 bytes in StrValue with ValType 8, unlike the
            // integer properties set through IntValue.
            reply.Prop.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_DisplayName, ValType = 8, StrValue = Google.Protobuf.ByteString.CopyFromUtf8("bob") });
            var sword = BagTests.Item(990, 20001, 1);
            // SavePos set to the weapon position is what places the item in the equip column,
            // where FindEquip looks for it.
            sword.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_SavePos, IntValue = (int)EnumEquipPos.Weapon });
            reply.Equip.EquipItem_.Add(sword);
            GameHarness.Push(ServerCmdDef.ROLE_INFO, reply);
            var card = new MidChatTipPlayerView(UIMgr.Instance.GetPanel(UIDefine.ChatTipPlayerView.name).view);
            Assert.True(Stage.inst.SimulateClick(card.listBtns.GetChildAt(0))); // 第一个是查看

            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.BagOtherPlayerInfoView)));
            var other = new MidBagOtherPlayerInfoView(UIMgr.Instance.GetPanel(UIDefine.BagOtherPlayerInfoView.name).view);
            Assert.True(other.pageAttr.visible);
            Assert.Equal("bob", new MidBagOtherAttrSubView(other.pageAttr).txtName.text);
            Assert.NotNull(FindEquip(other.objEquipInfo, 990)); // 它的铁剑在装备栏里

            UIMgr.Instance.HidePanel(UIDefine.BagOtherPlayerInfoView);
            World.Leave();
        }

        /// <summary>
        /// Depth-first search through nested components for the first CommonEquipCom holding that
        /// object id; an equip with no itemData never matches, and null is returned when nothing is
        /// found.
        /// </summary>
        private static CommonEquipCom FindEquip(GComponent com, uint objId)
        {
            foreach (GObject child in com.GetChildren())
            {
                if (child is CommonEquipCom equip && equip.itemData?.ObjId == objId) return equip;
                if (child is GComponent sub && FindEquip(sub, objId) is CommonEquipCom found) return found;
            }
            return null;
        }
    }
}

/*
 * Drives the guard feature through the test harness. Protobuf messages are pushed as server
 * commands. The assertions then read slot and item state back from the singleton GuardModel, or
 * read the change-slot request the harness captured. The model test enters the world itself. The
 * view test enters through BagTests.HeroEnters and opens and closes the panel with the BagTests
 * menu helpers. Dispose leaves the world after each test, so no test inherits another's guard
 * data.
 */
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>守护（任务 26）：全量数据替换各位置的守护与选中位，佩戴把背包里的那件放进位置，卸下清空位置，失败的回包什么也不改。</summary>
    public class GuardTests : System.IDisposable
    {
        /// <summary>
        /// Pairs with the World.Enter each test performs, so guard slots and selection never leak
        /// into the next test.
        /// </summary>
        public void Dispose() => World.Leave();

        /// <summary>
        /// Builds an item carrying only its object id and one integer property under Attr_ItemIdx.
        /// Every item gets the same index, so tests tell items apart only by ObjID.
        /// </summary>
        private static ObjProperty Item(uint objId)
        {
            var item = new ObjProperty { ObjID = objId };
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = 20201 });
            return item;
        }

        [Fact]
        public void GuardDataPutOnAndTakeOff()
        {
            World.Enter();
            var guard = Singleton<GuardModel>.Instance;
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(Item(701));
            // The bag must already hold 701 before the equip reply arrives, because a successful
            // put-on moves that bag item into the slot by its object id.
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);

            var all = new GuardAllData { SelectSlot = 2 };
            all.ItemMap.Add(1, Item(700));
            // Full data replaces every slot at once. Slot 1 holds 700, but the selection is slot
            // 2, which stays empty, so GetSelItem returns null even though the model holds an
            // item.
            GameHarness.Push(ServerCmdDef.S_GUARD_ALLDATA, all);
            Assert.Equal(2, guard.GetSelSlot());
            Assert.Equal(700u, guard.GetItemBySlot(1).ObjId);
            Assert.Null(guard.GetSelItem());

            // A reply with Ret 1 is a failure and must leave slot 2 empty. Only the Ret 0 reply
            // for the same ObjID and Pos moves item 701 in.
            GameHarness.Push(ServerCmdDef.S_GUARD_EQUIP, new GuardPutOn { Ret = 1, ObjID = 701, Pos = 2 });
            Assert.Null(guard.GetSelItem());
            GameHarness.Push(ServerCmdDef.S_GUARD_EQUIP, new GuardPutOn { Ret = 0, ObjID = 701, Pos = 2 });
            Assert.Equal(701u, guard.GetSelItem().ObjId);

            // Take-off with Ret 0 clears slot 1. The change-slot reply with Ret 3 fails, so the
            // selection stays at 2 instead of moving to 1.
            GameHarness.Push(ServerCmdDef.S_GUARD_UNEQUIP, new GuardTackOff { Ret = 0, Pos = 1 });
            Assert.Null(guard.GetItemBySlot(1));
            GameHarness.Push(ServerCmdDef.S_GUARD_CHANGE_SLOT, new GuardChangeSlot { Ret = 3, Slot = 1 });
            Assert.Equal(2, guard.GetSelSlot());
        }
    
        /// <summary>守护界面（任务 26）：主界面的守护菜单打开守护界面，按 GuardDB 列出守护位；选中穿着守护的位，使用发出换位请求，服务器答复后它成为选中位。</summary>
        [Fact]
        public void GuardViewListsSlotsAndUsesOne()
        {
            MainView main = BagTests.HeroEnters();
            var all = new GuardAllData { SelectSlot = 0 };
            all.ItemMap.Add(1, Item(710));
            GameHarness.Push(ServerCmdDef.S_GUARD_ALLDATA, all);

            BagTests.OpenFromMenu(main, EnumFunctionId.Guard);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.GuardView));
            var mid = new MidGuardView(UIMgr.Instance.GetPanel(UIDefine.GuardView.name).view);
            // The list count comes from GuardDB, not from the pushed data: one slot row plus one
            // blank row gives 2.
            Assert.Equal(2, mid.equipList.numItems); // GuardDB 的一个守护位和一个空格

            GameHarness.Drain();
            // The use button is created only after some frames, so the test waits up to 50 frames
            // before clicking it.
            Assert.True(GameHarness.RunFramesUntil(() => mid.btns.GetChild("btnUse") != null, 50));
            Assert.True(Stage.inst.SimulateClick(mid.btns.GetChild("btnUse")));
            // Pressing use only sends the request for slot 1. The selection changes only when the
            // server's Ret 0 reply is pushed afterwards.
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_GUARD_CHANGE_SLOT, GuardChangeSlot.Parser).Slot);
            GameHarness.Push(ServerCmdDef.S_GUARD_CHANGE_SLOT, new GuardChangeSlot { Ret = 0, Slot = 1 });
            Assert.Equal(1, Singleton<GuardModel>.Instance.GetSelSlot());

            BagTests.CloseView(UIDefine.GuardView);
        }
    }
}

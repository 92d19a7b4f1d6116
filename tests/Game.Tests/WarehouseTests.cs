/*
 * Covers the warehouse through WarehouseModel and the bag view. Paged storage data is buffered
 * until the last page arrives, and only then fills the grid. Into-package pushes are routed by
 * parcel id, 3 to the warehouse and 1 to the bag's ItemModel. Deposit and take-out requests carry
 * the object id and a count. The UI test needs a storage privilege from the server's privilege
 * list, and that privilege triggers the request for storage contents. Dispose leaves the world
 * after each test.
 */
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>仓库（任务 21）：仓库分页数据进 WarehouseModel（最后一页才入格子），入包推送按包号分到仓库或背包，存入请求带上物品与数量。</summary>
    public class WarehouseTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        /// <summary>
        /// Builds an item with item index 10001 whose stack count is carried in Attr_Dura.
        /// </summary>
        private static ObjProperty Item(uint objId, int count)
        {
            var item = new ObjProperty { ObjID = objId };
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = 10001 });
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Dura, IntValue = count });
            return item;
        }

        [Fact]
        public void StoragePagesParcelsAndDeposit()
        {
            World.Enter();
            var storage = Singleton<WarehouseModel>.Instance;

            var page1 = new StorageItem { CurPage = 1, TotalPage = 2 };
            page1.StorageItem_.Add(Item(601, 2));
            var page2 = new StorageItem { CurPage = 2, TotalPage = 2 };
            page2.StorageItem_.Add(Item(602, 3));
            GameHarness.Push(ServerCmdDef.S_STORAGEITEM, page1);
            // After page 1 of 2 nothing has entered the grid yet.
            Assert.Empty(storage.GetBagGridByPackbagType(EnumPackbagType.Item).items);
            GameHarness.Push(ServerCmdDef.S_STORAGEITEM, page2);
            // The last page adds both pages' items together: 1 + 1 = 2 entries.
            Assert.Equal(2, storage.GetBagGridByPackbagType(EnumPackbagType.Item).items.Count);

            // 包号 3 是仓库，1 是背包
            GameHarness.Push(ServerCmdDef.ITEM_INTO_PACKAGE, new ItemIntoPackage { ParcelId = 3, NewItem = Item(603, 1) });
            GameHarness.Push(ServerCmdDef.ITEM_INTO_PACKAGE, new ItemIntoPackage { ParcelId = 1, NewItem = Item(604, 1) });
            Assert.True(storage.CheckItemInWarehouse(603));
            Assert.False(storage.CheckItemInWarehouse(604));
            // The parcel-1 item is found in the bag model instead.
            Assert.NotNull(Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(604));

            // Earlier outgoing traffic is drained so Expect reads the deposit request itself.
            GameHarness.Drain();
            Singleton<WarehouseModule>.Instance.SendItemBagToWarehouse(604, 1);
            PackageToStorage deposit = GameHarness.Expect(ClientCmdDef.C_STORE_ITEM, PackageToStorage.Parser);
            Assert.Equal(604u, deposit.ObjID);
            // Num is the count passed to SendItemBagToWarehouse, not the stack size.
            Assert.Equal(1, deposit.Num);
        }
    
        /// <summary>仓库界面（任务 21）：有仓库特权（服务器的特权列表）时背包的仓库按钮切到仓库模式，列出服务器发来的仓库道具；点它出提示，取出（数量选择，默认全部）发出请求。</summary>
        [Fact]
        public void BagStorageModeListsAndTakesOut()
        {
            // Starts with bag capacity 40 and storage capacity 20.
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40), (PropCode.Attr_MaxStorage, 20));
            var privileges = new PrivilegeList();
            privileges.Lst.Add(new PrivilegeInfo { Id = 3103 }); // PrivilegeV3DB 3103 含仓库特权（storage）
            // Drained before the privilege push so that Next returns the packet the privilege
            // triggers.
            GameHarness.Drain();
            GameHarness.Push(ServerCmdDef.S_PRIVILEGE_LIST, privileges);
            // Receiving the storage privilege makes the client ask for storage contents.
            Assert.Equal(ClientCmdDef.C_REQ_STORAGE_INFO, GameHarness.Next()?.id);
            var storage = new StorageItem { CurPage = 1, TotalPage = 1 };
            storage.StorageItem_.Add(BagTests.Item(981, 10002, 4));
            GameHarness.Push(ServerCmdDef.S_STORAGEITEM, storage);

            BagTests.OpenFromMenu(main, EnumFunctionId.Bag);
            var bag = new MidBagView(UIMgr.Instance.GetPanel(UIDefine.BagView.name).view);
            // The warehouse button lives on the bag page's subview; with the privilege it switches
            // the bag to storage mode.
            Assert.True(Stage.inst.SimulateClick(new MidBagItemSubView(bag.pageBag).btnWarehouse));
            Assert.True(bag.comStorageItem.visible);
            var com = bag.comStorageItem as BagStorageItemCom;
            GComponent cell = com.list_item.GetChildAt(0).asCom;
            Assert.Equal(10002, (cell.GetChild("com_item") as CommonItemCom).GetItemMeta().ItemIdx);
            // 装备页签：仓库里没有装备，只有待解锁的格子；道具页签又列出药水
            Assert.True(Stage.inst.SimulateClick(com.tabEquip));
            // The tab controller's index equals the EnumPackbagType value of the selected tab.
            Assert.Equal((int)EnumPackbagType.Equip, com.ctType.selectedIndex);
            // The single cell is the locked placeholder.
            Assert.Equal(1, com.list_item.numItems);
            Assert.True(Stage.inst.SimulateClick(com.tabItem));
            // The list is rebuilt on the tab switch, so the cell is looked up again.
            cell = com.list_item.GetChildAt(0).asCom;
            Assert.Equal(10002, (cell.GetChild("com_item") as CommonItemCom).GetItemMeta().ItemIdx);

            // 点仓库里的药水：提示里取出一个
            Assert.True(Stage.inst.SimulateClick(cell));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsItemView)));
            // Two more frames let the tip's button list fill in before it is read.
            PlayerLoopRunner.RunFrames(2);
            var tip = new MidTipsItemView(UIMgr.Instance.GetPanel(UIDefine.TipsItemView.name).view);
            // Drained so the next Expect sees only the take-out request.
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(tip.itemTip.GetChild("listBtns").asCom.GetChild("btnlist").asCom.GetChild("btnToBag")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonNumSelectView)));
            // Confirming without changing the number takes the default, which is the whole stack.
            Assert.True(Stage.inst.SimulateClick(new MidCommonNumSelectView(UIMgr.Instance.GetPanel(UIDefine.CommonNumSelectView.name).view).btnOk));
            StorageToPackage take = GameHarness.Expect(ClientCmdDef.C_TAKEOUT_STORAGE_ITEM, StorageToPackage.Parser);
            Assert.Equal(981u, take.ObjID);
            // The whole stack of 4 is requested.
            Assert.Equal(4, take.Num);

            // Closes the bag view at the end of the test.
            BagTests.CloseView(UIDefine.BagView);
        }
    }
}

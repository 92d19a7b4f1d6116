using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>仓库（任务 21）：仓库分页数据进 WarehouseModel（最后一页才入格子），入包推送按包号分到仓库或背包，存入请求带上物品与数量。</summary>
    public class WarehouseTests
    {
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
            GameHarness.EnterGame();
            Singleton<WarehouseModule>.Instance.Startup();
            Singleton<ItemModule>.Instance.Startup();
            var storage = Singleton<WarehouseModel>.Instance;

            var page1 = new StorageItem { CurPage = 1, TotalPage = 2 };
            page1.StorageItem_.Add(Item(601, 2));
            var page2 = new StorageItem { CurPage = 2, TotalPage = 2 };
            page2.StorageItem_.Add(Item(602, 3));
            GameHarness.Push(ServerCmdDef.S_STORAGEITEM, page1);
            Assert.Empty(storage.GetBagGridByPackbagType(EnumPackbagType.Item).items);
            GameHarness.Push(ServerCmdDef.S_STORAGEITEM, page2);
            Assert.Equal(2, storage.GetBagGridByPackbagType(EnumPackbagType.Item).items.Count);

            // 包号 3 是仓库，1 是背包
            GameHarness.Push(ServerCmdDef.ITEM_INTO_PACKAGE, new ItemIntoPackage { ParcelId = 3, NewItem = Item(603, 1) });
            GameHarness.Push(ServerCmdDef.ITEM_INTO_PACKAGE, new ItemIntoPackage { ParcelId = 1, NewItem = Item(604, 1) });
            Assert.True(storage.CheckItemInWarehouse(603));
            Assert.False(storage.CheckItemInWarehouse(604));
            Assert.NotNull(Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(604));

            GameHarness.Drain();
            Singleton<WarehouseModule>.Instance.SendItemBagToWarehouse(604, 1);
            PackageToStorage deposit = GameHarness.Expect(ClientCmdDef.C_STORE_ITEM, PackageToStorage.Parser);
            Assert.Equal(604u, deposit.ObjID);
            Assert.Equal(1, deposit.Num);
        }
    }
}

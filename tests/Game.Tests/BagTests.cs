using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>背包与道具（任务 20）：背包数据推送进 ItemModel：分页累加，新的第一页替换整个背包；丢弃请求指向背包。</summary>
    public class BagTests
    {
        private static PakageItem Page(int page, int total, uint objId, int count)
        {
            var item = new ObjProperty { ObjID = objId };
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = 10001 });
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Dura, IntValue = count });
            var msg = new PakageItem { CurPage = page, TotalPage = total };
            msg.PakageItem_.Add(item);
            return msg;
        }

        [Fact]
        public void BagPagesFillItemModelAndAFirstPageReplacesTheBag()
        {
            GameHarness.EnterGame();
            Singleton<ItemModule>.Instance.Startup();
            var bag = Singleton<ItemModel>.Instance;

            GameHarness.Push(ServerCmdDef.PACKAGEITEM, Page(1, 2, 501, 5));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, Page(2, 2, 502, 3));
            Assert.Equal(8, bag.GetItemCount(10001, true));
            Assert.Equal(2, bag.GetBagGridByPackbagType(EnumPackbagType.Item).items.Count);

            // 新的第一页替换整个背包
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, Page(1, 1, 503, 2));
            Assert.Null(bag.GetItemPropertyDataInBagByObjId(501));
            Assert.Equal(2, bag.GetItemCount(10001, true));

            // 丢弃请求指向背包（包号 1）
            GameHarness.Drain();
            Singleton<ItemModule>.Instance.SendItemPeck(503);
            Peck peck = GameHarness.Expect(ClientCmdDef.PECK, Peck.Parser);
            Assert.Equal(503u, peck.ObjID);
            Assert.Equal(1, peck.PackId);
        }
    }
}

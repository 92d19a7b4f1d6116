/*
 * Checks StoreModule's limited-buy counts. A count snapshot sets them, a buy reply with Ret 0 adds
 * its BuyNum, and any other Ret adds nothing. An empty snapshot resets them.
 */
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>商城（任务 59）：已购次数按快照替换，买成功的回包在本地累加，失败的不加（购买请求经购买界面发出，见 ShopViewTests）。</summary>
    public class StoreTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void LimitCountsFollowSnapshotsAndSuccessfulBuys()
        {
            World.Enter();
            var store = Singleton<StoreModule>.Instance;

            var counts = new MallBuyNumberInfo();
            counts.BuyShopInfo.Add(new MallBuyShopInfo { ShopID = 501, Num = 1 });
            GameHarness.Push(ServerCmdDef.S_SHOP_BUY_NUMBER, counts);
            // 1 from the snapshot plus 3 from this successful reply gives the 4 asserted below.
            // The Ret 2 reply that follows adds nothing.
            GameHarness.Push(ServerCmdDef.S_MALL_BUY_SHOP, new MallBuyShop { Ret = 0, ShopID = 501, BuyNum = 3 });
            GameHarness.Push(ServerCmdDef.S_MALL_BUY_SHOP, new MallBuyShop { Ret = 2, ShopID = 501, BuyNum = 3 });
            Assert.Equal(4, store.GetLimitBuyCount(501));

            // The empty snapshot drops the count to 0 instead of keeping the locally accumulated
            // 4.
            GameHarness.Push(ServerCmdDef.S_SHOP_BUY_NUMBER, new MallBuyNumberInfo());
            Assert.Equal(0, store.GetLimitBuyCount(501));
        }
    }
}

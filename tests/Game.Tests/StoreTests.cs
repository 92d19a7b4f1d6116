using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>商城（任务 59）：购买请求带上商品、数量、货币与对应道具；已购次数按快照替换，买成功的回包在本地累加，失败的不加。</summary>
    public class StoreTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void BuyRequestAndLimitCounts()
        {
            World.Enter();
            var store = Singleton<StoreModule>.Instance;
            GameHarness.Drain();

            // 通用购买界面确认后（已在界面上核过钱）
            store.SendBuyMallItem(501, 3, 2, 10001, false);
            MallBuyShop req = GameHarness.Expect(ClientCmdDef.C_MALL_BUY_SHOP, MallBuyShop.Parser);
            Assert.Equal(501, req.ShopID);
            Assert.Equal(3, req.BuyNum);
            Assert.Equal(2, req.MoneyType);
            Assert.Equal(10001, req.CorrespondingId);

            var counts = new MallBuyNumberInfo();
            counts.BuyShopInfo.Add(new MallBuyShopInfo { ShopID = 501, Num = 1 });
            GameHarness.Push(ServerCmdDef.S_SHOP_BUY_NUMBER, counts);
            GameHarness.Push(ServerCmdDef.S_MALL_BUY_SHOP, new MallBuyShop { Ret = 0, ShopID = 501, BuyNum = 3 });
            GameHarness.Push(ServerCmdDef.S_MALL_BUY_SHOP, new MallBuyShop { Ret = 2, ShopID = 501, BuyNum = 3 });
            Assert.Equal(4, store.GetLimitBuyCount(501));

            GameHarness.Push(ServerCmdDef.S_SHOP_BUY_NUMBER, new MallBuyNumberInfo());
            Assert.Equal(0, store.GetLimitBuyCount(501));
        }
    }
}

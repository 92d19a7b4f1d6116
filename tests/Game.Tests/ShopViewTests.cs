/*
 * Tests the store's bound-diamond page and the market reached from the monster siege view. The
 * store test uses the buy view three times. With no money, send puts nothing on the wire. With 100
 * bound diamonds, buying 2 sends MallBuyShop. After the server confirms 2 bought, the weekly limit
 * of 3 leaves room for 1. The market test lists two tabs and their goods, buys one item through
 * the system shop request, and records the bought count from the reply. Close hides a panel and
 * runs a frame so the hide takes effect before the next step.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 商城与市场界面（任务 59）：商城绑钻页列出商品与限购，点兑换开通用购买界面；钱不够时弹出货币的道具提示、不发请求，
    /// 钱够时发出购买请求，回包后限购次数更新。市场按页签与分类列出商品，购买走系统商店请求。
    /// </summary>
    public class ShopViewTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        private static void Close(UIPanelType panel)
        {
            UIMgr.Instance.HidePanel(panel);
            GameHarness.Frame();
        }

        [Fact]
        public void StoreListsGoodsAndBuysThroughTheBuyView()
        {
            MainView main = World.Enter(10);
            GameHarness.Drain();

            // 主界面菜单的商城（FunctionUnlockDB 3299），点绑钻页签（页 1）：先向服务器要已购次数
            BagTests.OpenFromMenu(main, EnumFunctionId.SHOP);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.StoreView));
            var store = new MidStoreView(UIMgr.Instance.GetPanel(UIDefine.StoreView.name).view);
            // Drain after opening, so the Expect after the tab click matches the buy-number query.
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(store.list_tab.GetChild("tabBind")));
            Assert.Equal(1, store.ctPage.selectedIndex);
            GameHarness.Expect(ClientCmdDef.C_SHOP_BUY_NUMBER, MallBuyNumberInfo.Parser);
            GameHarness.Drain();
            var page = new MidStoreBazaarSubView(store.pageBind);
            Assert.Equal(2, page.list_item.numItems); // ShoppingDB 种类 8 的两件
            GComponent cell = page.list_item.GetChildAt(0).asCom;
            Assert.Equal((int)EnumLimitBuyType.WeekLimit, cell.GetController("ctLimit").selectedIndex); // 801 每周限购 3 次

            // 没有绑钻也没有钻石：购买界面把数量压到 0，确认只提示，不发请求
            Assert.True(Stage.inst.SimulateClick(cell.GetChild("btnExchange")));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.CommonItemBuyView));
            var buy = new MidCommonItemBuyView(UIMgr.Instance.GetPanel(UIDefine.CommonItemBuyView.name).view);
            // The unit price is 10, which the totals below multiply.
            Assert.Equal("10", buy.oneprice.title);
            Assert.True(Stage.inst.SimulateClick(buy.send));
            // Next is null: nothing was sent because neither currency could pay.
            Assert.Null(GameHarness.Next());
            Close(UIDefine.CommonItemBuyView);

            // 有 100 绑钻：买 2 件，发出购买请求（商品、数量、货币、道具）
            World.Change(((PropCode)Constant.MoneyType.BindDiamond.PropId, 100));
            Assert.True(Stage.inst.SimulateClick(cell.GetChild("btnExchange")));
            buy = new MidCommonItemBuyView(UIMgr.Instance.GetPanel(UIDefine.CommonItemBuyView.name).view);
            Assert.True(Stage.inst.SimulateClick(buy.proadd.GetChild("btnAdd")));
            // One btnAdd click raises the count from 1 to 2, so allprice is 2 × 10 = 20.
            Assert.Equal("20", buy.allprice.title);
            Assert.True(Stage.inst.SimulateClick(buy.send));
            MallBuyShop req = GameHarness.Expect(ClientCmdDef.C_MALL_BUY_SHOP, MallBuyShop.Parser);
            Assert.Equal(801, req.ShopID);
            Assert.Equal(2, req.BuyNum);
            // MoneyType carries the bound-diamond item id, not its property id.
            Assert.Equal(Constant.MoneyType.BindDiamond.ItemId, req.MoneyType);
            Assert.Equal(10001, req.CorrespondingId);
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.CommonItemBuyView));

            // 买成功的回包：已购 2 次，再点兑换时购买界面最多还能买 1 件
            GameHarness.Push(ServerCmdDef.S_MALL_BUY_SHOP, new MallBuyShop { Ret = 0, ShopID = 801, BuyNum = 2 });
            // The count comes from BuyNum in the reply, 2.
            Assert.Equal(2, Singleton<StoreModule>.Instance.GetLimitBuyCount(801));
            Assert.True(Stage.inst.SimulateClick(page.list_item.GetChildAt(0).asCom.GetChild("btnExchange")));
            buy = new MidCommonItemBuyView(UIMgr.Instance.GetPanel(UIDefine.CommonItemBuyView.name).view);
            // With 2 of the weekly 3 bought, btnAdd cannot go past 1, so allprice stays at 10.
            Assert.True(Stage.inst.SimulateClick(buy.proadd.GetChild("btnAdd")));
            Assert.Equal("10", buy.allprice.title);
            Close(UIDefine.CommonItemBuyView);
            Close(UIDefine.StoreView);
            GameHarness.Push(ServerCmdDef.S_SHOP_BUY_NUMBER, new MallBuyNumberInfo());
        }

        [Fact]
        public void MarketListsTabsAndBuysFromTheSystemShop()
        {
            MainView main = World.Enter(10, (PropCode.Attr_BinGoPeriod, 1));
            World.Change(((PropCode)Constant.MoneyType.GoldCoin.PropId, 1000)); // 钱的属性号要等表载入（进世界）后才读得出
            GlobalVar.serverInfo = new ServerInfo { serverId = 1, showName = "s1" }; // 登录时选的服
            GameHarness.Drain();

            // 怪物入侵界面（主界面任务栏的怪物入侵）里首领栏的商店按钮（MonsterSiegeBossMsgCom）
            MonsterSiegeTests.OpenSiege(main);
            GameHarness.Drain();
            var bossMsg = (GComponent)UIMgr.Instance.GetPanel(UIDefine.MonsterSiegeView.name).view.GetChild("bossMsg");
            Assert.True(Stage.inst.SimulateClick(bossMsg.GetChild("btnShop")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MarketView), 100, 1));
            var mid = new MidMarketView(UIMgr.Instance.GetPanel(UIDefine.MarketView.name).view);
            // MarketShopKindDB 的种类 1 与 2（宾果商店 98、七七商店 99 与 97 有自己的商店，不在市场）
            Assert.Equal(2, mid.tabList.numItems);
            Assert.Equal("杂货", mid.tabList.GetChildAt(0).asCom.GetChild("title").text);
            Assert.Equal("材料", mid.tabList.GetChildAt(1).asCom.GetChild("title").text);
            Assert.Equal(2, mid.goodsList.numItems); // 种类 1 分类 1 的两件
            Assert.True(Stage.inst.SimulateClick(mid.tabList.GetChildAt(1)));
            // The second tab has one good. Clicking the first tab again restores its two goods
            // before the purchase.
            Assert.Equal(1, mid.goodsList.numItems);
            Assert.True(Stage.inst.SimulateClick(mid.tabList.GetChildAt(0)));

            Assert.True(Stage.inst.SimulateClick(mid.goodsList.GetChildAt(0).asCom.GetChild("btnExchange")));
            var buy = new MidCommonItemBuyView(UIMgr.Instance.GetPanel(UIDefine.CommonItemBuyView.name).view);
            // Sending with the default count gives Id 1 and Num 1.
            Assert.True(Stage.inst.SimulateClick(buy.send));
            BuyDailyShopItem req = GameHarness.Expect(ClientCmdDef.C_BUY_DAILY_SHOP_ITEM, BuyDailyShopItem.Parser);
            Assert.Equal(1, req.Id);
            Assert.Equal(1, req.Num);

            // 成功的回包记下已购次数（每日限购 10 次）
            GameHarness.Push(ServerCmdDef.S_BUY_DAILY_SHOP_ITEM_ACK, new BuyDailyShopItem { Res = 0, Id = 1, Limitbuy = 1 });
            // Limitbuy in the reply, 1, becomes the bought count GetHasBuyNum returns for item 1.
            Assert.Equal(1, Singleton<MarketModule>.Instance.GetHasBuyNum(1));
            Close(UIDefine.MarketView);
            // The market is closed before the siege view that opened it.
            Close(UIDefine.MonsterSiegeView);
        }
    }
}

/*
 * Tests each draw-style event panel the same way. Server state is seeded first, either through the
 * callback given to World.Enter or by pushes after it, and then drained. The panel is opened from
 * the main-screen menu and a button is clicked. The test asserts the client command that went out,
 * then pushes the server reply and asserts how the panel changed. Props builds integer
 * hero-property changes, and BuysFirst runs the shop purchase flow shared by the bingo and Qks
 * shops. Each test hides the panels it opened and runs a frame, and Dispose leaves the world, so
 * no panel or server state carries into the next test.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 抽奖活动（任务 66）的界面：主界面右侧菜单的按钮打开各活动（它的功能由它的表行和服务器推送开启），
    /// 按下抽奖发出请求，服务器的回包更新界面。
    /// </summary>
    public class DrawEventViewTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        /// <summary>活动商店（MarketShopDB 的行）的第一件：兑换按钮开通用购买界面，确认发出系统商店购买，服务器回包记下已购。</summary>
        private static void BuysFirst(GList goods, int shopId)
        {
            // Only row 0 is used. The common buy panel opened by this click is read back by name
            // straight away, with no frame run in between.
            Assert.True(Stage.inst.SimulateClick(goods.GetChildAt(0).asCom.GetChild("btnExchange")));
            var buy = new MidCommonItemBuyView(UIMgr.Instance.GetPanel(UIDefine.CommonItemBuyView.name).view);
            Assert.True(Stage.inst.SimulateClick(buy.send));
            BuyDailyShopItem req = GameHarness.Expect(ClientCmdDef.C_BUY_DAILY_SHOP_ITEM, BuyDailyShopItem.Parser);
            // The request must name the caller's shop row and a quantity of 1, because nothing in
            // the buy panel is changed before sending.
            Assert.Equal((shopId, 1), (req.Id, req.Num));
            // The buy panel is already closed once the request is sent, before any server reply
            // arrives.
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.CommonItemBuyView));
            GameHarness.Push(ServerCmdDef.S_BUY_DAILY_SHOP_ITEM_ACK, new BuyDailyShopItem { Res = 0, Id = shopId, Limitbuy = 1 });
            // Limitbuy = 1 in the ack is what the market module reports back as the bought count
            // for this row.
            Assert.Equal(1, Singleton<MarketModule>.Instance.GetHasBuyNum(shopId));
        }

        /// <summary>服务器改主角的这些属性（HERO_PROPERTY_CHANGE 的包体）。</summary>
        private static ObjProperty Props(params (PropCode code, long value)[] props)
        {
            // Every entry is written as IntValue. String- or byte-valued properties, such as the
            // Alice gift info or Attr_TaoTaoLeFree, need a different path.
            var change = new ObjProperty { ObjID = World.HeroId };
            foreach (var p in props)
            {
                change.Objprops.Add(new PerProperty { ProperCode = (int)p.code, IntValue = p.value });
            }
            return change;
        }

        /// <summary>魔盒（FunctionUnlockDB 3218 → 跳转 2024）：TreviAwardDB 三档奖池，九格都许好愿后免费许愿一次。</summary>
        [Fact]
        public void MagicBoxWishes()
        {
            // Nine selections, one per cell: Pos1 is the tier (1 to 3), Pos2 is the slot (1 to 3),
            // and Pos3 repeats the slot number. Every cell of all three tiers is therefore filled
            // before the panel opens.
            var data = new PrayDate();
            for (int level = 1; level <= 3; level++)
            {
                for (int slot = 1; slot <= 3; slot++)
                {
                    data.List1.Add(new PrayAwardSelete { Pos1 = level, Pos2 = slot, Pos3 = slot });
                }
            }
            // The pray data is pushed from the callback handed to World.Enter, not after Enter
            // returns. Drain then runs once entering is done.
            MainView main = World.Enter(10, () => GameHarness.Push(ServerCmdDef.S_PRAY_DATE, data));
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.MagicBox);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.MagicBoxView));
            var mid = new MidMagicBoxView(UIMgr.Instance.GetPanel(UIDefine.MagicBoxView.name).view);
            Assert.True(mid.itemBox_1.GetChild("itemCommon").visible);
            // The times counter starts at "0" because no wish count has been sent yet.
            Assert.Equal("0", mid.textTimes.text);

            Assert.True(Stage.inst.SimulateClick(mid.btnWish_1));
            // Count 1 is a single wish, and it goes out straight from the button with no cost
            // prompt in between.
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_PRAY_TAKEOUT_AWARD, PrayDrawState.Parser).Count);
            // 服务器：今天与累计许愿各一次（主角属性），抽中的道具
            var wished = new ObjProperty { ObjID = World.HeroId };
            wished.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_FontanaDiCount, IntValue = 1 });
            wished.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_FontanaDiTotalCount, IntValue = 1 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, wished);
            var got = new PrayItemList();
            got.Itemlist.Add(new PrayItemInfo { ItemId = 10001, ItemNum = 1, Time = TimeManager.Instance.ServerTimeSecInt });
            GameHarness.Push(ServerCmdDef.S_PRAY_ITEM, got);
            // textTimes moves from "0" to "1" after these pushes, matching the value 1 given to
            // Attr_FontanaDiCount.
            Assert.Equal("1", mid.textTimes.text);
            // The reward tips opened by the drawn item are closed here so they do not cover the
            // next click.
            UIMgr.Instance.HidePanel(UIDefine.TipsRewardView);

            // 概率说明：TreviAwardDB 首行的说明文字
            GameHarness.Clean(() => Assert.True(Stage.inst.SimulateClick(mid.btnProbability)));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.CommonTipsView));
            UIMgr.Instance.HidePanel(UIDefine.CommonTipsView);
            UIMgr.Instance.HidePanel(UIDefine.MagicBoxView);
            GameHarness.Frame();
        }

        /// <summary>幸运宾果（FunctionUnlockDB 3220 → 跳转 3220）：BingoDB 十二条连线奖，背包里的宾果币抽一次；服务器的开奖与棋盘推送点亮格子，弹出奖励。</summary>
        [Fact]
        public void LuckyBingoDraws()
        {
            // Five bingo coins are in the bag. That is enough for the single draw but short of the
            // ten-draw further down.
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(7913, Constant.ItemId.LuckyBingoCoin, 5));
            var board = new BingGoData { OpenDay = 1 };
            board.Idlist.Add(new BingGo { Id = 1 });
            MainView main = World.Enter(10, () => GameHarness.Push(ServerCmdDef.S_BINGGO_INFO, board));
            // Bag capacity 40, bingo period 1 and bingo score 100 arrive as integer hero
            // properties. The score's property code comes from the LuckyBingoScore money-type
            // entry, cast to PropCode.
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, Props((PropCode.Attr_MaxPackage, 40), (PropCode.Attr_BinGoPeriod, 1), ((PropCode)Constant.MoneyType.LuckyBingoScore.PropId, 100)));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.LuckyBingo);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LuckyBingoView));
            var mid = new MidLuckyBingoView(UIMgr.Instance.GetPanel(UIDefine.LuckyBingoView.name).view);
            // The board has 25 cells. The test pairs id 1 with cell 0 and id 2 with cell 1, so
            // cell 0 is already selected from the initial board.
            Assert.Equal(25, mid.bingoItemList.numItems);
            Assert.Equal(1, mid.bingoItemList.GetChildAt(0).asCom.GetController("ctSelect").selectedIndex);
            Assert.Equal("12", mid.awardItem012.title);

            Assert.True(Stage.inst.SimulateClick(mid.btnSkip)); // 跳过动画
            Assert.True(Stage.inst.SimulateClick(mid.one));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_BINGGO_REQ, StartBingGo.Parser).Num);
            var drawn = new BingGoData { OpenDay = 1 };
            drawn.Idlist.Add(new BingGo { Id = 2 });
            // The award ack carries only the newly drawn id 2. The board push that follows is the
            // original board with id 2 appended, so cells 0 and 1 are both lit and the reward view
            // opens.
            GameHarness.Push(ServerCmdDef.S_BINGGO_AWARD_ACK, drawn);
            board.Idlist.Add(new BingGo { Id = 2 });
            GameHarness.Push(ServerCmdDef.S_BINGGO_INFO, board);
            Assert.Equal(1, mid.bingoItemList.GetChildAt(1).asCom.GetController("ctSelect").selectedIndex);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LuckyBingoRewardView));
            UIMgr.Instance.HidePanel(UIDefine.LuckyBingoRewardView);
            // 十连：五枚宾果币不够，快捷购买（BingoDB QuickPurchase → ShoppingDB 905，十钻石一枚）问是否花钻石补足缺的五枚
            GameHarness.Clean(() => Assert.True(Stage.inst.SimulateClick(mid.ten)));
            // Worked numbers: ten draws need 10 coins and the bag holds 5, so 5 are missing. At
            // ten diamonds each that is 5 × 10 = 50, the figure the prompt must show.
            Assert.Equal("是否花费50钻石购买？", UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("txtContent").text);
            UIMgr.Instance.HidePanel(UIDefine.CommonCheckView);

            // 商店按钮：MarketShopDB 种类 0 的两件，宾果积分兑换，走系统商店请求
            Assert.True(Stage.inst.SimulateClick(mid.btnShop));
            // The shop panel is read only after one frame has run following the shop click.
            GameHarness.Frame();
            var shop = new MidLuckyBingoShopView(UIMgr.Instance.GetPanel(UIDefine.LuckyBingoShopView.name).view);
            Assert.Equal(2, shop.listItems.numItems);
            // Shop row 11 is the id the first bingo shop item is expected to carry in the purchase
            // request and the bought count.
            BuysFirst(shop.listItems, 11);

            UIMgr.Instance.HidePanel(UIDefine.LuckyBingoShopView);
            UIMgr.Instance.HidePanel(UIDefine.LuckyBingoView);
            GameHarness.Frame();
        }

        /// <summary>许愿池（FunctionUnlockDB 3273 → 跳转 2041）：本赛季阶段的 CaimaoContrlDB 行（两档阶段奖），免费许愿一次；服务器答复倍数后进度前进。</summary>
        [Fact]
        public void WishPoolWishesFree()
        {
            MainView main = World.Enter(10);
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.Wish);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.WishView));
            var mid = new MidWishView(UIMgr.Instance.GetPanel(UIDefine.WishView.name).view);
            // The progress bar starts at 0 of 10 because no exchange has been counted yet.
            Assert.Equal(10, mid.prg.max);
            Assert.Equal(0, mid.prg.value);

            Assert.True(Stage.inst.SimulateClick(mid.btnBuy)); // 免费许愿
            // ExchangeType 0 is the free wish sent by btnBuy.
            Assert.Equal(0, GameHarness.Expect(ClientCmdDef.C_ZHAOCAIMAO_EXCHANGE_REQ, ZhaoCaiMaoExchange.Parser).ExchangeType);
            // Before the ack, the hero properties record one daily exchange and set the next free
            // time an hour ahead (server time now + 3600 seconds).
            World.Change((PropCode.Attr_ZhaoCaiMaoDailyExchangeCount, 1), (PropCode.Attr_ZhaoCaiMaoFreeTime, TimeManager.Instance.ServerTimeSecInt + 3600));
            GameHarness.Push(ServerCmdDef.S_ZHAOCAIMAO_EXCHANGE_ACK, new ZhaoCaiMaoExchange { Result = 0, ExchangeType = 0, MultId = 2 });
            // After the property change and the ack with MultId 2, the bar has moved from 0 to 1.
            Assert.Equal(1, mid.prg.value);

            UIMgr.Instance.HidePanel(UIDefine.WishView);
            GameHarness.Frame();
        }

        /// <summary>龙猫宝库（FunctionUnlockDB 3215 → 跳转 2037）：TreasureUpgradeDB 两档宝箱与各自的 TreasureAwardDB 奖池，背包里的钥匙开一次；服务器发来开出的奖励。</summary>
        [Fact]
        public void TotoroTreasuryOpensABox()
        {
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(7916, Constant.ItemId.TotoroTreasureKey, 3));
            MainView main = World.Enter(10, () => GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag));
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.TotoroTreasure);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TotoroTreasuryView));
            var mid = new MidTotoroTreasuryView(UIMgr.Instance.GetPanel(UIDefine.TotoroTreasuryView.name).view);
            Assert.Equal("木宝箱", mid.boxName.text);
            Assert.Equal(2, mid.list.numItems);
            // The panel opens on the wooden box, with two box tiers listed and a single-open cost
            // of X1.
            Assert.Equal("X1", mid.OneCost.title);

            Assert.True(Stage.inst.SimulateClick(mid.btnJump)); // 跳过开箱动画
            Assert.True(Stage.inst.SimulateClick(mid.btnOpen));
            // OpenNum 1 is the single open triggered by btnOpen.
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_UPGRADE_TREASURE_DO_OPEN, UpgradeTreasurePrizeList.Parser).OpenNum);
            var prizes = new UpgradeTreasurePrizeList { OpenNum = 1 };
            prizes.Prizelist.Add(new NetCmd.ItemInfo { Idx = 10001, Count = 1 });
            GameHarness.Push(ServerCmdDef.S_UPGRADE_TREASURE_PRIZELIST, prizes);
            // The reward tips are polled for up to 100 frames instead of asserted at once, because
            // the panel may appear some frames after the prize list is handled.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsRewardView), 100, 1));

            UIMgr.Instance.HidePanel(UIDefine.TipsRewardView);
            UIMgr.Instance.HidePanel(UIDefine.TotoroTreasuryView);
            GameHarness.Frame();
        }

        /// <summary>糖果屋（FunctionUnlockDB 3196 → 跳转 2007）：CandyChargeDB 的活动、CandyRewardDB 的兑换货架；服务器推来糖果屋数据，签到发出请求，回推后签到按钮关上。</summary>
        [Fact]
        public void CandyHouseSignsIn()
        {
            // Candy house data arrives during entering with SignInState 0, and that leaves the
            // sign button enabled.
            MainView main = World.Enter(10, () => GameHarness.Push(ServerCmdDef.S_CANDY_HOUSE_DATE, new CandyHouseDate { OpenDaty = 1, SignInState = 0 }));
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.CandyHouse);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.CandyHouseView));
            var mid = new MidCandyHouseView(UIMgr.Instance.GetPanel(UIDefine.CandyHouseView.name).view);
            Assert.Equal(2, mid.shopList.numItems);
            Assert.Equal(2, mid.tipList.numItems);
            Assert.True(mid.btnSign.enabled);

            Assert.True(Stage.inst.SimulateClick(mid.btnSign));
            Assert.Equal((int)CandyOpType.Sign, GameHarness.Expect(ClientCmdDef.C_CANDY_HOUSE_OPT, CandyHouses.Parser).OptType);
            GameHarness.Push(ServerCmdDef.S_CANDY_HOUSE_DATE, new CandyHouseDate { OpenDaty = 1, SignInState = 1 });
            // The button follows SignInState from the latest push: 0 leaves it enabled and 1
            // disables it.
            Assert.False(mid.btnSign.enabled);

            UIMgr.Instance.HidePanel(UIDefine.CandyHouseView);
            GameHarness.Frame();
        }

        /// <summary>拼单商城（FunctionUnlockDB 3223 → 跳转 3223）：PDDDB 的活动与 PDDShopDB 的货架；选满一件去结算，不用券确认后发出购买，服务器回包记下已买。</summary>
        [Fact]
        public void PddShopBuysGoods()
        {
            Singleton<AlertModel>.Instance.ClearAlert(); // 启动时登录界面排队的提示（服务器列表、公告），这里没有经登录进来
            var data = new MysteriousMerchantData { RemainTurnNum = 1 };
            // Goods 1 carries a purchase limit of 2, and one coupon-wheel turn remains.
            data.LimitData.Add(new MysteriousMerchantGoodsData { GoodsId = 1, Count = 2 });
            MainView main = World.Enter(10);
            // 100 diamonds are granted before the shop opens.
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, Props(((PropCode)Constant.MoneyType.Diamond.PropId, 100)));
            GameHarness.Push(ServerCmdDef.S_MYSTERIOUS_MERCHANT_DATA, data);
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.PddShop);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.PddShopView));
            var mid = new MidPddShopView(UIMgr.Instance.GetPanel(UIDefine.PddShopView.name).view);
            Assert.Equal(2, mid.listGoods.numItems);

            GComponent first = mid.listGoods.GetChildAt(0).asCom;
            Assert.True(Stage.inst.SimulateClick(first.GetChild("comNum").asCom.GetChild("btnMax"))); // 第一件限购 2 件，选满
            Assert.True(Stage.inst.SimulateClick(mid.btnSettlement));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.PddShopSettleMentView), 100, 1));
            var settle = new MidPddShopSettleMentView(UIMgr.Instance.GetPanel(UIDefine.PddShopSettleMentView.name).view);
            Assert.Equal(2, settle.listSelect.numItems); // 每件货默认选 1 件

            Assert.True(Stage.inst.SimulateClick(settle.btnOk));
            // Confirming without a coupon goes through the common check panel, whose OK button
            // sends the purchase.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 1));
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            MysteriousMerchantOpt buy = GameHarness.Expect(ClientCmdDef.C_MYSTERIOUS_MERCHANT_OPT, MysteriousMerchantOpt.Parser);
            Assert.Equal(1u, buy.OptType);
            // OptType 1 is the purchase. Goods 1 carries the full count of 2 picked with btnMax.
            Assert.Equal(2u, buy.BuyGoodsList.First(g => g.GoodsId == 1).Count);
            var bought = new MysteriousMerchantData();
            bought.GoodsData.Add(new MysteriousMerchantGoodsData { GoodsId = 1, Count = 2 });
            GameHarness.Push(ServerCmdDef.S_MYSTERIOUS_MERCHANT_OPT_RESP, new MysteriousMerchantOpt { OptType = 1, ChangeData = bought });
            // The bought count comes from GoodsData in the response's ChangeData: Count 2 for
            // goods 1.
            Assert.Equal(2, Singleton<PddShopModel>.Instance.GetHasBuyNum(1));

            // 领券按钮：PDDCouponTurnDB 今日充值 0 档的说明与八格转盘，转一次；服务器回的券号让转盘停下，弹出所得的券
            Assert.True(Stage.inst.SimulateClick(mid.btnGetCoupon));
            GameHarness.Frame();
            var wheel = new MidPddShopGetCouponView(UIMgr.Instance.GetPanel(UIDefine.PddShopGetCouponView.name).view);
            Assert.Equal(2, wheel.listDes.numItems);
            Assert.True(Stage.inst.SimulateClick(wheel.chou));
            // OptType 2 is the wheel spin.
            Assert.Equal(2u, GameHarness.Expect(ClientCmdDef.C_MYSTERIOUS_MERCHANT_OPT, MysteriousMerchantOpt.Parser).OptType);
            GameHarness.Push(ServerCmdDef.S_MYSTERIOUS_MERCHANT_OPT_RESP, new MysteriousMerchantOpt { OptType = 2, CouponId = 2, ChangeData = new MysteriousMerchantData() });
            // The single remaining turn is used up: RemainTurnNum goes from 1 to 0 once the
            // response is handled.
            Assert.Equal(0u, Singleton<PddShopModel>.Instance.RemainTurnNum);
            // The turn reward is given up to 600 frames, far more than the 100 allowed for the
            // other panels, before the assertion fails.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.PddShopTurnRewardView), 600));

            UIMgr.Instance.HidePanel(UIDefine.PddShopTurnRewardView);
            UIMgr.Instance.HidePanel(UIDefine.PddShopGetCouponView);
            // 点券货架的页签：列出 PDDShopDB 点券类（ShopType 3）的两件
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.PddShopView.name).view.GetChild("tabCoupon")));
            Assert.Equal(2, mid.listGoods.numItems);
            UIMgr.Instance.HidePanel(UIDefine.PddShopView);
            GameHarness.Frame();
        }

        /// <summary>奇卡斯宝箱（FunctionUnlockDB 3217 → 跳转 2026）：QksBoxDB 十二格奖品，背包里的奇卡斯币抽一次；服务器推来的本轮已抽记录让抽走的格子显示售罄。</summary>
        [Fact]
        public void QksBoxDraws()
        {
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(7920, Constant.MoneyType.QksItem_1.ItemId, 5));
            MainView main = World.Enter(10, () => GameHarness.Push(ServerCmdDef.S_QIKAS_INFO, new QikasData { Period = 1 }));
            // Bag capacity 40 and Qks score 100 arrive as integer properties. The score code again
            // comes from a money-type entry, cast to PropCode.
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, Props((PropCode.Attr_MaxPackage, 40), ((PropCode)Constant.MoneyType.QksScore.PropId, 100)));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.FestivalQksBox);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.QksBoxView));
            var mid = new MidQksBoxView(UIMgr.Instance.GetPanel(UIDefine.QksBoxView.name).view);
            Assert.True(mid.item12.visible);
            // Cell 12 exists, and cell 1 is not sold out because period 1 starts with no drawn
            // ids.
            Assert.False(mid.item1.GetChild("imageSoldOut").visible);

            Assert.True(Stage.inst.SimulateClick(mid.checkBoxSkipAnimation)); // 跳过动画
            Assert.True(Stage.inst.SimulateClick(mid.btnGet1));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_QIKAS_AWARD, StartQikas.Parser).Num);
            var drawn = new QikasData { Period = 1 };
            drawn.Idlist.Add(new QikasId { Id = 1, Num = 1 });
            // This single info push acts as both the draw result and the round record: id 1 with
            // Num 1 flips cell 1 to sold out.
            GameHarness.Push(ServerCmdDef.S_QIKAS_INFO, drawn);
            Assert.True(mid.item1.GetChild("imageSoldOut").visible);
            // 十连抽而奇卡斯币不够：按快捷购买（QksBoxDB QuickPurchase → ShoppingDB 903）问是否花钻石补足 6 个
            Assert.True(Stage.inst.SimulateClick(mid.btnGet10));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView));
            UIMgr.Instance.HidePanel(UIDefine.CommonCheckView);

            // 商店按钮：神兽商店页（MarketShopDB 种类 99）两件、七七页（种类 97）一件，积分兑换走系统商店请求
            Assert.True(Stage.inst.SimulateClick(mid.btnShop));
            GameHarness.Frame();
            var shop = new MidQksBoxShopView(UIMgr.Instance.GetPanel(UIDefine.QksBoxShopView.name).view);
            Assert.Equal(2, shop.listItems.numItems);
            // Tab 1 lists one item and tab 0 lists two. The test switches back to tab 0 so that
            // BuysFirst buys that tab's first item, shop row 21.
            Assert.True(Stage.inst.SimulateClick(shop.listTab.GetChildAt(1)));
            Assert.Equal(1, shop.listItems.numItems);
            Assert.True(Stage.inst.SimulateClick(shop.listTab.GetChildAt(0)));
            BuysFirst(shop.listItems, 21);

            UIMgr.Instance.HidePanel(UIDefine.QksBoxShopView);
            UIMgr.Instance.HidePanel(UIDefine.QksBoxView);
            GameHarness.Frame();
        }

        /// <summary>淘淘乐（FunctionUnlockDB 3216 → 跳转 3216）：TaoTaoDB 两个奖池做页签，今天的免费单抽发出请求；服务器推来的保底进度走满进度条；淘淘币不够时确认用钻石补足；点罐子弹出它的奖励。</summary>
        [Fact]
        public void TaoTaoLeDrawsFree()
        {
            MainView main = World.Enter(10);
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.FuncSwitchNewTTL);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TaoTaoLeView));
            var mid = new MidTaoTaoLeView(UIMgr.Instance.GetPanel(UIDefine.TaoTaoLeView.name).view);
            Assert.Equal(2, mid.listTab.numItems);
            Assert.Equal(2, mid.listReward.numItems); // 奖池 1 的普通奖励与稀有奖励
            Assert.Equal(1, mid.listBigReward.numItems);

            Assert.True(Stage.inst.SimulateClick(mid.btnBuy1)); // 免费单抽
            NewTaoTaoLeReq req = GameHarness.Expect(ClientCmdDef.C_NEW_TTL_REQ, NewTaoTaoLeReq.Parser);
            // The request is pool 1, one draw, Buy 0: today's free draw needs no purchase.
            Assert.Equal((1, 1, 0), (req.Poolid, req.Times, req.Buy));
            var info = new NewTaoTaoLeInfoList();
            info.Taolist.Add(new NewTaoTaoLeInfo { Poolid = 1, Orange = 3 });
            GameHarness.Push(ServerCmdDef.S_NEW_TTL_INFO, info);
            // Orange 3 on pool 1 drives barCount1 to 3. The value is polled for up to 100 frames
            // rather than read at once.
            Assert.True(GameHarness.RunFramesUntil(() => mid.barCount1.value == 3, 100));

            // 今天的免费次数用过（主角属性），背包里没有淘淘币：单抽先确认用钻石补足，确认后发出带购买的请求
            Singleton<AlertModel>.Instance.ClearAlert(); // 启动时登录界面排队的提示，这里没有经登录进来
            // Attr_TaoTaoLeFree is set from a string value, which Props cannot build because it
            // only writes integers.
            World.Change((PropCode.Attr_TaoTaoLeFree, "1:1"));
            Assert.True(Stage.inst.SimulateClick(mid.btnBuy1));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 1));
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            NewTaoTaoLeReq paid = GameHarness.Expect(ClientCmdDef.C_NEW_TTL_REQ, NewTaoTaoLeReq.Parser);
            // After the diamond confirmation, the same single draw on pool 1 now goes out with Buy
            // 1.
            Assert.Equal((1, 1, 1), (paid.Poolid, paid.Times, paid.Buy));

            Assert.True(Stage.inst.SimulateClick(mid.loaderBox1)); // 第一个罐子：品质 3、4 的奖励
            GameHarness.Frame();
            var box = new MidTaoTaoLeBoxRewardsView(UIMgr.Instance.GetPanel(UIDefine.TaoTaoLeBoxRewardsView.name).view);
            // The first jar's rewards panel lists three items.
            Assert.Equal(3, box.listItems.numItems);

            UIMgr.Instance.HidePanel(UIDefine.TaoTaoLeBoxRewardsView);
            UIMgr.Instance.HidePanel(UIDefine.TaoTaoLeView);
            GameHarness.Frame();
        }

        /// <summary>天秤（FunctionUnlockDB 3222 → 跳转 2023）：本赛季的 LibraDB 活动与 LibraItemDB 奖池；打开时请求活动数据，服务器的奖池进奖励列表，免费单抽发出请求，回包弹出所得；累计页签领累计奖励。</summary>
        [Fact]
        public void LibraActDrawsFree()
        {
            MainView main = World.Enter(10);
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.LibraAct);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.LibraActView), 100, 1));
            // Opening the view must send C_GREED_SCALES_DATA. The parsed request is discarded, so
            // only the fact that it was sent is checked.
            GameHarness.Expect(ClientCmdDef.C_GREED_SCALES_DATA, GreedScalesData.Parser);
            // TotalItemCount 450 with two pool entries (id 1 count 1, id 2 count 5). Both the draw
            // page and the detail view list these two.
            var data = new GreedScalesData { TotalItemCount = 450 };
            data.ItemList.Add(new ItemUnit { Id = 1, Count = 1 });
            data.ItemList.Add(new ItemUnit { Id = 2, Count = 5 });
            GameHarness.Push(ServerCmdDef.S_GREED_SCALES_DATA_RESP, data);
            // The draw page is the comLibra child of the libra view, wrapped in its own Mid class.
            var page = new MidLibraActDrawSubView(new MidLibraActView(UIMgr.Instance.GetPanel(UIDefine.LibraActView.name).view).comLibra);
            Assert.Equal(2, page.listReward.numItems);
            Assert.True(Stage.inst.SimulateClick(page.btnDetail)); // 奖池详情
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.LibraActRewardView), 100, 1));
            Assert.Equal(2, new MidLibraActRewardView(UIMgr.Instance.GetPanel(UIDefine.LibraActRewardView.name).view).listReward.numItems);
            UIMgr.Instance.HidePanel(UIDefine.LibraActRewardView);

            Assert.True(Stage.inst.SimulateClick(page.btnBuy1)); // 今天的免费次数
            // DrawCount 1 is the free single draw.
            Assert.Equal(1u, GameHarness.Expect(ClientCmdDef.C_GREED_SCALES_DRAW, GreedScalesDraw.Parser).DrawCount);
            // The draw response raises the total from 450 to 455, which is the 5 of item 2 just
            // drawn.
            var drawn = new GreedScalesDraw { TotalItemCount = 455 };
            drawn.ItemList.Add(new ItemUnit { Id = 2, Count = 5 });
            GameHarness.Push(ServerCmdDef.S_GREED_SCALES_DRAW_RESP, drawn);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsRewardView), 100, 1));
            // Each frame the test clicks btnBuy1 again and peeks at the next client command. The
            // loop ends when a click yields another C_GREED_SCALES_DRAW, and it fails after 200
            // frames.
            Assert.True(GameHarness.RunFramesUntil(() => Stage.inst.SimulateClick(page.btnBuy1) && GameHarness.Next()?.id == ClientCmdDef.C_GREED_SCALES_DRAW, 200)); // 一秒后解锁，可再抽

            // 累计页签（LibraAddUp：CyclicActivitiesDB 天秤入口的两档）：服务器的累计进度到第一档，领取发出请求
            var view = new MidLibraActView(UIMgr.Instance.GetPanel(UIDefine.LibraActView.name).view);
            Assert.True(Stage.inst.SimulateClick(view.tab2));
            GList addUp = view.comAddUp.GetChild("listView").asList;
            Assert.Equal(2, addUp.numItems);
            // Current value 10 for activity 9 is the progress pushed for the first of the two
            // tiers.
            GameHarness.Push(ServerCmdDef.S_CIRCLE_ACTIVITIES_DRAW_INFO, new CircleActivitiesDrawState { Activityid = 9, Currvalue = 10 });
            Assert.True(view.tab2.GetChild("redPoint").visible); // 到了一档未领：累计页签亮（121，LibraActModel 登记的累计键）
            GButton get = addUp.GetChildAt(0).asCom.GetChild("btnGet").asButton;
            Assert.True(get.enabled);
            Assert.True(Stage.inst.SimulateClick(get));
            CircleActivitiesDraw claim = GameHarness.Expect(ClientCmdDef.C_CIRCLE_ACTIVITIES_DRAW_GIFT, CircleActivitiesDraw.Parser);
            // The claim names activity 9, section 1, which is the first tier.
            Assert.Equal((9, 1), (claim.Activityid, claim.Sectionid));

            // The reward tips from the draw are still open at this point, so they are closed
            // together with the libra view.
            UIMgr.Instance.HidePanel(UIDefine.TipsRewardView);
            UIMgr.Instance.HidePanel(UIDefine.LibraActView);
            GameHarness.Frame();
        }
    }
}

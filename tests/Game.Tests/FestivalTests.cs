/*
 * Tests of the festival activity window. The hero enters and opens the window from the main menu.
 * Its tabs come from the function table, and each tab shows its page as a separate panel, which
 * the Page helper clicks open and waits for. Pages send requests that Expect reads. Server pushes
 * then change state controllers such as cGet, cStatus and ctrlType, and the tests read those to
 * see claimed or bought states. Dispose leaves the world after each test.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 节日活动（任务 65）：主界面节日活动按钮的跳转打开节日活动界面，页签是 FunctionUnlockDB 100064 列出的已开活动；
    /// 每日礼包页按 FestivalDailyGiftDB 列出礼包，领免费礼包发出请求，回包后记为已领。充值抽大奖的功能指向
    /// 它的界面类 FestivalRechargeDrawView（UIDefine 里原来的 FestivalActivityDrawView 没有界面类）。
    /// 每日充值、时装礼包、充值抽大奖、连续充值、积分兑换、节日刷怪、寻找商人页从各自的页签打开；神月转盘从主界面的跳转打开。
    /// </summary>
    public class FestivalTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void FestivalTabsAndDailyGift()
        {
            MainView main = World.Enter(10);
            // dictSubViewType maps a function id to its page's panel type; Assert.Same checks it
            // is the exact UIDefine entry object.
            Assert.Same(UIDefine.FestivalRechargeDrawView, Singleton<FestivalActivityModel>.Instance.dictSubViewType[EnumFunctionId.FestivalActivityDraw]);
            GameHarness.Drain();

            // 主界面节日活动按钮（FunctionUnlockDB 3209 → 跳转 2018）
            BagTests.OpenFromMenu(main, EnumFunctionId.FestivalActivity);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.FestivalActivityView));
            var mid = new TALNEZOGame.MidFestivalActivityView(UIMgr.Instance.GetPanel(UIDefine.FestivalActivityView.name).view);
            // The eight tabs are ordered by AreaPosX.
            Assert.Equal(8, mid.listTab.numItems); // 每日礼包、每日充值、时装礼包、充值抽大奖、连续充值、积分兑换、节日刷怪、寻找商人（按 AreaPosX）
            // Each tab's data holds its function id; the first is the daily gift, whose page is
            // shown by default.
            Assert.Equal(EnumFunctionId.FestivalDailyGift, (EnumFunctionId)mid.listTab.GetChildAt(0).data);
            // The page is its own panel, fetched by name, and is visible as soon as the window
            // opens.
            UIPanelBase page = UIMgr.Instance.GetPanel(UIDefine.FestivalDailyGiftView.name);
            Assert.True(page.visible);
            GList gifts = page.view.GetChild("listGift").asList;
            Assert.Equal(2, gifts.numItems);

            GComponent free = gifts.GetChildAt(0).asCom;
            // cGet 0 is the unclaimed state; the free gift is the first gear, so the request
            // carries Gears 1.
            Assert.Equal(0, free.GetController("cGet").selectedIndex);
            Assert.True(Stage.inst.SimulateClick(free.GetChild("btnBuy")));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_DAILY_GIFT_V2_REWARD, DailyGifts.Parser).Gears);
            GameHarness.Push(ServerCmdDef.S_DAILY_GIFT_V2_ACK, new DailyGifts { Ret = 0, Gears = 1 });
            // The ack with Ret 0 and Gears 1 switches the row to cGet 1 at once, without running a
            // frame.
            Assert.Equal(1, gifts.GetChildAt(0).asCom.GetController("cGet").selectedIndex);
            // The click returns false because the claimed row's button is hidden.
            Assert.False(Stage.inst.SimulateClick(gifts.GetChildAt(0).asCom.GetChild("btnBuy"))); // 领过的：按钮藏着

            UIMgr.Instance.HidePanel(UIDefine.FestivalActivityView);
            // After one frame, hiding the window has also hidden its page panel.
            GameHarness.Frame();
            Assert.False(page.visible);
        }

        /// <summary>点一个页签，等它的页面显示出来。</summary>
        private static GComponent Page(TALNEZOGame.MidFestivalActivityView mid, int tab, UIPanelType page)
        {
            Assert.True(Stage.inst.SimulateClick(mid.listTab.GetChildAt(tab)));
            // GetPanel may return null before the page is created, and the ?. makes that count as
            // not visible.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.GetPanel(page.name)?.visible == true, 100, 1));
            return UIMgr.Instance.GetPanel(page.name).view;
        }

        /// <summary>
        /// 每日充值页按 DailyChargeV2DB 两档列出，今天充了 60 领第一档，服务器的已领记录让它排到后面并显示已领；
        /// 时装礼包页显示 DiscountGiftDB 类型 2 的第一个礼包，购买发出请求，服务器的购买记录让它显示已购；
        /// 充值抽大奖页列出 GodMoonDB 充值活动的奖品与每日上限。
        /// </summary>
        [Fact]
        public void FestivalPagesClaimAndBuy()
        {
            // Attr_DailyRechargeRMB 60 is today's recharge, which reaches the first tier.
            MainView main = BagTests.HeroEnters((PropCode.Attr_DailyRechargeRMB, 60));
            var diamonds = new ObjProperty { ObjID = World.HeroId }; // 钱的属性号读表，进世界后才有
            // The diamond property id comes from Constant.MoneyType, read at run time.
            diamonds.Objprops.Add(new PerProperty { ProperCode = Constant.MoneyType.Diamond.PropId, IntValue = 1000 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, diamonds);
            GameHarness.Drain();
            BagTests.OpenFromMenu(main, EnumFunctionId.FestivalActivity);
            var mid = new TALNEZOGame.MidFestivalActivityView(UIMgr.Instance.GetPanel(UIDefine.FestivalActivityView.name).view);

            var charge = new TALNEZOGame.MidFestivalActivityDailyChargeView(Page(mid, 1, UIDefine.FestivalActivityDailyChargeView));
            Assert.Equal(2, charge.listRechargeItems.numItems);
            GComponent first = charge.listRechargeItems.GetChildAt(0).asCom;
            // cStatus 2 is claimable and 1 is claimed, as these asserts show.
            Assert.Equal(2, first.GetController("cStatus").selectedIndex); // 60 档可领
            Assert.True(Stage.inst.SimulateClick(first.GetChild("btnGet")));
            // The claim names the tier by its amount, 60.
            Assert.Equal(60, GameHarness.Expect(ClientCmdDef.C_DAILY_RECHARGE_V2_REWARD, DailyRecharges.Parser).Num);
            var claimed = new DailyRechargeInfo();
            claimed.DailyRechargelist.Add(new DailyRecharges { Num = 60 });
            GameHarness.Push(ServerCmdDef.S_DAILY_RECHARGE_V2_INFO, claimed);
            // After the claimed record arrives, the claimed tier sorts after the other, so row 1
            // now holds the 60 tier in state 1.
            Assert.Equal(1, charge.listRechargeItems.GetChildAt(1).asCom.GetController("cStatus").selectedIndex);
            Assert.False(Stage.inst.SimulateClick(charge.listRechargeItems.GetChildAt(1).asCom.GetChild("btnGet"))); // 领过的一档：领取藏着

            var pack = new TALNEZOGame.MidFestivalFashionPackView(Page(mid, 2, UIDefine.FestivalFashionPackView));
            Assert.Equal("节日时装礼包", pack.labelTip1.title);
            Assert.Equal(0, pack.ctrlType.selectedIndex);
            Assert.True(Stage.inst.SimulateClick(pack.btnGet));
            // The request is parsed as DiscountGiftBuyAck and names gift 201.
            Assert.Equal(201, GameHarness.Expect(ClientCmdDef.C_BUY_DISCOUNT_GIFT, DiscountGiftBuyAck.Parser).Id);
            var bought = new DiscountGiftInfo();
            // Buynum equal to Maxnum means sold out, which moves ctrlType from 0 to 1.
            bought.Giftslist.Add(new SingleDiscountGift { Id = 201, Buynum = 1, Maxnum = 1 });
            GameHarness.Push(ServerCmdDef.S_DISCOUNT_GIFT_INFO, bought);
            Assert.Equal(1, pack.ctrlType.selectedIndex);

            var draw = new TALNEZOGame.MidFestivalRechargeDrawView(Page(mid, 3, UIDefine.FestivalRechargeDrawView));
            // StartsWith is used because only the "0/50" count at the front is checked.
            Assert.StartsWith("0/50", draw.allnum.text); // 充值活动的每日上限
            Assert.Equal("2", draw.award1.title);
            Assert.Equal("充值得转盘次数", draw.des.text);

            GameHarness.Clean(() =>
            {
                // 连续充值页：ActivityConChargeDB 两天；服务器的每日记录里第 1 天可领，点领取
                var conCharge = new TALNEZOGame.MidFestivalActivityConChargeView(Page(mid, 4, UIDefine.FestivalActivityConChargeView));
                var days = new NewSevenDayRechargeInfo();
                // Day 1 marked Complete makes its row claimable (cStatus 2).
                days.List.Add(new NewSevenDayRecharge { Day = 1, State = (int)NewSevenDayRecharge.Types.State.Complete });
                GameHarness.Push(ServerCmdDef.S_NEW_SEVENDAY_RECHARGE_V2, days);
                Assert.Equal(2, conCharge.listRechargeItems.numItems);
                Assert.Equal("连续充值2天", conCharge.textDayDisplay.text);
                GComponent day1 = conCharge.listRechargeItems.GetChildAt(0).asCom;
                Assert.Equal(2, day1.GetController("cStatus").selectedIndex);
                Assert.True(Stage.inst.SimulateClick(day1.GetChild("btnGet")));
                // The claim names day 1.
                Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_RECEIVE_NEW_SERVER_DAY_RECHARGE_V2, NewSevenDayRecharge.Parser).Day);

                // 积分兑换页：FestivalExchangeDB 活动 1 的两项
                var exchange = new TALNEZOGame.MidFestivalExchangeView(Page(mid, 5, UIDefine.FestivalExchangeView));
                Assert.Equal(2, exchange.listItem.numItems);
                // The text shows the count left over the limit: 5 of 5 exchanges remain.
                Assert.Equal("可兑换：5/5", exchange.listItem.GetChildAt(0).asCom.GetChild("textDes").text);
                Assert.True(Stage.inst.SimulateClick(exchange.btnTips)); // 说明：GlobalTextDB 的 FestivalExchange_Tips

                // 节日刷怪页：RefMonsterCtrlDB 刷出的两种怪与它们的活动掉落（EventDropDB）；打开时向服务器要击杀数
                var refMonster = new TALNEZOGame.MidFestivalRefMonsterView(Page(mid, 6, UIDefine.FestivalRefMonsterView));
                // Opening the page sends the kill-count request, and Expect consumes it before the
                // reply is pushed.
                GameHarness.Expect(ClientCmdDef.C_GET_REF_MONSTER_ACTIVITY_INFO, RefMonsterActivityInfo.Parser);
                var kills = new RefMonsterActivityInfo();
                // Monster 1203 has 3 kills, which the first row shows in textDes.
                kills.RefMonsterList.Add(new NetCmd.RefMonsterInfo { MonsterId = 1203, MonsterCount = 3 });
                GameHarness.Push(ServerCmdDef.S_GET_REF_MONSTER_ACTIVITY_INFO, kills);
                Assert.Equal(2, refMonster.listItem.numItems);
                GComponent monster = refMonster.listItem.GetChildAt(0).asCom;
                Assert.Equal("骷髅兵", monster.GetChild("textTitle").text);
                Assert.Equal("3", monster.GetChild("textDes").text);
                Assert.Equal(2, monster.GetChild("listReward").asList.numItems);

                // 寻找商人页：FindNPCCtrlDB 两个时段各一个商人
                var findNpc = new TALNEZOGame.MidFestivalFindNpcView(Page(mid, 7, UIDefine.FestivalFindNpcView));
                Assert.Equal(2, findNpc.listItem.numItems);
                Assert.Equal("杂货商人", findNpc.listItem.GetChildAt(0).asCom.GetChild("textTitle").text);
                // Each merchant row lists its rewards; the first has one.
                Assert.Equal(1, findNpc.listItem.GetChildAt(0).asCom.GetChild("listReward").asList.numItems);
            });

            UIMgr.Instance.HidePanel(UIDefine.FestivalActivityView);
            GameHarness.Frame();
        }

        /// <summary>神月（FunctionUnlockDB 3267 → 跳转 3267）：GodMoonDB 的钥匙活动与 GodMoonTotalDB 的累计奖励；背包里有钥匙转一次，转盘停下后弹出奖励。</summary>
        [Fact]
        public void GodMoonSpinsWithAKey()
        {
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40));
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            // Three God Moon keys are put in the bag so a spin is allowed.
            bag.PakageItem_.Add(BagTests.Item(7504, Constant.ItemId.GodMoonKey, 3));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.GodMoon);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GodMoonView), 100, 1));
            var mid = new Game.MidGodMoonView(UIMgr.Instance.GetPanel(UIDefine.GodMoonView.name).view);
            Assert.StartsWith("0/50", mid.allnum.text);
            Assert.Equal("2", mid.award1.title);

            Assert.True(Stage.inst.SimulateClick(mid.chou));
            // One spin sends Req 1.
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_WEEKENDTURN_V2, WeedendTurnReq.Parser).Req);
            var drawn = new WeedendTurnDrawList();
            drawn.Drawlist.Add(new WeedendTurnReq { Req = 1, Reward = 1 });
            GameHarness.Push(ServerCmdDef.S_WEEKENDTURN_DRAWLIST_V2_ACK, drawn);
            // The wheel animation runs before the reward tip appears, hence the 1000-frame limit.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsRewardView), 1000));

            // 再转一次，转盘还在转时关上界面：奖励照样弹出
            UIMgr.Instance.HidePanel(UIDefine.TipsRewardView);
            Assert.True(Stage.inst.SimulateClick(mid.chou));
            GameHarness.Expect(ClientCmdDef.C_WEEKENDTURN_V2, WeedendTurnReq.Parser);
            GameHarness.Push(ServerCmdDef.S_WEEKENDTURN_DRAWLIST_V2_ACK, drawn);
            // The view is closed while the wheel still turns. The reward tip must still appear
            // within 10 frames, so it does not wait on the view's animation.
            UIMgr.Instance.HidePanel(UIDefine.GodMoonView);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsRewardView), 10));

            UIMgr.Instance.HidePanel(UIDefine.TipsRewardView);
            // One more frame lets the hidden panels finish closing before Dispose.
            GameHarness.Frame();
        }
    }
}

/*
 * Covers the first-charge view and the other pages of the recharge activity panel. Most tests call
 * the local Enter, which enters at level 10 with the given props and then fixes server time and
 * open time so that date-based pages all read the same day. Each test pushes the page's server
 * state, opens the page through OpenPage, checks list rows through their status controllers, and
 * clicks to send a buy or claim. It then pushes the updated state and checks how the rows change,
 * where claimed rows move to the end. Tab finds a page's tab so its red dot can be checked.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 充值活动（任务 61）的界面：主界面按钮的跳转打开首充，按 RechargeFirstDB 列出每天的奖励；服务器推来首充状态，
    /// 领取当天奖励发出请求，回推后翻到下一天。右侧菜单的零元购、消费、七日充值按钮打开充值活动界面的那一页，
    /// 页按它的表列出礼包或每天的奖励，服务器的数据推来后，购买、领取发出请求。每日充值、每日礼包与限时累充页同样。
    /// </summary>
    public class RechargeActivityViewTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void FirstChargeClaimsADay()
        {
            MainView main = World.Enter(10, (PropCode.Attr_Job, 4L)); // 职业 4：界面按职业换页
            // 已首充（今天），三天的奖励都可领
            var state = new FirstChargeDirPurDate { Firstdate = (uint)TimeManager.Instance.ServerTimeSecInt - 10 };
            for (int day = 1; day <= 3; day++)
            {
                // Gears 1 to 3 all start at state 1, meaning claimable.
                state.List.Add(new FirstChargeDirPur { Gears = day, State = 1 });
            }
            GameHarness.Push(ServerCmdDef.S_FIRST_CHARGE_REWARD_STATE, state);
            GameHarness.Drain();

            // 主界面首充按钮（FunctionUnlockDB 3257 → 跳转 2020）
            BagTests.OpenFromMenu(main, EnumFunctionId.FirstCharge);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.FirstChargeView));
            var mid = new TALNEZOGame.MidFirstChargeView(UIMgr.Instance.GetPanel(UIDefine.FirstChargeView.name).view);
            Assert.Equal(0, mid.DayIndex.selectedIndex);
            Assert.Equal(1, mid.IsBuy.selectedIndex);
            // The three rewards listed are for job 4, set through the hero props.
            Assert.Equal(3, mid.RewardItemList.numItems); // 职业武器与两样奖励

            Assert.True(Stage.inst.SimulateClick(mid.BtnBuy));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_FIRST_CHARGE_REWARD, FirstChargeDirPur.Parser).Gears);
            // The same message is changed and pushed again with day 1 at state 2, claimed, so the
            // view moves on to day index 1.
            state.List[0].State = 2;
            GameHarness.Push(ServerCmdDef.S_FIRST_CHARGE_REWARD_STATE, state);
            Assert.Equal(1, mid.DayIndex.selectedIndex);
            // 第三天的页签：首充当天还领不了第三天，点领取只有提示
            Assert.True(Stage.inst.SimulateClick(mid.BtnTag3));
            Assert.Equal(2, mid.DayIndex.selectedIndex);
            GameHarness.Drain();
            // On the first-charge day, day three cannot be claimed yet, so the click only shows a
            // tip and Next stays null.
            Assert.True(Stage.inst.SimulateClick(mid.BtnBuy));
            Assert.Null(GameHarness.Next());

            UIMgr.Instance.HidePanel(UIDefine.FirstChargeView);
            GameHarness.Frame();
        }

        /// <summary>进世界（World.Enter：GameInit 启动模块），主角 10 级、带这些属性；服务器时间与开服时间（开服第 14 天）。</summary>
        private static void Enter(params (PropCode code, object value)[] props)
        {
            World.Enter(10, props);
            // This is 12:00 in UTC+8; it is sent in milliseconds together with the open time, so
            // every page computes its day from this clock.
            long sec = new System.DateTimeOffset(2026, 12, 14, 12, 0, 0, System.TimeSpan.FromHours(8)).ToUnixTimeSeconds();
            GameHarness.Push(ServerCmdDef.ENTER_GS_NOTIFY, new EnterGsNotify { ServerTime = (ulong)sec * 1000, TimeZoneOffset = 8 * 3600, ServerOpenTime = "2026-12-01 10:00:00" });
            // Requests sent on entering are drained so each test's Expect sees only its own click.
            GameHarness.Drain();
        }

        /// <summary>充值活动界面里这个功能的页签。</summary>
        private static GComponent Tab(EnumFunctionId funcId)
        {
            GList tabs = new FairyGUI.MidRechargeActivityView(UIMgr.Instance.GetPanel(UIDefine.RechargeActivityView.name).view).listTab;
            for (int i = 0; i < tabs.numChildren; i++)
            {
                // Tabs carry their function id in data; the method returns null when none matches.
                if (tabs.GetChildAt(i).data is EnumFunctionId id && id == funcId) return tabs.GetChildAt(i).asCom;
            }
            return null;
        }

        /// <summary>点右侧菜单里这个功能的按钮（FunctionUnlockDB，跳转号即功能号：充值活动界面，页为功能号）打开的页。</summary>
        private static GComponent OpenPage(int funcId, UIPanelType page)
        {
            // Here the jump id is the function id, so casting the page's function number opens the
            // recharge activity panel on that page.
            BagTests.OpenFromMenu((MainView)UIMgr.Instance.GetPanel(UIDefine.MainView.name), (EnumFunctionId)funcId);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.RechargeActivityView));
            Assert.True(UIMgr.Instance.GetPanel(page.name).visible);
            return UIMgr.Instance.GetPanel(page.name).view;
        }

        [Fact]
        public void ZeroBuyPageBuysThenTakesTheRefund()
        {
            Enter();
            // 1000 diamonds covers the 680 price, so the click sends the buy request instead of
            // only a tip.
            World.Change(((PropCode)Constant.MoneyType.Diamond.PropId, 1000)); // 钱的属性号要等表载入（进世界）后才读得出
            GList gifts = OpenPage(3265, UIDefine.ZeroBuyView).GetChild("listGift").asList;
            Assert.Equal(2, gifts.numItems); // ZeroGiftDB 的两个礼包
            GComponent gift = gifts.GetChildAt(0).asCom;
            Assert.Equal("680", gift.GetChild("txtMoney").text);
            Assert.True(Stage.inst.SimulateClick(gift.GetChild("btnBuy")));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_ZERO_BUY_BUY_GIFT, ZeroBuyGift.Parser).Id);

            // 服务器记下这次购买，返还时间已到：按钮改为领取返还
            var data = new ZeroBuyInfoData();
            // ReturnYBTime is ten seconds in the past, so the refund is due and buyState moves to
            // 2, where the same button sends the return request.
            data.List.Add(new ZeroBuyInfo { Id = 1, ReturnYBTime = TimeManager.Instance.ServerTimeSecInt - 10 });
            GameHarness.Push(ServerCmdDef.S_ZERO_BUY_INFO_STATE, data);
            Assert.Equal(2, gift.GetController("buyState").selectedIndex);
            Assert.True(Stage.inst.SimulateClick(gift.GetChild("btnBuy")));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_ZERO_BUY_RETURN_YB, ZeroBuyGift.Parser).Id);
            UIMgr.Instance.HidePanel(UIDefine.RechargeActivityView);
            GameHarness.Frame();
        }

        [Fact]
        public void ConsumptionPageClaimsAReachedSpend()
        {
            // A spend of 150 reaches the 100 tier but not the 300 tier.
            Enter((PropCode.Attr_SpecialGiftNum, 150));
            GameHarness.Push(ServerCmdDef.S_SPECIAL_GIFT_INFO, new SpecialGiftInfo()); // 服务器：还没有领过的档
            GList prizes = OpenPage(3268, UIDefine.ConsumptionView).GetChild("listPrize").asList;
            Assert.Equal(2, prizes.numItems); // SpecialGiftDB 的两档：消费 100 已达到，300 未达到
            GComponent first = prizes.GetChildAt(0).asCom;
            Assert.Equal(1, first.GetController("cStatus").selectedIndex);
            Assert.Equal(0, prizes.GetChildAt(1).asCom.GetController("cStatus").selectedIndex);
            // SimulateClick returns false for the hidden button on the unreached tier.
            Assert.False(Stage.inst.SimulateClick(prizes.GetChildAt(1).asCom.GetChild("btnReceive"))); // 未达到的档：领取按钮藏着
            Assert.True(Stage.inst.SimulateClick(first.GetChild("btnReceive")));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_SPECIAL_GIFT_REWRAD, SpecialGift.Parser).Id);

            GameHarness.Push(ServerCmdDef.S_SPECIAL_GIFT_ACK, new SpecialGift { Id = 1, Ret = 0 });
            Assert.True(ConsumptionModule.Instance.IsConsumptionGetPrize(1));
            // After the claim acknowledgement, tier 1 sorts last, so row 1 now holds it with the
            // claimed status 2.
            Assert.Equal(2, prizes.GetChildAt(1).asCom.GetController("cStatus").selectedIndex); // 领过的排到后面
            UIMgr.Instance.HidePanel(UIDefine.RechargeActivityView);
            GameHarness.Frame();
        }

        [Fact]
        public void SevenDayRechargePageClaimsADay()
        {
            // Day 1 is pushed as state 1 and shows status 2, with its claim button live; day 2 is
            // still state 0.
            Enter((PropCode.Attr_DailyRechargeRMB, 6));
            var days = new NewSevenDayRechargeInfo();
            days.List.Add(new NewSevenDayRecharge { Day = 1, State = 1 });
            days.List.Add(new NewSevenDayRecharge { Day = 2, State = 0 });
            GameHarness.Push(ServerCmdDef.S_NEW_SEVENDAY_RECHARGE, days);
            GList items = OpenPage(3269, UIDefine.SevenDayRechargeView).GetChild("listRechargeItems").asList;
            Assert.Equal(2, items.numItems); // NewTimetypeConChargeDB 的两天
            GComponent first = items.GetChildAt(0).asCom;
            Assert.Equal(2, first.GetController("cStatus").selectedIndex);
            Assert.True(Stage.inst.SimulateClick(first.GetChild("btnGet")));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_RECEIVE_NEW_SERVER_DAY_RECHARGE, NewSevenDayRecharge.Parser).Day);

            days.List[0].State = 2;
            GameHarness.Push(ServerCmdDef.S_NEW_SEVENDAY_RECHARGE, days);
            // With day 1 at state 2, it moves behind day 2, which now sits at row 0, so row 1
            // shows the claimed status 1.
            Assert.Equal(1, items.GetChildAt(1).asCom.GetController("cStatus").selectedIndex); // 领过的排到后面
            UIMgr.Instance.HidePanel(UIDefine.RechargeActivityView);
            GameHarness.Frame();
        }

        [Fact]
        public void DailyRechargePageClaimsAReachedAmount()
        {
            // A daily recharge of 10 reaches the 6 tier but not the 30 tier.
            Enter((PropCode.Attr_DailyRechargeRMB, 10));
            GameHarness.Push(ServerCmdDef.S_DAILY_RECHARGE_INFO, new DailyRechargeInfo()); // 服务器：今天还没领过
            GList items = OpenPage(3242, UIDefine.DailyRechargeView).GetChild("dailyRechargeItemList").asList;
            Assert.Equal(2, items.numItems); // DailyChargeDB：充 6 元、30 元两档
            GComponent six = items.GetChildAt(0).asCom;
            Assert.Equal(2, six.GetController("cStatus").selectedIndex);
            Assert.Equal(0, items.GetChildAt(1).asCom.GetController("cStatus").selectedIndex);
            GComponent tab = Tab(EnumFunctionId.DailyRecharge);
            // The tab's red dot is on while a reached tier is unclaimed.
            Assert.True(tab.GetChild("redPoint").visible); // 有可领的一档：每日充值页签的红点（RechargeActivityModel 登记）
            Assert.True(Stage.inst.SimulateClick(six.GetChild("btnGet")));
            // The claim sends the tier amount, 6, as Num.
            Assert.Equal(6, GameHarness.Expect(ClientCmdDef.C_DAILY_RECHARGE_REWARD, DailyRecharges.Parser).Num);

            var taken = new DailyRechargeInfo();
            taken.DailyRechargelist.Add(new DailyRecharges { Num = 6 });
            GameHarness.Push(ServerCmdDef.S_DAILY_RECHARGE_INFO, taken);
            // Either row may hold the 6 tier after the update, so the check only requires one row
            // to show claimed.
            Assert.Contains(new[] { 0, 1 }, i => items.GetChildAt(i).asCom.GetController("cStatus").selectedIndex == 1); // 6 元一档已领
            // With the only reached tier claimed, the tab's red dot goes off.
            Assert.False(tab.GetChild("redPoint").visible);
            UIMgr.Instance.HidePanel(UIDefine.RechargeActivityView);
            GameHarness.Frame();
        }

        [Fact]
        public void DailyGiftPageTakesTheFreeGift()
        {
            Enter();
            GameHarness.Push(ServerCmdDef.S_DAILY_GIFT_INFO, new DailyGiftInfo()); // 服务器：今天还没领过
            GList gifts = OpenPage(3233, UIDefine.DailyGiftView).GetChild("listGift").asList;
            Assert.Equal(2, gifts.numItems); // DailyGiftDB：免费礼包与 6 元礼包
            GComponent free = gifts.GetChildAt(0).asCom;
            // cGet 0 marks the free gift as not yet taken.
            Assert.Equal(0, free.GetController("cGet").selectedIndex);
            Assert.True(Stage.inst.SimulateClick(free.GetChild("btnBuy")));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_DAILY_GIFT_REWARD, DailyGifts.Parser).Gears);
            GameHarness.Push(ServerCmdDef.S_DAILY_GIFT_ACK, new DailyGifts { Gears = 1, Ret = 0 });
            // After the acknowledgement, the free gift shows as taken and its button is hidden, so
            // the next click returns false.
            Assert.Equal(1, gifts.GetChildAt(0).asCom.GetController("cGet").selectedIndex);
            Assert.False(Stage.inst.SimulateClick(gifts.GetChildAt(0).asCom.GetChild("btnBuy"))); // 领过的：按钮藏着
            UIMgr.Instance.HidePanel(UIDefine.RechargeActivityView);
            GameHarness.Frame();
        }

        [Fact]
        public void AddUpLimitPageClaimsAReachedTotal()
        {
            // Activity 1 with a total of 10 reaches the 6 tier but not the 30 tier.
            Enter((PropCode.Attr_TimeLimitActID, 1), (PropCode.Attr_RechargeNum, 10)); // 服务器：限时累充活动 1，已累充 10 元
            GameHarness.Push(ServerCmdDef.S_TIMELIMIT_RECHARGE_INFO, new TimeLimitRechargeInfo());
            GList items = OpenPage(3266, UIDefine.AddUpLimitView).GetChild("listPrize").asList;
            Assert.Equal(2, items.numItems); // LimitDailyChargeDB：累充 6 元、30 元两档
            GComponent six = items.GetChildAt(0).asCom;
            Assert.Equal(2, six.GetController("cStatus").selectedIndex);
            // The reached tier lists two rewards from its table row.
            Assert.Equal(2, six.GetChild("rewardList").asList.numItems);
            Assert.Equal(0, items.GetChildAt(1).asCom.GetController("cStatus").selectedIndex);
            Assert.True(Stage.inst.SimulateClick(six.GetChild("btnGet")));
            Assert.Equal(6, GameHarness.Expect(ClientCmdDef.C_TIME_RECHARGE_REWARD, DailyRecharges.Parser).Num);

            var taken = new TimeLimitRechargeInfo();
            taken.TimeLimitRechargelist.Add(new TimeLimitRecharges { Num = 6 });
            GameHarness.Push(ServerCmdDef.S_TIMELIMIT_RECHARGE_INFO, taken);
            // The claimed 6 tier moves behind the 30 tier, so row 1 now shows it as claimed.
            Assert.Equal(1, items.GetChildAt(1).asCom.GetController("cStatus").selectedIndex); // 领过的排到后面
            UIMgr.Instance.HidePanel(UIDefine.RechargeActivityView);
            GameHarness.Frame();
        }
    }
}

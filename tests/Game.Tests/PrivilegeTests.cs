/*
 * Exercises the privilege screens and the month-card and growth-fund pages end to end through the
 * test harness. Each test enters the world with World.Enter, pushes server messages, and uses
 * Drain to empty the queue of sent requests. It then opens a panel through the main-menu helper
 * and reads controllers and lists off the FairyGUI views. GameHarness.Expect parses the next sent
 * request with the given parser, so any request left over from entering the world would be read
 * instead. Dispose calls World.Leave, so panels and scenes from one test are torn down before the
 * next one starts.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 特权（任务 62）：主界面特权按钮的跳转打开特权界面，按 PrivilegeV3DB 一档一页；已有的特权可领礼包（发出请求），
    /// 翻到下一档显示它的充值价；增益界面列出当前与下一档的增益，点下一档回到特权界面的那一页。
    /// 月卡与成长基金是充值活动界面的页：按 MonthAwardDB、GrowthFundDB 与服务器的月卡、基金数据显示，今天的月卡奖励与到级的基金奖励发出领取。
    /// </summary>
    public class PrivilegeTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void PrivilegeTiersPrizeAndBuff()
        {
            MainView main = World.Enter(10);
            // The player holds only tier 3101, so the first page can claim a prize and the second
            // page shows a tier still to be bought.
            var held = new PrivilegeList();
            held.Lst.Add(new PrivilegeInfo { Id = 3101 });
            GameHarness.Push(ServerCmdDef.S_PRIVILEGE_LIST, held);
            // Draining here means the Expect below sees only the claim request that the getBtn
            // click sends.
            GameHarness.Drain();

            // 主界面特权按钮（FunctionUnlockDB 3185 → 跳转 3185）
            BagTests.OpenFromMenu(main, EnumFunctionId.Privilege);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.PrivilegeView));
            var mid = new MidPrivilegeView(UIMgr.Instance.GetPanel(UIDefine.PrivilegeView.name).view);
            // Page 0 is the held tier, so its state controller sits on the not-yet-claimed index.
            Assert.Equal(0, mid.cPrivilegeLevel.selectedIndex);
            Assert.Equal((int)PRIVILEGECMD.STATE_NOT_GOT_AWARD, mid.cIsGeted.selectedIndex);
            Assert.True(Stage.inst.SimulateClick(mid.getBtn));
            Assert.Equal(3101, GameHarness.Expect(ClientCmdDef.C_PRIVILEGE_GETPRIZE_REQ, PriVilegeGetPrize.Parser).Id);

            // Moving right lands on the tier that is not held, so the state switches to
            // STATE_LIMIT and the name shows the money symbol, the price and the tier name.
            Assert.True(Stage.inst.SimulateClick(mid.btnRight));
            Assert.Equal(1, mid.cPrivilegeLevel.selectedIndex);
            Assert.Equal((int)PRIVILEGECMD.STATE_LIMIT, mid.cIsGeted.selectedIndex);
            Assert.Equal(GlobalVar.MONEY_SYMBOL + "68 特权二", mid.textPriviegeName.text);

            // 增益：当前一档与下一档
            Assert.True(Stage.inst.SimulateClick(mid.btnBuff));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.PrivilegeBuffView));
            var buff = new MidPrivilegeBuffView(UIMgr.Instance.GetPanel(UIDefine.PrivilegeBuffView.name).view);
            // The buff list always holds two rows here: the tier now shown and the one after it.
            Assert.Equal(2, buff.listBuff.numItems);
            GComponent next = buff.listBuff.GetChildAt(1).asCom;
            Assert.Equal(1, next.GetController("cLevel").selectedIndex); // 特权二
            Assert.True(next.GetChild("listDesc").asList.numItems > 3);
            // btnNext on the next-tier row drives the privilege view; mid still wraps that panel's
            // view, so its page index can be read after the click.
            Assert.True(Stage.inst.SimulateClick(next.GetChild("btnNext")));
            Assert.Equal(1, mid.cPrivilegeLevel.selectedIndex);
            UIMgr.Instance.HidePanel(UIDefine.PrivilegeBuffView);
            // Both panels are hidden and a frame is run so the hides finish before World.Leave
            // tears the world down.
            UIMgr.Instance.HidePanel(UIDefine.PrivilegeView);
            GameHarness.Frame();
        }

        [Fact]
        public void MonthCardAndGrowthFundPagesClaim()
        {
            MainView main = World.Enter(10);
            // 主界面显示时请求的月卡与基金数据：月卡还有三天、今天未领；基金已买，10 级一档可领，20 级未到
            var cards = new MonthCardListNotify();
            // The expiry is three days plus 100 seconds past server time, so whole-day rounding
            // still leaves three days and today's reward is not yet taken.
            cards.Details.Add(new MonthCardListNotify.Types.Detail { Type = 1, Expire = TimeManager.Instance.ServerTimeSecInt + 3 * 86400 + 100 });
            GameHarness.Push(ServerCmdDef.S_MONTHCARD_GET_LIST_RES, cards);
            // In this batch, item 1 has status 0 and is claimable, while item 2 has status 1
            // because its level is not yet reached; the batch Type 901 is sent back in the claim.
            var fund = new GrowthFundBatch { Type = 901, Status = 0 };
            fund.Lists.Add(new GrowthFundPer { Id = 1, Status = 0 });
            fund.Lists.Add(new GrowthFundPer { Id = 2, Status = 1 });
            var funds = new GrowthFundInfo();
            funds.Batchs.Add(fund);
            GameHarness.Push(ServerCmdDef.S_GROWTHFUND_GET_LIST_RES, funds);
            GameHarness.Drain();

            // 右侧菜单的月卡（跳转 3288：充值活动界面的月卡页）
            BagTests.OpenFromMenu(main, EnumFunctionId.MonthCard);
            var card = new MidMonthCardView(UIMgr.Instance.GetPanel(UIDefine.MonthCardView.name).view);
            // cStatus 1, two daily rewards and a money text of 300 all come from the month-card
            // table row for card type 1.
            Assert.Equal(1, card.cStatus.selectedIndex);
            Assert.Equal(2, card.dailyList.numItems);
            Assert.Equal("300", card.moneyText.text);
            Assert.True(Stage.inst.SimulateClick(card.btnGetReward));
            // The claim carries the card type pushed above.
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_MONTHCARD_GET_PRIZE_REQ, GetMonthCardPrize.Parser).Cardtype);
            // 服务器：今天的已领（新的月卡数据），充值活动界面的月卡页签红点灭
            GComponent tab = null;
            GList tabs = new FairyGUI.MidRechargeActivityView(UIMgr.Instance.GetPanel(UIDefine.RechargeActivityView.name).view).listTab;
            // The tab is found by its data holding the function id; if no tab matches, tab stays
            // null and the next assert throws.
            for (int i = 0; i < tabs.numChildren; i++)
            {
                if (tabs.GetChildAt(i).data is EnumFunctionId.MonthCard) tab = tabs.GetChildAt(i).asCom;
            }
            Assert.True(tab.GetChild("redPoint").visible);
            var taken = new MonthCardListNotify();
            // Same expiry as before but ValidToday = 1, meaning today's reward is taken; pushing
            // it alone is enough to turn the red dot off.
            taken.Details.Add(new MonthCardListNotify.Types.Detail { Type = 1, Expire = cards.Details[0].Expire, ValidToday = 1 });
            GameHarness.Push(ServerCmdDef.S_MONTHCARD_GET_LIST_RES, taken);
            Assert.False(tab.GetChild("redPoint").visible);

            // 关上充值活动界面，再点右侧菜单的成长基金（跳转 3289）
            UIMgr.Instance.HidePanel(UIDefine.RechargeActivityView);
            BagTests.OpenFromMenu(main, EnumFunctionId.GrowthFund);
            GList rewards = UIMgr.Instance.GetPanel(UIDefine.GrowthFundView.name).view.GetChild("growthRewardList").asList;
            Assert.Equal(2, rewards.numItems);
            Assert.True(UIMgr.Instance.GetPanel(UIDefine.GrowthFundView.name).view.GetChild("comboBoxType").asCom.GetChild("redPoint").visible); // 有可领的一档：基金的红点（RechargeActivityModel 登记）
            // Row 1 is the level not yet reached, so its claim button is disabled, while row 0
            // sends the claim.
            Assert.False(rewards.GetChildAt(1).asCom.GetChild("btnGet").enabled);
            Assert.True(Stage.inst.SimulateClick(rewards.GetChildAt(0).asCom.GetChild("btnGet")));
            GetGrowthFundPrize req = GameHarness.Expect(ClientCmdDef.C_GROWTHFUND_GET_PRIZE_REQ, GetGrowthFundPrize.Parser);
            // The claim names both the batch type and the item id.
            Assert.Equal((901, 1), (req.Type, req.Id));
            UIMgr.Instance.HidePanel(UIDefine.RechargeActivityView);
            GameHarness.Frame();
        }
    }
}

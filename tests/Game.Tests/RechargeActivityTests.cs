/*
 * Opens the recharge activity panel on its discount gift page from the right-side menu and checks
 * the buy flow. With no bound diamonds, the click sends nothing; after the server raises bound
 * diamonds to 100, the same click sends the buy request for gift 1.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 充值活动（任务 61）：充值活动界面按 FunctionUnlockDB 3302 的子功能列出页签，右侧菜单的折扣礼包打开到它这一页，
    /// 按 DiscountGiftDB 列出礼包；绑钻不够时不发请求，够了发出购买请求。
    /// </summary>
    public class RechargeActivityTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void DiscountGiftPageBuys()
        {
            MainView main = World.Enter(10);
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.DiscountGift); // 右侧菜单的折扣礼包（跳转 3234：充值活动界面的这一页）
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.RechargeActivityView));
            var mid = new MidRechargeActivityView(UIMgr.Instance.GetPanel(UIDefine.RechargeActivityView.name).view);
            Assert.Equal(6, mid.listTab.numItems); // 3302 的子功能：折扣礼包、零元购、月卡、成长基金、每日礼包、每日充值
            UIPanelBase page = UIMgr.Instance.GetPanel(UIDefine.DiscountGiftView.name);
            Assert.True(page.visible);
            GList gifts = page.view.GetChild("listGift").asList;
            Assert.Equal(2, gifts.numItems);
            GButton buy = gifts.GetChildAt(0).asCom.GetChild("btnBuy").asButton;
            // The first gift's price of 60 bound diamonds is shown as the button title.
            Assert.Equal("60", buy.title);

            // 没有绑钻、也没有钻石可补：只提示
            Assert.True(Stage.inst.SimulateClick(buy));
            // Next returning null means the click sent no request.
            Assert.Null(GameHarness.Next());
            UIMgr.Instance.HidePanel(UIDefine.TipsItemView);
            var bind = new ObjProperty { ObjID = World.HeroId }; // 服务器改主角的绑钻
            // The bound-diamond prop id comes from Constant.MoneyType; 100 covers the price of 60.
            bind.Objprops.Add(new PerProperty { ProperCode = Constant.MoneyType.BindDiamond.PropId, IntValue = 100 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, bind);
            Assert.True(Stage.inst.SimulateClick(buy));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_BUY_DISCOUNT_GIFT, DiscountGiftBuyAck.Parser).Id);
            UIMgr.Instance.HidePanel(UIDefine.RechargeActivityView);
            GameHarness.Frame();
            // The page is a child of the recharge activity panel, so it is no longer visible one
            // frame after that panel is hidden.
            Assert.False(page.visible);
        }
    }
}

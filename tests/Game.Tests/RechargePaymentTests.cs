/*
 * Drives the store's recharge tab end to end: it enters the world, opens the shop from the main
 * menu, switches to the recharge page and clicks the first diamond gear. The click is made with
 * the editor flag off and SDK login on, so the payment path runs. A handler on
 * SDKManager.OnPayCall_cb records what the payment callback reports. The test then checks that
 * only "Unpaid" arrived, that no client message was queued, and that the diamond count is still
 * zero.
 */
using System;
using FairyGUI;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 充值（任务 60）：商城充值页列出钻石档位，点一档经 ToolManager.Recharge 到 SDKManager.Payment；计费替身答未支付，
    /// SDKManager 把未支付交给它的支付回调（SDKListener.PayCB），不发任何请求，钻石不变。
    /// </summary>
    public class RechargePaymentTests : IDisposable
    {
        /// <summary>
        /// Runs after each test and pairs with the World.Enter call at the start of the test.
        /// </summary>
        public void Dispose() => World.Leave();

        [Fact]
        public void RechargeGearGoesToThePaymentAndStaysUnpaid()
        {
            MainView main = World.Enter(10);
            GlobalVar.serverInfo = new ServerInfo { serverId = 1, showName = "s1" };
            // 主界面菜单的商城（FunctionUnlockDB 3299），点充值页签（页 2）
            BagTests.OpenFromMenu(main, EnumFunctionId.SHOP);
            var mid = new MidStoreView(UIMgr.Instance.GetPanel(UIDefine.StoreView.name).view);
            Assert.True(Stage.inst.SimulateClick(mid.list_tab.GetChild("tabRecharge")));
            Assert.Equal(2, mid.ctPage.selectedIndex);
            GList charges = mid.pageRecharge.GetChild("list_charge").asList;
            Assert.Equal(2, charges.numItems); // RechargeDB 的两个钻石档（安卓与双端渠道）
            Assert.Equal(GlobalVar.MONEY_SYMBOL + "6", charges.GetChildAt(0).asCom.GetChild("charge_btn").asCom.GetChild("price").text);
            // Drain discards the messages sent while opening the store, so the later
            // GameHarness.Next check sees only what the gear click might send.
            GameHarness.Drain();

            // 设备上登录过 SDK 时才调起支付（编辑器里不调）
            var results = new System.Collections.Generic.List<string>();
            Action<string> paid = results.Add;
            SDK.SDKManager.Instance.OnPayCall_cb += paid;
            // The prior login flag is saved so the finally block can restore it. The editor flag
            // and the callback subscription are also undone there, even when the click assertion
            // fails.
            bool sdkLogin = GlobalVar.isSDKLogin;
            try
            {
                Application.SetEditorForTest(false);
                GlobalVar.isSDKLogin = true;
                Assert.True(Stage.inst.SimulateClick(charges.GetChildAt(0).asCom.GetChild("charge_btn")));
            }
            finally
            {
                Application.SetEditorForTest(true);
                GlobalVar.isSDKLogin = sdkLogin;
                SDK.SDKManager.Instance.OnPayCall_cb -= paid;
            }
            Assert.Equal(new[] { "Unpaid" }, results);
            Assert.Null(GameHarness.Next());
            Assert.Equal(0, Singleton<ItemModel>.Instance.GetItemCount(Constant.MoneyType.Diamond.ItemId));
            UIMgr.Instance.HidePanel(UIDefine.StoreView);
            GameHarness.Frame();
        }
    }
}

/*
 * Checks the game-box and cloud-phone panels, both opened from the main view's right-side menu.
 * The player enters with a weekly run count and a recharge total. These two values decide the gift
 * progress bar, which gift can be claimed, and which cloud-phone grade is requested. Each panel is
 * hidden and one frame is run before the next one opens.
 */
using System.Text;
using FairyGUI;
using Google.Protobuf;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 游戏盒与云手机特权（任务 69）：游戏盒界面、云手机界面由主界面右侧菜单的游戏盒子、云手机（FunctionUnlockDB 3193、3195）打开，礼包页按 SpecialEventsGameBoxDB 列出礼包，进度够的礼包领取发出请求；
    /// 云手机界面按累计充值为够档的档位请求兑换码，两档都列出。
    /// </summary>
    public class BoxAppTests : System.IDisposable
    {
        public void Dispose() => World.Leave();
        [Fact]
        public void GameBoxGiftsAndCloudPhoneCodes()
        {
            // 本周在盒子里运行了 3 次（Attr_GameBoxWeekData），累计充值 100
            string week = Encoding.UTF8.GetString(new GameBoxWeekData { RunAccount = 3 }.ToByteArray());
            // The week data is protobuf bytes carried as a UTF-8 string, because the property is
            // handed over as a string value.
            MainView main = World.Enter(10, (PropCode.Attr_GameBoxWeekData, week), (PropCode.Attr_RechargeTotalRMB, 100));
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.BoxAppBuff); // 右侧菜单的游戏盒子
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.BoxAppView));
            var mid = new MidBoxAppView(UIMgr.Instance.GetPanel(UIDefine.BoxAppView.name).view);
            // 点礼包页签（页签列表在包里跟着 ctPage：第 1 页）
            Assert.True(Stage.inst.SimulateClick(mid.list_tab.GetChild("gift")));
            Assert.Equal(1, mid.ctPage.selectedIndex);
            GList gifts = mid.gift.GetChild("list").asList;
            Assert.Equal(4, gifts.numItems);
            GComponent weekly3 = gifts.GetChildAt(2).asCom;
            // The bar value 3 is the RunAccount set in the week data.
            Assert.Equal(3, weekly3.GetChild("bar").asProgress.value);
            Assert.True(Stage.inst.SimulateClick(weekly3.GetChild("btnGet")));
            GameBoxGetOpt req = GameHarness.Expect(ClientCmdDef.C_GAMEBOX_OPT, GameBoxGetOpt.Parser);
            Assert.Equal(1, req.Opt);
            // Gift id 3 is the third row (index 2), the one clicked above.
            Assert.Equal(3u, req.GiftID);
            UIMgr.Instance.HidePanel(UIDefine.BoxAppView);
            // Running a frame lets the hide take effect before the cloud-phone panel is opened.
            GameHarness.Frame();

            BagTests.OpenFromMenu(main, EnumFunctionId.BoxAppPhone); // 右侧菜单的云手机
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.CloudPhoneView));
            // With a recharge total of 100, grade 68 is the only code request sent when the panel
            // opens.
            Assert.Equal(68u, GameHarness.Expect(ClientCmdDef.C_CLOUD_MOBILE_CODE, CloudMobileCode.Parser).GradeID);
            Assert.Null(GameHarness.Next()); // 128 档未到
            var phone = new MidCloudPhoneView(UIMgr.Instance.GetPanel(UIDefine.CloudPhoneView.name).view);
            // Both grades are listed even though only one was requested.
            Assert.Equal(2, phone.infos.numItems);
            UIMgr.Instance.HidePanel(UIDefine.CloudPhoneView);
            GameHarness.Frame();
        }
    }
}

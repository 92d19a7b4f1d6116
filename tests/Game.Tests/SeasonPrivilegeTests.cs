/*
 * Walks the season privilege panel through its unbought and bought states, then the reward claim,
 * the buff panel and the idle-reward claim. A pushed SeasonPrivilegeInfo listing privilege 3201
 * moves ctHasBuy from 0 to 1. After that, the same btnBuy sends a GetReward request instead of a
 * purchase. The idle-reward steps run inside GameHarness.Clean and hide their own panel before
 * leaving.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 赛季特权（任务 64）：主界面赛季特权按钮的跳转打开本赛季的特权（SeasonPrivilegeDB），未购时按钮显示充值价；服务器推来
    /// 已购后领取奖励发出请求；挂机奖励按 HangingRewardDB 列出可选的奖励，选一件领取；增益按钮打开赛季特权增益界面。
    /// </summary>
    public class SeasonPrivilegeTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void SeasonPrivilegeBuyStateRewardAndBuff()
        {
            MainView main = World.Enter(10);
            GameHarness.Drain();

            // 主界面赛季特权按钮（FunctionUnlockDB 3311 → 跳转 3311）
            BagTests.OpenFromMenu(main, EnumFunctionId.SeasonPrivilege);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.SeasonPrivilegeView));
            var mid = new MidSeasonPrivilegeView(UIMgr.Instance.GetPanel(UIDefine.SeasonPrivilegeView.name).view);
            Assert.Equal("1", mid.txtSeason.text);
            // In the unbought state, ctHasBuy is 0 and the button title is the money symbol
            // followed by the price 98.
            Assert.Equal(0, mid.ctHasBuy.selectedIndex);
            Assert.Equal(GlobalVar.MONEY_SYMBOL + "98", mid.btnBuy.title);

            var info = new SeasonPrivilegeInfo { HangingRewardTime = (uint)(TimeManager.Instance.ServerTimeSecInt - 2 * 3600) }; // 上次领挂机奖励在两小时前
            info.PrivilegeList.Add(3201u);
            GameHarness.Push(ServerCmdDef.S_SEASON_PRIVILEGE_INFO, info);
            Assert.Equal(1, mid.ctHasBuy.selectedIndex);
            Assert.True(Stage.inst.SimulateClick(mid.btnBuy));
            SeasonPrivilegeOpt req = GameHarness.Expect(ClientCmdDef.C_SEASON_PRIVILEGE_OPT_REQ, SeasonPrivilegeOpt.Parser);
            // The request carries privilege id 3201, the one listed in the pushed info.
            Assert.Equal((uint)SeasonPrivilegeOptType.GetReward, req.Type);
            Assert.Equal(3201u, req.Id);

            Assert.True(Stage.inst.SimulateClick(mid.btnItem_5));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.SeasonPrivilegeBuffView));
            UIMgr.Instance.HidePanel(UIDefine.SeasonPrivilegeBuffView);
            // One frame lets the buff panel finish hiding before the next button is clicked.
            GameHarness.Frame();
            // 挂机奖励：本赛季阶段的 HangingRewardDB 组里到了等级的一档，选一件、确定、领取
            GameHarness.Clean(() =>
            {
                Assert.True(Stage.inst.SimulateClick(mid.btnItem_2));
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.SeasonPrivilegeACView));
                var ac = new MidSeasonPrivilegeACView(UIMgr.Instance.GetPanel(UIDefine.SeasonPrivilegeACView.name).view);
                // HangingRewardTime was set 7200 seconds before server time, which is shown as 2
                // accumulated hours.
                Assert.Equal("已累计2小时", ac.txtTime.text);
                Assert.True(Stage.inst.SimulateClick(ac.btnSelect));
                // ctState goes 0 → 1 after btnSelect and 1 → 2 after the first confirm. Only the
                // second confirm sends the claim.
                Assert.Equal(1, ac.ctState.selectedIndex);
                Assert.Equal(2, ac.listItem.numItems);
                Assert.Equal("经验药水", ac.listItem.GetChildAt(1).asButton.title);
                Assert.True(Stage.inst.SimulateClick(ac.listItem.GetChildAt(1)));
                Assert.True(Stage.inst.SimulateClick(ac.btnConfirm));
                Assert.Equal(2, ac.ctState.selectedIndex);
                Assert.True(Stage.inst.SimulateClick(ac.btnConfirm));
                SeasonPrivilegeOpt claim = GameHarness.Expect(ClientCmdDef.C_SEASON_PRIVILEGE_OPT_REQ, SeasonPrivilegeOpt.Parser);
                // ItemIdx 10002 is the choice made at list index 1. It is checked together with
                // the type and privilege id as one tuple.
                Assert.Equal(((uint)SeasonPrivilegeOptType.GetACItems, 3201u, 10002u), (claim.Type, claim.Id, claim.ItemIdx));
                UIMgr.Instance.HidePanel(UIDefine.SeasonPrivilegeACView);
            });
            UIMgr.Instance.HidePanel(UIDefine.SeasonPrivilegeView);
            GameHarness.Frame();
        }
    }
}

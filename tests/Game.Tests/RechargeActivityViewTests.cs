using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 充值活动（任务 61）的界面：主界面按钮的跳转打开首充，按 RechargeFirstDB 列出每天的奖励；服务器推来首充状态，
    /// 领取当天奖励发出请求，回推后翻到下一天。
    /// </summary>
    public class RechargeActivityViewTests
    {
        [Fact]
        public void FirstChargeClaimsADay()
        {
            GameHarness.EnterGame();
            Singleton<RechargeModule>.Instance.Startup();
            GameHarness.Push(ServerCmdDef.S_SERVER_TIME_ACK, new ServerTime { Time = (ulong)System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }); // 登录时的服务器时间
            GameHarness.Hero(7921, (PropCode.Attr_Level, 10), (PropCode.Attr_Job, 1));
            // 已首充（今天），三天的奖励都可领
            var state = new FirstChargeDirPurDate { Firstdate = (uint)TimeManager.Instance.ServerTimeSecInt - 10 };
            for (int day = 1; day <= 3; day++)
            {
                state.List.Add(new FirstChargeDirPur { Gears = day, State = 1 });
            }
            GameHarness.Push(ServerCmdDef.S_FIRST_CHARGE_REWARD_STATE, state);
            Singleton<FunOpenManager>.Instance.UpdateAllFunOpenInfo();
            GameHarness.Drain();

            // 主界面首充按钮（FunctionUnlockDB 3257 → 跳转 2020）
            Assert.True(Singleton<InterfaceJumpManager>.Instance.JumpInterface(2020));
            GameHarness.Frame();
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.FirstChargeView));
            var mid = new TALNEZOGame.MidFirstChargeView(UIMgr.Instance.GetPanel(UIDefine.FirstChargeView.name).view);
            Assert.Equal(0, mid.DayIndex.selectedIndex);
            Assert.Equal(1, mid.IsBuy.selectedIndex);
            Assert.Equal(3, mid.RewardItemList.numItems); // 职业武器与两样奖励

            Assert.True(Stage.inst.SimulateClick(mid.BtnBuy));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_FIRST_CHARGE_REWARD, FirstChargeDirPur.Parser).Gears);
            state.List[0].State = 2;
            GameHarness.Push(ServerCmdDef.S_FIRST_CHARGE_REWARD_STATE, state);
            Assert.Equal(1, mid.DayIndex.selectedIndex);

            UIMgr.Instance.HidePanel(UIDefine.FirstChargeView);
            GameHarness.Frame();
        }
    }
}

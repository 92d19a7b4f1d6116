using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 特权（任务 62）：主界面特权按钮的跳转打开特权界面，按 PrivilegeV3DB 一档一页；已有的特权可领礼包（发出请求），
    /// 翻到下一档显示它的充值价；增益界面列出当前与下一档的增益，点下一档回到特权界面的那一页。
    /// </summary>
    public class PrivilegeTests
    {
        [Fact]
        public void PrivilegeTiersPrizeAndBuff()
        {
            GameHarness.EnterGame();
            Singleton<RechargeModule>.Instance.Startup();
            GameHarness.Hero(7401, (PropCode.Attr_Level, 10));
            var held = new PrivilegeList();
            held.Lst.Add(new PrivilegeInfo { Id = 3101 });
            GameHarness.Push(ServerCmdDef.S_PRIVILEGE_LIST, held);
            GameHarness.Drain();

            // 主界面特权按钮（FunctionUnlockDB 3185 → 跳转 3185）
            Assert.True(Singleton<InterfaceJumpManager>.Instance.JumpInterface(3185));
            GameHarness.Frame();
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.PrivilegeView));
            var mid = new MidPrivilegeView(UIMgr.Instance.GetPanel(UIDefine.PrivilegeView.name).view);
            Assert.Equal(0, mid.cPrivilegeLevel.selectedIndex);
            Assert.Equal((int)PRIVILEGECMD.STATE_NOT_GOT_AWARD, mid.cIsGeted.selectedIndex);
            Assert.True(Stage.inst.SimulateClick(mid.getBtn));
            Assert.Equal(3101, GameHarness.Expect(ClientCmdDef.C_PRIVILEGE_GETPRIZE_REQ, PriVilegeGetPrize.Parser).Id);

            Assert.True(Stage.inst.SimulateClick(mid.btnRight));
            Assert.Equal(1, mid.cPrivilegeLevel.selectedIndex);
            Assert.Equal((int)PRIVILEGECMD.STATE_LIMIT, mid.cIsGeted.selectedIndex);
            Assert.Equal(GlobalVar.MONEY_SYMBOL + "68 特权二", mid.textPriviegeName.text);

            // 增益：当前一档与下一档
            Assert.True(Stage.inst.SimulateClick(mid.btnBuff));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.PrivilegeBuffView));
            var buff = new MidPrivilegeBuffView(UIMgr.Instance.GetPanel(UIDefine.PrivilegeBuffView.name).view);
            Assert.Equal(2, buff.listBuff.numItems);
            GComponent next = buff.listBuff.GetChildAt(1).asCom;
            Assert.Equal(1, next.GetController("cLevel").selectedIndex); // 特权二
            Assert.True(next.GetChild("listDesc").asList.numItems > 3);
            Assert.True(Stage.inst.SimulateClick(next.GetChild("btnNext")));
            Assert.Equal(1, mid.cPrivilegeLevel.selectedIndex);
            UIMgr.Instance.HidePanel(UIDefine.PrivilegeBuffView);
            UIMgr.Instance.HidePanel(UIDefine.PrivilegeView);
            GameHarness.Frame();
        }
    }
}

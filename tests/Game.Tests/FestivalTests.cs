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
    /// </summary>
    public class FestivalTests
    {
        [Fact]
        public void FestivalTabsAndDailyGift()
        {
            GameHarness.EnterGame();
            Singleton<FestivalActivityModule>.Instance.Startup();
            GameHarness.Hero(7501, (PropCode.Attr_Level, 10));
            Singleton<FunOpenManager>.Instance.UpdateAllFunOpenInfo(); // 如收到主角数据时（CharModule.OnHeroData）
            Assert.Same(UIDefine.FestivalRechargeDrawView, Singleton<FestivalActivityModel>.Instance.dictSubViewType[EnumFunctionId.FestivalActivityDraw]);
            GameHarness.Drain();

            // 主界面节日活动按钮（FunctionUnlockDB 3209 → 跳转 2018）
            Assert.True(Singleton<InterfaceJumpManager>.Instance.JumpInterface(2018));
            GameHarness.Frame();
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.FestivalActivityView));
            var mid = new TALNEZOGame.MidFestivalActivityView(UIMgr.Instance.GetPanel(UIDefine.FestivalActivityView.name).view);
            Assert.Equal(1, mid.listTab.numItems);
            Assert.Equal(EnumFunctionId.FestivalDailyGift, (EnumFunctionId)mid.listTab.GetChildAt(0).data);
            UIPanelBase page = UIMgr.Instance.GetPanel(UIDefine.FestivalDailyGiftView.name);
            Assert.True(page.visible);
            GList gifts = page.view.GetChild("listGift").asList;
            Assert.Equal(2, gifts.numItems);

            GComponent free = gifts.GetChildAt(0).asCom;
            Assert.Equal(0, free.GetController("cGet").selectedIndex);
            Assert.True(Stage.inst.SimulateClick(free.GetChild("btnBuy")));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_DAILY_GIFT_V2_REWARD, DailyGifts.Parser).Gears);
            GameHarness.Push(ServerCmdDef.S_DAILY_GIFT_V2_ACK, new DailyGifts { Ret = 0, Gears = 1 });
            Assert.Equal(1, gifts.GetChildAt(0).asCom.GetController("cGet").selectedIndex);

            UIMgr.Instance.HidePanel(UIDefine.FestivalActivityView);
            GameHarness.Frame();
            Assert.False(page.visible);
        }
    }
}

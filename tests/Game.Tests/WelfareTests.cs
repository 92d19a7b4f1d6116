/*
 * Exercises the welfare panel. Server lists are pushed through GameHarness, the panel is opened
 * from the main menu, and clicks on its pages are checked against the requests sent and the status
 * controllers of list items. OpenWelfare is the shared entry point; it returns a MidSignView
 * because the sign-in page is the one visible on open, and a fresh one is needed after each
 * reopen. Each test hides WelfareView or RewardRecoveryView and runs a frame at the end, so the
 * next test starts with it closed. The phone test reads the issued verification code through
 * GameHarness.Center and types it into the input.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 福利（任务 68）：福利界面经功能跳转打开在签到页，按本月的签到表列出每天；点今天发出签到，回包后这天记为已签；
    /// 关上福利界面后签到页的监听随之移除，新的签到列表到来不再刷新它；再打开时按新列表显示。
    /// 在线、等级、微信、积分礼包页按它们的表与服务器的数据列出奖励；在线够了的一档可领，发出领取，服务器记下后显示已领。
    /// 奖励找回按服务器的可找回列表与 RewardRetrievalDB 列出，免费找回发出请求，找回完的一项移走；钻石不够时付费找回只提示。
    /// </summary>
    public class WelfareTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        /// <summary>
        /// Asserts that both the panel and its sign page are visible before wrapping the sign
        /// page's view, so a caller that gets a result can index dayList right away.
        /// </summary>
        private static MidSignView OpenWelfare(MainView main)
        {
            // 主界面的福利按钮（FunctionUnlockDB 3201 → 跳转 2040：WelfareView，1 级）
            BagTests.OpenFromMenu(main, EnumFunctionId.Fuli);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.WelfareView));
            UIPanelBase sign = UIMgr.Instance.GetPanel(UIDefine.SignView.name);
            Assert.True(sign.visible);
            return new MidSignView(sign.view);
        }

        [Fact]
        public void BindPhoneThroughTheSdkWebApi()
        {
            // 登录时 LoginModule 查询是否已绑定手机（SDK 网页接口替身答未绑定，不再 404）
            GameHarness.ToLoginView();
            // HasBindPhone is read right after reaching the login view, before entering the world.
            Assert.False(MonoSingleton<LoginModule>.Instance.HasBindPhone);
            // 上一个测试的网关连接关掉之后再进游戏
            Assert.True(GameHarness.RunUntil(() => !HallConnector.Instance.isTcpNetworkConnected()));
            MainView main = World.Enter(10);
            GameHarness.Drain();

            OpenWelfare(main);
            Assert.True(Stage.inst.SimulateClick(new MidWelfareView(UIMgr.Instance.GetPanel(UIDefine.WelfareView.name).view).Welfare.GetChild("tagList").asList.GetChild("bindPhone"))); // 绑定手机页签（功能 3276 开放）
            GameHarness.Frame();
            var mid = new MidWelfareBindPhoneView(UIMgr.Instance.GetPanel(UIDefine.WelfareBindPhoneView.name).view);
            const string phone = "13800000000";
            mid.inputPhoneNum.SimulateInput(phone);
            Assert.True(Stage.inst.SimulateClick(mid.btnGetCode));
            // The code exists only after the center has issued it for this number, so the wait is
            // on that lookup rather than on the UI.
            Assert.True(GameHarness.RunUntil(() => GameHarness.Center.Phones.Code(phone) != null));
            Assert.False(mid.btnGetCode.touchable); // 60 秒倒计时

            // 验证码不对：不绑定；对了：绑定，向游戏服请求绑定奖励，按钮变为已绑定
            mid.inputCode.SimulateInput("000000" == GameHarness.Center.Phones.Code(phone) ? "111111" : "000000");
            Assert.True(Stage.inst.SimulateClick(mid.btnBind));
            // One second passes with nothing expected; the bind button still being enabled shows
            // that the wrong code did not bind.
            GameHarness.RunUntil(() => false, 1);
            Assert.True(mid.btnBind.enabled);
            mid.inputCode.SimulateInput(GameHarness.Center.Phones.Code(phone));
            Assert.True(Stage.inst.SimulateClick(mid.btnBind));
            // The correct code disables the bind button, and the reward request that follows
            // carries 1.
            Assert.True(GameHarness.RunUntil(() => !mid.btnBind.enabled));
            Assert.Equal(1u, GameHarness.Expect(ClientCmdDef.C_GETONETIMEREWARD, UINT_32.Parser).Uint32Value);
            UIMgr.Instance.HidePanel(UIDefine.WelfareView);
            GameHarness.Frame();
        }

        [Fact]
        public void SignInCloseAndSignInAgain()
        {
            MainView main = World.Enter(10);
            // FromUnixTimeMilliseconds followed by ToOffset(+8 h) gives the day of the month in
            // UTC+8. Day 5, for example, maps to dayList index 4, which is why items are read at
            // today - 1.
            int today = System.DateTimeOffset.FromUnixTimeMilliseconds((long)GameHarness.ServerNowMs).ToOffset(System.TimeSpan.FromHours(8)).Day; // 测试服务器的钟（东八区）的今天
            var list = new ALLEverydaySignInfo();
            // Only day 1 is signed in the first list, so day 2 counts as missed (index 1) and
            // today as signable (index 2).
            list.Daysignlist.Add(new EverydaySignInfo { Day = 1 });
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_LIST, list);
            GameHarness.Drain();

            MidSignView mid = OpenWelfare(main);
            Assert.Equal(31, mid.dayList.numItems); // DailyAttendanceDB 十二月的 31 天
            Assert.Equal(5, mid.rewardList.numItems);
            Assert.Equal(0, mid.dayList.GetChildAt(0).asCom.GetController("signStatus").selectedIndex); // 1 日已签
            Assert.Equal(1, mid.dayList.GetChildAt(1).asCom.GetController("signStatus").selectedIndex); // 2 日漏签
            GComponent todayItem = mid.dayList.GetChildAt(today - 1).asCom;
            Assert.Equal(2, todayItem.GetController("signStatus").selectedIndex);
            Assert.True(Stage.inst.SimulateClick(todayItem));
            EverydaySign req = GameHarness.Expect(ClientCmdDef.C_EVERYDAY_SIGN, EverydaySign.Parser);
            // The request names today's day with state 0. After the ack with Signack 1, the same
            // item reads 0, the signed state.
            Assert.Equal(today, req.Day);
            Assert.Equal(0, req.State);
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_ACK, new EverydaySign { Signack = 1, State = 0 });
            Assert.Equal(0, mid.dayList.GetChildAt(today - 1).asCom.GetController("signStatus").selectedIndex);

            // 关上：签到页一起隐藏，新列表（2 日补签了）不再刷新它
            UIMgr.Instance.HidePanel(UIDefine.WelfareView);
            GameHarness.Frame();
            Assert.False(UIMgr.Instance.GetPanel(UIDefine.SignView.name).visible);
            // The same message object is reused with days 2 and today added. The hidden page still
            // shows day 2 as missed (1), so no listener refreshed it.
            list.Daysignlist.Add(new EverydaySignInfo { Day = 2 });
            list.Daysignlist.Add(new EverydaySignInfo { Day = today });
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_LIST, list);
            Assert.Equal(1, mid.dayList.GetChildAt(1).asCom.GetController("signStatus").selectedIndex);

            // 再打开：按新列表
            mid = OpenWelfare(main);
            // Reopening reads the latest list: day 2 is now signed (0).
            Assert.Equal(0, mid.dayList.GetChildAt(1).asCom.GetController("signStatus").selectedIndex);
            // 补签过的 2 日按住 1 秒以上：不再弹出补签确认
            Assert.True(Stage.inst.SimulatePress(mid.dayList.GetChildAt(1)));
            // RunUntil with () => false only lets 1.5 seconds pass while the press is held.
            GameHarness.RunUntil(() => false, 1.5f);
            Stage.inst.SimulateRelease();
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView));
            // TipsItemView is hidden as well before WelfareView is closed.
            UIMgr.Instance.HidePanel(UIDefine.TipsItemView);
            UIMgr.Instance.HidePanel(UIDefine.WelfareView);
            GameHarness.Frame();
        }

        [Fact]
        public void WelfarePagesListTheirRewardsAndClaimOnlineTime()
        {
            // The login timestamp is 700 seconds before server now. The 10-minute tier needs 600
            // seconds and is met; the 1-hour tier needs 3600 and is not.
            int login = (int)(GameHarness.ServerNowMs / 1000) - 700; // 登录了 700 秒
            MainView main = World.Enter(10, (PropCode.Attr_LoginTimestamp, login));
            var levelGifts = new LevelGiftInfo();
            levelGifts.Levelgiftlist.Add(new LevelGifts { Level = 5 }); // 服务器：5 级礼包已领
            GameHarness.Push(ServerCmdDef.S_LEVEL_GIFT_INFO, levelGifts);
            GameHarness.Drain();
            OpenWelfare(main);
            // 在线与等级奖励的页签界面藏着（WelfareView.OnShow），这两页直接切 page 控制器；其余页点页签
            Controller page = new MidWelfareView(UIMgr.Instance.GetPanel(UIDefine.WelfareView.name).view).Welfare.GetController("page");

            // 在线奖励（OnlineTimeDB）：10 分钟的一档可领，1 小时的未到
            page.selectedIndex = (int)WelfareView.PageType.Online;
            GameHarness.Frame();
            GList online = UIMgr.Instance.GetPanel(UIDefine.OnlineRewardView.name).view.GetChild("listOnlineReward").asList;
            Assert.Equal(2, online.numItems);
            // Keeps running frames until tier 0 shows claimable (1), because the view only updates
            // once a second.
            Assert.True(GameHarness.RunFramesUntil(() => online.GetChildAt(0).asCom.GetController("claimStatus").selectedIndex == 1)); // 每秒刷新
            Assert.Equal(0, online.GetChildAt(1).asCom.GetController("claimStatus").selectedIndex);
            // SimulateClick returns false here because the button is hidden.
            Assert.False(Stage.inst.SimulateClick(online.GetChildAt(1).asCom.GetChild("btnReceive"))); // 未到的一档：领取按钮藏着
            Assert.True(Stage.inst.SimulateClick(online.GetChildAt(0).asCom.GetChild("btnReceive")));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_ONLINE_TIME_PRIZE, OnlinePrizeReq.Parser).Prizeid);
            // 服务器记下已领（主角的 Attr_OnlinePrizeCount）并回复：领过的排到后面
            World.Change((PropCode.Attr_LoginTimestamp, login), (PropCode.Attr_OnlinePrizeCount, "1:1"));
            GameHarness.Push(ServerCmdDef.S_ONLINE_TIME_RESULT, new OnlinePrizeReq { Prizeid = 1 });
            Assert.Equal(2, online.GetChildAt(1).asCom.GetController("claimStatus").selectedIndex);

            // 等级奖励（LevelGiftDB）：20 级未到在前，5 级已领在后
            page.selectedIndex = (int)WelfareView.PageType.Level;
            GameHarness.Frame();
            GList levels = UIMgr.Instance.GetPanel(UIDefine.LevelRewardView.name).view.GetChild("listLevelReward").asList;
            Assert.Equal(2, levels.numItems);
            Assert.Equal(1, levels.GetChildAt(0).asCom.GetController("Status").selectedIndex);
            Assert.Equal(2, levels.GetChildAt(1).asCom.GetController("Status").selectedIndex);

            // 微信好友与积分礼包（GlobalDB 的 WeChatAward、WeChatPointGift）
            GList tabs = new MidWelfareView(UIMgr.Instance.GetPanel(UIDefine.WelfareView.name).view).Welfare.GetChild("tagList").asList;
            Assert.True(Stage.inst.SimulateClick(tabs.GetChild("WeChat")));
            GameHarness.Frame();
            // Each tab click needs a frame before that page's list is read; both pages list two
            // rewards.
            Assert.Equal(2, UIMgr.Instance.GetPanel(UIDefine.WeChatView.name).view.GetChild("awards").asList.numItems);
            Assert.True(Stage.inst.SimulateClick(tabs.GetChild("PointGift")));
            GameHarness.Frame();
            Assert.Equal(2, UIMgr.Instance.GetPanel(UIDefine.PointGiftView.name).view.GetChild("listItems").asList.numItems);
            UIMgr.Instance.HidePanel(UIDefine.WelfareView);
            GameHarness.Frame();
        }

        /// <summary>等级奖励的领取回包：提示显示语言表里的文字，不是它的键。</summary>
        [Fact]
        public void LevelRewardReplyTipsTheLanguageText()
        {
            World.Enter(10);
            GameHarness.Push(ServerCmdDef.S_LEVEL_GIFT_ACK, new LevelGifts { Level = 5, Ret = 0 });
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonTipLineView), 100, 2));
            GComponent tips = UIMgr.Instance.GetPanel(UIDefine.CommonTipLineView.name).view;
            // Matches on the visible text rather than the key, and allows up to 600 frames so tips
            // queued earlier can show first.
            Assert.True(GameHarness.RunFramesUntil(() => System.Linq.Enumerable.Any(tips.GetChildren(), l => l.visible && l.text == "领取成功"), 600));
        }

        [Fact]
        public void RewardRecoveryFreeAndShortPurse()
        {
            MainView main = World.Enter(10);
            var list = new RewardRetrievalList { Level = 10 }; // 今天还没有免费找回过（GlobalDB：1-100 级每天 2 次）
            // Entry 1 has one retrieval left and entry 2 has two; only the first is retrieved for
            // free below.
            list.List.Add(new RewardRetrievalInfo { Id = 1, Num = 1 });
            list.List.Add(new RewardRetrievalInfo { Id = 2, Num = 2 });
            GameHarness.Push(ServerCmdDef.S_REWARD_RETRIEVAL_LIST, list);
            GameHarness.Drain();

            // 主界面菜单的奖励找回（FunctionUnlockDB 3304）
            BagTests.OpenFromMenu(main, EnumFunctionId.RewardRecovery);
            var mid = new MidRewardRecoveryView(UIMgr.Instance.GetPanel(UIDefine.RewardRecoveryView.name).view);
            Assert.Equal(2, mid.list.numItems);
            GComponent first = mid.list.GetChildAt(0).asCom;
            Assert.Equal("日常副本", first.GetChild("title").text);
            Assert.Equal(2, first.GetChild("itemList").asList.numItems);
            Assert.True(first.GetChild("btnFree").asCom.GetChild("redPoint").visible); // 有可找回的、还有免费次数：免费按钮的红点（RewardRecoveryModel 登记）

            // 第二项付费找回要 50 钻石，没有：只提示
            Assert.True(Stage.inst.SimulateClick(mid.list.GetChildAt(1).asCom.GetChild("btnPay")));
            // Paying needs 50 diamonds, which the hero lacks, so no request is sent. TipsItemView
            // is hidden before the next click.
            Assert.Null(GameHarness.Next());
            UIMgr.Instance.HidePanel(UIDefine.TipsItemView);
            Assert.True(Stage.inst.SimulateClick(first.GetChild("btnFree")));
            RewardRetrievalOpt req = GameHarness.Expect(ClientCmdDef.C_REWARD_RETRIEVAL_OPT, RewardRetrievalOpt.Parser);
            Assert.Equal((1, (int)RewardRecoveryOptType.Free), (req.Id, req.Type));
            // Num 0 means nothing is left to retrieve for entry 1, so the list drops from two rows
            // to one.
            GameHarness.Push(ServerCmdDef.S_REWARD_RETRIEVAL_OPT, new RewardRetrievalOpt { Id = 1, Num = 0, FreeNum = 1 });
            Assert.Equal(1, mid.list.numItems);
            UIMgr.Instance.HidePanel(UIDefine.RewardRecoveryView);
            GameHarness.Frame();
        }
    }
}

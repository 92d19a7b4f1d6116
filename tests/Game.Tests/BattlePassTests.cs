/*
 * Checks the battle pass and activity battle pass views against server pushes. Pass configs are
 * pushed inside World.Enter's callback, and progress data, bind diamonds and task progress are
 * pushed afterwards. Each test opens the views from the main menu, checks reward rows, red points
 * and controller states, reads requests with GameHarness.Expect, and pushes replies. Views are
 * hidden directly followed by one frame, and Dispose leaves the world after each test.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 战令（任务 63）：服务器推来战令配置与数据后，主界面战令按钮的跳转打开战令界面，按 PassRewardDB 列出各级奖励；
    /// 领取已到等级的普通奖励发出请求，回包后这级记为已领；买等级界面按级数算出经验与绑钻，确认发出购买经验。
    /// 活动战令同样由它的配置推送打开，它的任务界面按 ActivityPassTaskDB 列出任务，完成的领取发出请求。战令任务界面按 PassTaskDB 与服务器的任务进度列出每日与赛季任务，完成的领取发出请求，回包后记为已领。
    /// </summary>
    public class BattlePassTests : System.IDisposable
    {
        public void Dispose() => World.Leave();
        [Fact]
        public void PassRewardsClaimAndLevelBuy()
        {
            // 登录时网关在主角数据之前发来战令与活动战令的配置（功能开放按它们算），之后是进度
            MainView main = World.Enter(10, () =>
            {
                GameHarness.Push(ServerCmdDef.S_PASSPORT_CONFIG_NTF, new PassPortConfig { Id = 1 });
                GameHarness.Push(ServerCmdDef.S_PASSPORT_CONFIG_V2_NTF, new PassPortConfig { Id = 1 });
            });
            // The season pass is at level 2 with 200 exp and the activity pass at level 1 with 100
            // exp.
            GameHarness.Push(ServerCmdDef.S_PASSPORT_DATA_NTF, new PassPortData { Type = 1, Level = 2, Exp = 200 });
            var actData = new PassPortData { Type = 1, Level = 1, Exp = 100 };
            actData.Task.Add(new PassPortTaskData { Id = 1, Value = 3 }); // 活动任务：击败 3 个怪物，完成未领
            GameHarness.Push(ServerCmdDef.S_PASSPORT_DATA_V2_NTF, actData);
            var bind = new ObjProperty { ObjID = World.HeroId };
            // 5000 bind diamonds cover the 1000-diamond level purchase checked below.
            bind.Objprops.Add(new PerProperty { ProperCode = Constant.MoneyType.BindDiamond.PropId, IntValue = 5000 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, bind);
            GameHarness.Drain();

            // 主界面战令按钮（FunctionUnlockDB 3190 → 跳转 2003）
            BagTests.OpenFromMenu(main, EnumFunctionId.Pass);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.BattlePassView));
            var mid = new MidBattlePassView(UIMgr.Instance.GetPanel(UIDefine.BattlePassView.name).view);
            // Three reward rows; the first is level 1, already reached at level 2.
            Assert.Equal(3, mid.rewardList.numItems);
            Assert.Equal("2", mid.textBattlePassLevel.text);
            Assert.Equal(GlobalVar.MONEY_SYMBOL + "68", mid.btnBuyPass.GetChild("title").text); // RechargeId 的第二档

            GComponent row = mid.rewardList.GetChildAt(0).asCom;
            // The first row's status controller reads 1 before the claim and 2 after the reply,
            // which is re-read from the list once the push is done.
            Assert.Equal(1, row.GetController("cSimpleRewaredStatus").selectedIndex);
            Assert.True(mid.btnClaim.GetChild("redPoint").visible); // 有可领的等级奖励：领取按钮的红点（BattlePassModel 登记）
            Assert.True(mid.btnExp.GetChild("redPoint").visible); // 还没买高级战令：买经验按钮的红点
            Assert.True(Stage.inst.SimulateClick(row.GetChild("reward1")));
            PassPortGetReward req = GameHarness.Expect(ClientCmdDef.C_PASSPORT_GETREWARD_REQ, PassPortGetReward.Parser);
            // Clicking reward1 of row 0 asks for level 1 of type 1.
            Assert.Equal(1, req.Level);
            Assert.Equal(1, req.Type);
            GameHarness.Push(ServerCmdDef.S_PASSPORT_GETREWARD_ACK, new PassPortGetReward { Res = 0, Level = 1, Type = 1 });
            Assert.Equal(2, mid.rewardList.GetChildAt(0).asCom.GetController("cSimpleRewaredStatus").selectedIndex);

            // 买 1 级：到 3 级要 100 经验，每点 10 绑钻
            Assert.True(Stage.inst.SimulateClick(mid.btnExp));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LevelBuyView));
            var buy = new MidLevelBuyView(UIMgr.Instance.GetPanel(UIDefine.LevelBuyView.name).view);
            // 100 exp at 10 bind diamonds each gives 1000. The request carries the exp, not the
            // price, and the view closes on the click.
            Assert.Equal("1000", buy.btnPrice.text);
            Assert.True(Stage.inst.SimulateClick(buy.btnPrice));
            Assert.Equal(100, GameHarness.Expect(ClientCmdDef.C_PASSPORT_BUYEXP_REQ, PassPortBuyExp.Parser).Value);
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.LevelBuyView));
            UIMgr.Instance.HidePanel(UIDefine.BattlePassView);
            GameHarness.Frame();

            // 活动战令（3191 → 2001）
            BagTests.OpenFromMenu(main, EnumFunctionId.ActivityPass);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.ActivityBattlePassView));
            var act = new MidActivityBattlePassView(UIMgr.Instance.GetPanel(UIDefine.ActivityBattlePassView.name).view);
            Assert.Equal(3, act.rewardList.numItems);
            Assert.True(act.btnClaim.GetChild("redPoint").visible);
            Assert.True(act.btnExp.GetChild("redPoint").visible);
            // 活动战令的任务界面：ActivityPassTaskDB 活动 1 的每日与赛季任务，领完成的那个
            GameHarness.Clean(() =>
            {
                Assert.True(Stage.inst.SimulateClick(act.btnTask));
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.ActivityBattlePassMissionView));
                var missions = new MidActivityBattlePassMissionView(UIMgr.Instance.GetPanel(UIDefine.ActivityBattlePassMissionView.name).view);
                // Two daily tasks and one season task. The first daily row is task 1, done with
                // Value 3, so its status index is 2.
                Assert.Equal(2, missions.dailyContentList.numItems);
                Assert.Equal(1, missions.seasonContentList.numItems);
                GComponent done = missions.dailyContentList.GetChildAt(0).asCom;
                Assert.Equal(2, done.GetController("cTaskSatuts").selectedIndex);
                Assert.True(Stage.inst.SimulateClick(done.GetChild("btnGet")));
                // Activity tasks use the V2 request.
                Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_PASSPORT_GETTASKREWARD_V2_REQ, PassPortGetTaskReward.Parser).Taskid);
                UIMgr.Instance.HidePanel(UIDefine.ActivityBattlePassMissionView);
            });
            UIMgr.Instance.HidePanel(UIDefine.ActivityBattlePassView);
            GameHarness.Frame();
        }

        /// <summary>战令结束：开着的战令与活动战令收到 Id 0 的配置推送（没有开），红点照常重算，不出错。</summary>
        [Fact]
        public void PassClosingPushLeavesNoError()
        {
            World.Enter(10, () =>
            {
                GameHarness.Push(ServerCmdDef.S_PASSPORT_CONFIG_NTF, new PassPortConfig { Id = 1 });
                GameHarness.Push(ServerCmdDef.S_PASSPORT_CONFIG_V2_NTF, new PassPortConfig { Id = 1 });
            });
            GameHarness.Clean(() =>
            {
                // Id 0 in both configs closes the passes that Id 1 opened at login, so both open
                // checks below return false.
                GameHarness.Push(ServerCmdDef.S_PASSPORT_CONFIG_NTF, new PassPortConfig { Id = 0 });
                GameHarness.Push(ServerCmdDef.S_PASSPORT_CONFIG_V2_NTF, new PassPortConfig { Id = 0 });
            });
            Assert.False(BattlePassModel.Instance.IsSeasonBattlePassFuncOpen());
            Assert.False(BattlePassModel.Instance.IsActivityBattlePassFuncOpen());
        }

        /// <summary>买等级界面加到 2 级后服务器推来战令数据：级数回到 1，价格与买的经验也回到 1 级的。</summary>
        [Fact]
        public void LevelBuyFollowsTheCountAfterAPassRefresh()
        {
            // Level 1 with 100 exp: one level costs 100 × 10 = 1000 bind diamonds, and adding a
            // second level asks 200 exp, 2000 diamonds.
            MainView main = World.Enter(10, () => GameHarness.Push(ServerCmdDef.S_PASSPORT_CONFIG_NTF, new PassPortConfig { Id = 1 }));
            var data = new PassPortData { Type = 1, Level = 1, Exp = 100 };
            GameHarness.Push(ServerCmdDef.S_PASSPORT_DATA_NTF, data);
            World.Change(((PropCode)Constant.MoneyType.BindDiamond.PropId, 5000));
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.Pass);
            Assert.True(Stage.inst.SimulateClick(new MidBattlePassView(UIMgr.Instance.GetPanel(UIDefine.BattlePassView.name).view).btnExp));
            var buy = new MidLevelBuyView(UIMgr.Instance.GetPanel(UIDefine.LevelBuyView.name).view);
            Assert.True(Stage.inst.SimulateClick(buy.numControl.GetChild("btnAdd")));
            Assert.Equal("2000", buy.btnPrice.text); // 到 3 级要 200 经验
            // Pushing the same data again resets the count to 1, so the price returns to 1000 and
            // the request asks for 100 exp.
            GameHarness.Push(ServerCmdDef.S_PASSPORT_DATA_NTF, data);
            Assert.Equal("1000", buy.btnPrice.text);
            Assert.True(Stage.inst.SimulateClick(buy.btnPrice));
            Assert.Equal(100, GameHarness.Expect(ClientCmdDef.C_PASSPORT_BUYEXP_REQ, PassPortBuyExp.Parser).Value);
            UIMgr.Instance.HidePanel(UIDefine.BattlePassView);
            GameHarness.Frame();
        }

        [Fact]
        public void PassMissionsClaimADoneTask()
        {
            // Tasks 1 and 3 are complete and task 2 is not. By the list counts, 1 and 2 are daily
            // and 3 is a season task.
            var data = new PassPortData { Type = 1, Level = 1 };
            data.Task.Add(new PassPortTaskData { Id = 1, Value = 3 }); // 击败 3 个怪物：完成未领
            data.Task.Add(new PassPortTaskData { Id = 2, Value = 1 });
            data.Task.Add(new PassPortTaskData { Id = 3, Value = 7 }); // 登录 7 天（赛季任务）：完成未领
            // The data is built before entering but pushed after it; only the config goes inside
            // the login callback.
            MainView main = World.Enter(10, () => GameHarness.Push(ServerCmdDef.S_PASSPORT_CONFIG_NTF, new PassPortConfig { Id = 1 }));
            GameHarness.Push(ServerCmdDef.S_PASSPORT_DATA_NTF, data);
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.Pass);
            GButton btnTask = new MidBattlePassView(UIMgr.Instance.GetPanel(UIDefine.BattlePassView.name).view).btnTask;
            Assert.True(btnTask.GetChild("redPoint").visible); // 完成未领的每日任务：任务按钮与任务界面每日按钮的红点（BattlePassModel 登记）
            Assert.True(Stage.inst.SimulateClick(btnTask));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.BattlePassMissionView));
            var mid = new MidBattlePassMissionView(UIMgr.Instance.GetPanel(UIDefine.BattlePassMissionView.name).view);
            Assert.True(mid.btnList.GetChild("btnDaily").asCom.GetChild("redPoint").visible);
            Assert.True(mid.btnList.GetChild("btnSeason").asCom.GetChild("redPoint").visible);
            Assert.Equal(2, mid.dailyContentList.numItems);
            Assert.Equal(1, mid.seasonContentList.numItems);
            GComponent done = mid.dailyContentList.GetChildAt(0).asCom;
            Assert.Equal(2, done.GetController("cTaskSatuts").selectedIndex);
            // Status index 0 is not done. Its get button is hidden, so SimulateClick returns
            // false.
            Assert.Equal(0, mid.dailyContentList.GetChildAt(1).asCom.GetController("cTaskSatuts").selectedIndex);
            Assert.False(Stage.inst.SimulateClick(mid.dailyContentList.GetChildAt(1).asCom.GetChild("btnGet"))); // 未完成的：领取藏着
            Assert.True(Stage.inst.SimulateClick(done.GetChild("btnGet")));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_PASSPORT_GETTASKREWARD_REQ, PassPortGetTaskReward.Parser).Taskid);
            GameHarness.Push(ServerCmdDef.S_PASSPORT_GETTASKREWARD_ACK, new PassPortGetTaskReward { Res = 0, Taskid = 1, Level = 1, Exp = 100 });
            // With two daily rows, the claimed task 1 is now row 1 with status 3, and task 2 moves
            // up to row 0.
            Assert.Equal(3, mid.dailyContentList.GetChildAt(1).asCom.GetController("cTaskSatuts").selectedIndex); // 领过的排到后面
            UIMgr.Instance.HidePanel(UIDefine.BattlePassMissionView);
            UIMgr.Instance.HidePanel(UIDefine.BattlePassView);
            GameHarness.Frame();
        }
    }
}

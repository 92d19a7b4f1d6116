/*
 * Pushes riding server messages straight into RidingModel and checks its queries, then opens the
 * mount view for a player with no mounts. Order matters in the first test. The full data sets
 * mounts 1 and 2 with 2 as frequent, and a get-mounts message adds 5. Set-frequent acks then move,
 * keep and clear the frequent flag, and a final empty full data removes 5. The second test runs
 * inside GameHarness.Clean and checks the empty development page and the book tab.
 */
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>坐骑（任务 33）的规则：新得坐骑加入，设常用只留一只、失败的回包不改、取消记为否，新的全量数据替换已有坐骑。
    /// 坐骑界面、设常用与培养的请求、技能盘的上马在 GrowthTests（RidingMainAndTraining、RideFromTheSkillPad）。</summary>
    public class RidingTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void NewMountFrequentAcksAndFullDataReplace()
        {
            World.Enter();
            var riding = Singleton<RidingModel>.Instance;

            var all = new RidingData { BookLevel = 1 };
            all.RidingMap.Add(1, new OneRiding { Level = 2 });
            all.RidingMap.Add(2, new OneRiding { Level = 1 });
            all.FrequentlyUsed.Add(2);
            GameHarness.Push(ServerCmdDef.S_RIDING_ALL_DATA, all);
            GameHarness.Push(ServerCmdDef.S_RIDING_GET_MOUNTS, new RidingGetMounts { Id = 5, Data = new OneRiding { Level = 1 } });
            // Mount 5 was not in the full data, so finding it shows the get message adds to the
            // map rather than replacing it.
            Assert.NotNull(riding.GetCOneRiding(5));
            Assert.True(riding.CheckIsFrequentlyRiding(2));

            // Ret 0 with Opt 1 on mount 5 makes it frequent and drops mount 2, so only one
            // frequent mount is kept.
            GameHarness.Push(ServerCmdDef.S_RIDING_SET_FREQUENTLY_ACK, new RidingOpt { Ret = 0, Opt = 1, Id = 5 });
            Assert.True(riding.CheckIsFrequentlyRiding(5));
            Assert.False(riding.CheckIsFrequentlyRiding(2));
            // Ret 9 is nonzero, so this cancel ack changes nothing and mount 5 stays frequent.
            GameHarness.Push(ServerCmdDef.S_RIDING_SET_FREQUENTLY_ACK, new RidingOpt { Ret = 9, Opt = 2, Id = 5 });
            Assert.True(riding.CheckIsFrequentlyRiding(5));
            // The same cancel with Ret 0 now takes effect.
            GameHarness.Push(ServerCmdDef.S_RIDING_SET_FREQUENTLY_ACK, new RidingOpt { Ret = 0, Opt = 2, Id = 5 });
            Assert.False(riding.CheckIsFrequentlyRiding(5));

            // 新的全量数据替换旧的
            GameHarness.Push(ServerCmdDef.S_RIDING_ALL_DATA, new RidingData());
            // Mount 5 came from a separate get message, so its absence shows the full data does
            // not merge with mounts added earlier.
            Assert.Null(riding.GetCOneRiding(5));
        }

        /// <summary>没有坐骑的新玩家打开坐骑界面（主界面菜单的坐骑：FunctionUnlockDB 3305 → 跳转 2028）：培养页是空布局（ctrlType 0），只显示没有坐骑的提示，
        /// 要选中坐骑的培养、常用、飞行按钮不显示；图鉴页签列出 RidingDB 的坐骑；其间日志无错。</summary>
        [Fact]
        public void MountViewBookTabListsTheMounts()
        {
            MainView main = World.Enter(30);
            GameHarness.Push(ServerCmdDef.S_RIDING_ALL_DATA, new RidingData { BookLevel = 1 });
            GameHarness.Drain();

            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.Riding);
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.RidingMainView));
                var mid = new FairyGUI.MidRidingMainView(UIMgr.Instance.GetPanel(UIDefine.RidingMainView.name).view);
                var dev = new FairyGUI.MidRidingDevelopmentSubView(mid.ridingDevelopmentSubView);
                Assert.Equal(0, dev.ctrlType.selectedIndex);
                Assert.True(dev.textNoRiding.internalVisible);
                // SimulateClick returns false for these three buttons, which is how the test
                // checks they are not shown.
                Assert.False(FairyGUI.Stage.inst.SimulateClick(dev.btnTraining));
                Assert.False(FairyGUI.Stage.inst.SimulateClick(dev.btnSetDefault));
                Assert.False(FairyGUI.Stage.inst.SimulateClick(dev.btnOpt));
                Assert.True(FairyGUI.Stage.inst.SimulateClick(mid.list_tab.GetChild("tabBook")));
                // The book tab moves the page controller to index 1, and its list holds the two
                // RidingDB mounts even though none is owned.
                Assert.Equal(1, mid.ctPage.selectedIndex);
                Assert.Equal(2, new FairyGUI.MidRidingBookSubView(mid.ridingBookSubView).listItems.numItems);
                Assert.True(FairyGUI.Stage.inst.SimulateClick(mid.list_tab.GetChild("tabDevelopment")));
                UIMgr.Instance.HidePanel(UIDefine.RidingMainView);
            });
        }
    }
}

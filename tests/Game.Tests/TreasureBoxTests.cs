using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 宝箱工坊（任务 67）：主界面菜单的宝箱工坊打开工坊界面，按服务器的槽列表与 TreasureWorkshopDB 显示每个槽（开启中、空、
    /// 未到等级锁着）；等级不够的槽只提示；点空槽选背包里的宝箱放入，发出开始；服务器回推后槽排队，加速界面用加速道具发出加速。
    /// </summary>
    public class TreasureBoxTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void WorkshopPutsInABoxAndSpeedsUp() => GameHarness.Clean(() =>
        {
            MainView main = World.Enter(10);
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(941, 10801, 2)); // 青铜宝箱：开启 600 秒
            bag.PakageItem_.Add(BagTests.Item(942, TreasureBoxModule.TimeItem, 5)); // 加速道具：每个 600 秒
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            int now = TimeManager.Instance.ServerTimeSecInt;
            var slots = new TreasureWorkshopList();
            slots.List.Add(new TreasureWorkshopInfo { Id = 1, State = 2, ItemId = 10801, StartTime = now - 300, OpenTime = now + 300 });
            slots.List.Add(new TreasureWorkshopInfo { Id = 2, State = 1 });
            foreach (int id in new[] { 3, 4, 101, 102, 103, 104 })
            {
                slots.List.Add(new TreasureWorkshopInfo { Id = id });
            }
            GameHarness.Push(ServerCmdDef.S_MONSTER_INVADE_INFO, slots);
            GameHarness.Drain();
            Assert.True(RedManager.Instance.GetRedState(21)); // 背包里有宝箱（道具类型 7）又有空槽：工坊红点亮

            // 主界面菜单的宝箱工坊（FunctionUnlockDB 3212 → 跳转 2038）
            BagTests.OpenFromMenu(main, EnumFunctionId.TreasureBox);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TreasureBoxView));
            var mid = new MidTreasureBoxView(UIMgr.Instance.GetPanel(UIDefine.TreasureBoxView.name).view);
            GList boxes = mid.boxTab1.GetChild("boxList").asList;
            Assert.Equal(4, boxes.numItems);
            int[] states = new int[4];
            for (int i = 0; i < 4; i++)
            {
                states[i] = boxes.GetChildAt(i).asCom.GetController("boxState").selectedIndex;
            }
            Assert.Equal(new[] { TreasurState.LoadState, TreasurState.OpenedState, TreasurState.LockState, TreasurState.LockState }, states);

            // 第三个槽要 20 级：只提示
            Assert.True(Stage.inst.SimulateClick(boxes.GetChildAt(2)));
            Assert.Null(GameHarness.Next());

            // 点空槽：选宝箱放入
            Assert.True(Stage.inst.SimulateClick(boxes.GetChildAt(1)));
            Assert.True(mid.selectBox.visible);
            GList has = mid.selectBox.GetChild("hasBoxList").asList;
            Assert.Equal(1, has.numItems);
            // 选中的宝箱展开奖励预览：它的掉落组（道具 TypeValue 的 1，DropCommonDB）分两组，必得的一组（万分比）与按权重二选一的一组
            GList groups = has.GetChildAt(0).asCom.GetChild("rewardPreview").asCom.GetChild("rewardList").asList;
            Assert.Equal(2, groups.numItems);
            Assert.Equal("100%", groups.GetChildAt(0).asCom.GetChild("list").asList.GetChildAt(0).asCom.GetChild("rateText").text);
            GList second = groups.GetChildAt(1).asCom.GetChild("list").asList;
            Assert.Equal(new[] { "30%", "70%" }, new[] { second.GetChildAt(0).asCom.GetChild("rateText").text, second.GetChildAt(1).asCom.GetChild("rateText").text });
            // 宝箱的提示同样列出两组
            Assert.True(Stage.inst.SimulateClick(has.GetChildAt(0).asCom.GetChild("itemCom")));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TipsItemView));
            var tip = new MidTipsItemView(UIMgr.Instance.GetPanel(UIDefine.TipsItemView.name).view);
            Assert.Equal(2, tip.itemTip.GetChild("rewardPreview").asCom.GetChild("rewardList").asList.numItems);
            UIMgr.Instance.HidePanel(UIDefine.TipsItemView);
            Assert.True(Stage.inst.SimulateClick(mid.selectBox.GetChild("putInBtn")));
            TreasureWorkshopOpt put = GameHarness.Expect(ClientCmdDef.C_TREASURE_WORKSHOP_OPT, TreasureWorkshopOpt.Parser);
            Assert.Equal((EnumTreasorOp.InsertItem, 2, 941u), (put.Opt, put.Id, put.ObjID));

            // 服务器：宝箱在第二个槽排队
            GameHarness.Push(ServerCmdDef.S_MONSTER_INVADE_LIST, new TreasureWorkshopInfo { Id = 2, State = 3, ItemId = 10801 });
            Assert.Equal(TreasurState.Open, boxes.GetChildAt(1).asCom.GetController("boxState").selectedIndex);

            // 加速：默认用开启中那一箱要的个数
            Assert.True(Stage.inst.SimulateClick(mid.boxTab1.GetChild("speedBtn")));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TreasureBoxSpeedView));
            var speed = new MidTreasureBoxSpeedView(UIMgr.Instance.GetPanel(UIDefine.TreasureBoxSpeedView.name).view);
            Assert.True(Stage.inst.SimulateClick(speed.btnOk));
            TreasureWorkshopOpt req = GameHarness.Expect(ClientCmdDef.C_TREASURE_WORKSHOP_OPT, TreasureWorkshopOpt.Parser);
            Assert.Equal((EnumTreasorOp.Speed, 942u, 1u, 1), (req.Opt, req.ObjID, req.Num, req.Group));

            // 服务器：开启中的那箱开完了；工坊显示它待领，并向服务器刷新它的状态（操作 7）
            GameHarness.Push(ServerCmdDef.S_MONSTER_INVADE_LIST, new TreasureWorkshopInfo { Id = 1, State = 4, ItemId = 10801, StartTime = now - 300, OpenTime = now + 300 });
            Assert.Equal(TreasurState.GetReward, boxes.GetChildAt(0).asCom.GetController("boxState").selectedIndex);
            TreasureWorkshopOpt refresh = GameHarness.Expect(ClientCmdDef.C_TREASURE_WORKSHOP_OPT, TreasureWorkshopOpt.Parser);
            Assert.Equal((7, 1), (refresh.Opt, refresh.Id));
            UIMgr.Instance.HidePanel(UIDefine.TreasureBoxView);
            GameHarness.Frame();
        });
    }
}

/*
 * Drives the treasure box workshop from start to finish. Slot and bag messages are pushed first,
 * the view is opened from the main menu, and simulated clicks produce C_TREASURE_WORKSHOP_OPT
 * requests. Each request is read back with GameHarness.Expect, or shown to be absent when
 * GameHarness.Next returns null. Slot changes arrive one TreasureWorkshopInfo at a time, and the
 * tests compare each slot item's boxState controller with TreasurState values. Opt turns the next
 * workshop request into an (Opt, Id) pair, and DropRow builds DropCommonMeta rows from JSON so
 * DropCommonDao.IsConformJob can be called directly.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 宝箱工坊（任务 67）：主界面菜单的宝箱工坊打开工坊界面，按服务器登录时发的槽与 TreasureWorkshopDB 显示每个槽（可开、锁着）；
    /// 点可开的槽发出开槽；等级不够的槽只提示；点空槽选背包里的宝箱放入，发出开始；服务器回推后槽开启中，加速界面用加速道具发出加速。
    /// </summary>
    public class TreasureBoxTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void WorkshopPutsInABoxAndSpeedsUp()
        {
            // Level 10 matters: it is below the level 20 that the third slot needs, which is why
            // the later click on slot index 2 sends nothing.
            MainView main = World.Enter(10);
            // 网关登录时发的宝箱工坊的槽（如服务器替身按 servers.json 的 treasureWorkshop）：普通与特权各四个，都还没开
            var slots = new TreasureWorkshopList();
            foreach (int id in new[] { 1, 2, 3, 4, 101, 102, 103, 104 })
            {
                slots.List.Add(new TreasureWorkshopInfo { Id = id });
            }
            GameHarness.Push(ServerCmdDef.S_MONSTER_INVADE_INFO, slots);
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(941, 10801, 2)); // 青铜宝箱：开启 600 秒
            bag.PakageItem_.Add(BagTests.Item(942, TreasureBoxModule.TimeItem, 5)); // 加速道具：每个 600 秒
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            GameHarness.Drain();
            Assert.True(RedManager.Instance.GetRedState(21)); // 第一个槽可以开：工坊红点亮
            // Server time is read once and every later StartTime and OpenTime is built from it, so
            // OpenTime minus StartTime is exactly 600, the open time of box 10801.
            int now = TimeManager.Instance.ServerTimeSecInt;

            GameHarness.Clean(() =>
            {
                // 主界面菜单的宝箱工坊（FunctionUnlockDB 3212 → 跳转 2038）
                BagTests.OpenFromMenu(main, EnumFunctionId.TreasureBox);
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TreasureBoxView));
                var mid = new MidTreasureBoxView(UIMgr.Instance.GetPanel(UIDefine.TreasureBoxView.name).view);
                GList boxes = mid.boxTab1.GetChild("boxList").asList;
                Assert.Equal(4, boxes.numItems);
                Assert.Equal(4, mid.boxTab2.GetChild("boxList").asList.numItems);
                // Reads slot i's boxState controller. The clicks below send Id 1 for index 0, so
                // the item order in boxList follows the slot ids 1, 2, 3, 4.
                int State(int i) => boxes.GetChildAt(i).asCom.GetController("boxState").selectedIndex;
                // All eight slots arrive with state 0, yet only the first shows Wait; the push
                // below shows the next slot turning Wait once the one before it is opened.
                Assert.Equal(new[] { TreasurState.Wait, TreasurState.LockState, TreasurState.LockState, TreasurState.LockState }, new[] { State(0), State(1), State(2), State(3) });

                // 点第一个槽：开槽
                Assert.True(Stage.inst.SimulateClick(boxes.GetChildAt(0)));
                Assert.Equal((TreasurOp.Open, 1), Opt());
                GameHarness.Push(ServerCmdDef.S_MONSTER_INVADE_LIST, new TreasureWorkshopInfo { Id = 1, State = 1 });
                // After the server reports slot 1 with State 1, slot 0 shows opened, slot 1
                // becomes the next Wait, and slot 2 stays locked.
                Assert.Equal(new[] { TreasurState.OpenedState, TreasurState.Wait, TreasurState.LockState }, new[] { State(0), State(1), State(2) });

                // 第三个槽要 20 级：只提示
                Assert.True(Stage.inst.SimulateClick(boxes.GetChildAt(2)));
                Assert.Null(GameHarness.Next());

                // 点空槽：选宝箱放入
                Assert.True(Stage.inst.SimulateClick(boxes.GetChildAt(0)));
                Assert.True(mid.selectBox.visible);
                GList has = mid.selectBox.GetChild("hasBoxList").asList;
                // One entry although the bag holds two objects: only 941 is a box. Its count of 2
                // still gives a single entry, because the list has one entry per bag object, as
                // the second test's two objects of the same item show.
                Assert.Equal(1, has.numItems);
                // 选中的宝箱展开奖励预览：它的掉落组（道具 TypeValue 的 1，DropCommonDB）分两组，必得的一组（万分比）与按权重二选一的一组
                GList groups = has.GetChildAt(0).asCom.GetChild("rewardPreview").asCom.GetChild("rewardList").asList;
                Assert.Equal(2, groups.numItems);
                Assert.Equal("100%", groups.GetChildAt(0).asCom.GetChild("list").asList.GetChildAt(0).asCom.GetChild("rateText").text);
                GList second = groups.GetChildAt(1).asCom.GetChild("list").asList;
                // The weighted group splits 100% between its two rows (30% and 70%), while the
                // fixed group shows its single row at 100%.
                Assert.Equal(new[] { "30%", "70%" }, new[] { second.GetChildAt(0).asCom.GetChild("rateText").text, second.GetChildAt(1).asCom.GetChild("rateText").text });
                // 宝箱的提示同样列出两组
                Assert.True(Stage.inst.SimulateClick(has.GetChildAt(0).asCom.GetChild("itemCom")));
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TipsItemView));
                var tip = new MidTipsItemView(UIMgr.Instance.GetPanel(UIDefine.TipsItemView.name).view);
                Assert.Equal(2, tip.itemTip.GetChild("rewardPreview").asCom.GetChild("rewardList").asList.numItems);
                UIMgr.Instance.HidePanel(UIDefine.TipsItemView);
                Assert.True(Stage.inst.SimulateClick(mid.selectBox.GetChild("putInBtn")));
                TreasureWorkshopOpt put = GameHarness.Expect(ClientCmdDef.C_TREASURE_WORKSHOP_OPT, TreasureWorkshopOpt.Parser);
                // ObjID is the bag object id 941, not the item id 10801, together with the slot id
                // 1 of the empty opened slot.
                Assert.Equal((EnumTreasorOp.InsertItem, 1, 941u), (put.Opt, put.Id, put.ObjID));

                // 服务器：宝箱在第一个槽开启中
                GameHarness.Push(ServerCmdDef.S_MONSTER_INVADE_LIST, new TreasureWorkshopInfo { Id = 1, State = 2, ItemId = 10801, StartTime = now, OpenTime = now + 600 });
                // State 2 with an item and both times means the box is opening, and the slot shows
                // LoadState right after the push.
                Assert.Equal(TreasurState.LoadState, State(0));

                // 加速：默认用开启中那一箱要的个数
                Assert.True(Stage.inst.SimulateClick(mid.boxTab1.GetChild("speedBtn")));
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TreasureBoxSpeedView));
                var speed = new MidTreasureBoxSpeedView(UIMgr.Instance.GetPanel(UIDefine.TreasureBoxSpeedView.name).view);
                Assert.True(Stage.inst.SimulateClick(speed.btnOk));
                TreasureWorkshopOpt req = GameHarness.Expect(ClientCmdDef.C_TREASURE_WORKSHOP_OPT, TreasureWorkshopOpt.Parser);
                // ObjID 942 is the speed item's bag object. Num 1 is the count the opening box
                // needs: 600 seconds left divided by 600 seconds per item gives one item.
                Assert.Equal((EnumTreasorOp.Speed, 942u, 1u, 1), (req.Opt, req.ObjID, req.Num, req.Group));

                // 服务器：那箱开完了；工坊显示它待领，并向服务器刷新它的状态（操作 7）
                GameHarness.Push(ServerCmdDef.S_MONSTER_INVADE_LIST, new TreasureWorkshopInfo { Id = 1, State = 4, ItemId = 10801, StartTime = now, OpenTime = now + 600 });
                Assert.Equal(TreasurState.GetReward, State(0));
                // The client sends op 7 for slot 1 by itself, with no click, once the slot reports
                // State 4.
                Assert.Equal((7, 1), Opt());
                // Hiding the view and running one frame leaves no workshop panel open when the
                // next test starts.
                UIMgr.Instance.HidePanel(UIDefine.TreasureBoxView);
                GameHarness.Frame();
            });
        }

        /// <summary>放入后选框还开着（特权一排还有开着的空槽，但没有特权）：本排已没有空槽、背包里的宝箱少了一箱，再点放入只提示先选宝箱，不发请求；选了剩下的一箱也不放进特权一排。</summary>
        [Fact]
        public void PutInAgainAfterTheBoxListShrinks()
        {
            MainView main = World.Enter(10);
            var slots = new TreasureWorkshopList();
            foreach (int id in new[] { 1, 2, 3, 4, 101, 102, 103, 104 })
            {
                // Slots 1 and 101 arrive already opened (State 1) and all others closed, so each
                // row starts with exactly one empty opened slot.
                slots.List.Add(new TreasureWorkshopInfo { Id = id, State = id == 1 || id == 101 ? 1 : 0 });
            }
            GameHarness.Push(ServerCmdDef.S_MONSTER_INVADE_INFO, slots);
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(941, 10801, 1));
            // Two bag objects, 941 and 943, of the same box item with one unit each, so the select
            // list starts with two entries.
            bag.PakageItem_.Add(BagTests.Item(943, 10801, 1));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            int now = TimeManager.Instance.ServerTimeSecInt;

            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.TreasureBox);
                var mid = new MidTreasureBoxView(UIMgr.Instance.GetPanel(UIDefine.TreasureBoxView.name).view);
                GList has = mid.selectBox.GetChild("hasBoxList").asList;
                Assert.Equal(2, has.numItems);
                Assert.True(Stage.inst.SimulateClick(has.GetChildAt(1))); // 选列在最后的一箱
                Assert.True(Stage.inst.SimulateClick(mid.selectBox.GetChild("putInBtn")));
                TreasureWorkshopOpt put = GameHarness.Expect(ClientCmdDef.C_TREASURE_WORKSHOP_OPT, TreasureWorkshopOpt.Parser);
                Assert.Equal((EnumTreasorOp.InsertItem, 1), (put.Opt, put.Id));
                // The select box stays open after the put-in request; the rest of the test depends
                // on that.
                Assert.True(mid.selectBox.visible);

                // Deleting the bag object that was put in shrinks the list from two entries to
                // one. The slot update then leaves the first row with no empty opened slot, so
                // both conditions of the summary hold before the next click.
                GameHarness.Push(ServerCmdDef.S_DELETE_ITEM_ACK, new DeleteItem { ItemobjID = put.ObjID });
                GameHarness.Push(ServerCmdDef.S_MONSTER_INVADE_LIST, new TreasureWorkshopInfo { Id = 1, State = 2, ItemId = 10801, StartTime = now, OpenTime = now + 600 });
                Assert.Equal(1, has.numItems);
                Assert.True(Stage.inst.SimulateClick(mid.selectBox.GetChild("putInBtn")));
                // Next returning null shows that nothing was sent for the stale selection.
                Assert.Null(GameHarness.Next());
                // 选了剩下的一箱再放入：没有特权，特权一排的空槽不收
                Assert.True(Stage.inst.SimulateClick(has.GetChildAt(0)));
                Assert.True(Stage.inst.SimulateClick(mid.selectBox.GetChild("putInBtn")));
                // Still no request: the only empty opened slot left is 101 in the privilege row,
                // and this hero has no privilege.
                Assert.Null(GameHarness.Next());
                UIMgr.Instance.HidePanel(UIDefine.TreasureBoxView);
                GameHarness.Frame();
            });
        }

        /// <summary>掉落行的职业（宝箱奖励预览按它筛）：逗号分隔的几个职业里有主角的（1 狂战）就算；-1 是通用职业。</summary>
        [Fact]
        public void DropRowsForSeveralJobsOrEveryJob()
        {
            World.Enter(10);
            var dao = (DropCommonDao)Singleton<DaoManager>.Instance.GetDao(DBName.DropCommonDB);
            Assert.True(dao.IsConformJob(DropRow("3,1")));
            Assert.True(dao.IsConformJob(DropRow("-1")));
            Assert.False(dao.IsConformJob(DropRow("3,5")));
        }

        /// <summary>
        /// Builds a drop row from JSON through LitJson and DropCommonMeta.Init. Every field except
        /// Job is fixed, so the rows differ only in their job list.
        /// </summary>
        private static DropCommonMeta DropRow(string job)
        {
            var meta = new DropCommonMeta();
            meta.Init(LitJson.JsonMapper.ToObject("{\"UniqueID\":9,\"Id\":1,\"Index\":4,\"ItemId\":10001,\"Num\":1,\"Group\":2,\"Opp\":100,\"Job\":\"" + job + "\"}"));
            return meta;
        }

        /// <summary>
        /// Reads the next workshop request with Expect and returns only Opt and Id, so callers can
        /// compare against tuples such as (TreasurOp.Open, 1).
        /// </summary>
        private static (int, int) Opt()
        {
            TreasureWorkshopOpt req = GameHarness.Expect(ClientCmdDef.C_TREASURE_WORKSHOP_OPT, TreasureWorkshopOpt.Parser);
            return (req.Opt, req.Id);
        }
    }
}

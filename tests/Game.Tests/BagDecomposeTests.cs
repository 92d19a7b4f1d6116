/*
 * Covers three ways to split items: from the equipment tip, from the item tip, and from the
 * decompose view. Each split is confirmed by pushing SPLIT_ITEM_ACK and then TAKEBACK_ITEM for the
 * object, after which ItemModel no longer finds it. The second test checks that the auto-recycle
 * setting makes a round trip to the server and is stored. Both tests hide the panels they opened
 * and leave the world through BagTests.CloseView.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>背包分解（任务 20）：道具提示的分解确认后发出分解它；背包的分解按钮打开分解界面，点选可分解的道具列出分解所得，分解发出 SPLIT_ITEM；服务器答复、收回道具后背包里没有它了。</summary>
    public class BagDecomposeTests
    {
        [Fact]
        public void BagDecomposeViewResolvesTheChosenItems()
        {
            // One bag of four objects serves all three paths. Armor 824 and the stack 821 are
            // split from tips, and 823 is then the first entry left in the decompose view.
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40));
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(821, 10010, 3)); // 残破符石：分解得 2 个星辰石
            bag.PakageItem_.Add(BagTests.Item(822, 10001, 1));
            bag.PakageItem_.Add(BagTests.Item(823, 10010, 1));
            bag.PakageItem_.Add(BagTests.Item(824, 20002, 1)); // 布甲：套装 1，分解得 ItemDecomposeDB 的两样
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            BagTests.OpenFromMenu(main, EnumFunctionId.Bag);
            var page = new MidBagItemSubView(new MidBagView(UIMgr.Instance.GetPanel(UIDefine.BagView.name).view).pageBag);

            GameHarness.Clean(() =>
            {
                // 点布甲：装备提示的评分（AttributeScoreDB：物理防御 10 点 10 分），套装按钮展开两档套装属性；分解的确认列出两样所得，确认后发出分解它
                GObject armor = Enumerable.Range(0, page.list_item.numChildren).Select(page.list_item.GetChildAt)
                    .Single(c => (c.asCom.GetChild("com_item") as CommonItemCom).GetItemMeta()?.ItemIdx == 20002);
                Assert.True(Stage.inst.SimulateClick(armor));
                // The tip must be both registered as shown and visible, because it becomes visible
                // only after it has been positioned.
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsEquipView) && UIMgr.Instance.GetPanel(UIDefine.TipsEquipView.name).view.visible)); // 排好位置后显示
                var tips = new MidTipsEquipView(UIMgr.Instance.GetPanel(UIDefine.TipsEquipView.name).view);
                Assert.Equal("10", tips.rightEquipTip.GetChild("score").text);
                Assert.True(Stage.inst.SimulateClick(tips.rightSwitchBtn));
                Assert.Equal("布衣套装", tips.rightSuitInfo.GetChild("suitname").text);
                Assert.Equal(2, tips.rightSuitInfo.GetChild("proplist").asList.numItems);
                // The resolve button is in the right-hand tip. The confirm dialog's itemList shows
                // the two yields before OK is pressed.
                Assert.True(Stage.inst.SimulateClick(tips.rightEquipTip.GetChild("btnGroup").asCom.GetChild("btnlist").asCom.GetChild("btnResolve")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
                GComponent check = UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view;
                Assert.Equal(2, check.GetChild("itemList").asList.numItems);
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(check.GetChild("btnOk")));
                // SplitItem.List holds exactly one id, the armor's object id 824.
                Assert.Equal(new uint[] { 824 }, GameHarness.Expect(ClientCmdDef.SPLIT_ITEM, SplitItem.Parser).List);
                GameHarness.Push(ServerCmdDef.SPLIT_ITEM_ACK, new SplitItem { Result = 0 });
                // ParcelId 1 is the bag; after the take-back, TipsRewardView is hidden before the
                // next click.
                GameHarness.Push(ServerCmdDef.TAKEBACK_ITEM, new DeductItem { ParcelId = 1, ObjID = 824 });
                UIMgr.Instance.HidePanel(UIDefine.TipsRewardView);
            });

            // 点三个一堆的残破符石：道具提示的分解，确认后发出分解它（SPLIT_ITEM），服务器收回后背包里没有它了
            GComponent cell = null;
            // Stops at the first cell whose count text is exactly "3", which is the 821 stack. If
            // nothing matches, cell stays null and the click that follows cannot succeed.
            for (int i = 0; i < page.list_item.numChildren && cell == null; i++)
            {
                var c = page.list_item.GetChildAt(i).asCom;
                if (c.GetChild("com_item").asCom.GetChild("txt_count").text == "3") cell = c;
            }
            Assert.True(Stage.inst.SimulateClick(cell));
            // Two frames let the item tip open; unlike the equipment tip, it is checked without
            // waiting on a condition.
            PlayerLoopRunner.RunFrames(2);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TipsItemView));
            var tip = new MidTipsItemView(UIMgr.Instance.GetPanel(UIDefine.TipsItemView.name).view);
            Assert.True(Stage.inst.SimulateClick(tip.itemTip.GetChild("listBtns").asCom.GetChild("btnlist").asCom.GetChild("btnResolve")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            Assert.Equal(new uint[] { 821 }, GameHarness.Expect(ClientCmdDef.SPLIT_ITEM, SplitItem.Parser).List);
            GameHarness.Push(ServerCmdDef.SPLIT_ITEM_ACK, new SplitItem { Result = 0 });
            GameHarness.Push(ServerCmdDef.TAKEBACK_ITEM, new DeductItem { ParcelId = 1, ObjID = 821 });
            // Null here shows that TAKEBACK_ITEM removed 821 from ItemModel.
            Assert.Null(Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(821));
            UIMgr.Instance.HidePanel(UIDefine.TipsRewardView);

            // 分解界面：点剩下的那个，列出分解所得，分解发出 SPLIT_ITEM
            Assert.True(Stage.inst.SimulateClick(page.btnDecompose));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.BagDecomposeView)));
            var mid = new MidBagDecomposeView(UIMgr.Instance.GetPanel(UIDefine.BagDecomposeView.name).view);
            // The result list stays empty until an item is selected.
            Assert.Equal(0, mid.listResult.numItems);
            // Selecting the first listed item, 823 as the request below shows, adds one result row
            // whose item index is 1001.
            Assert.True(Stage.inst.SimulateClick(mid.listItem.GetChildAt(0)));
            Assert.Equal(1, mid.listResult.numItems);
            Assert.Equal("1001", (mid.listResult.GetChildAt(0).asCom.GetChild("objItem") as CommonItemCom).GetItemMeta().ItemIdx.ToString());

            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(mid.btnDecompose));
            SplitItem split = GameHarness.Expect(ClientCmdDef.SPLIT_ITEM, SplitItem.Parser);
            Assert.Equal(new uint[] { 823 }, split.List);
            GameHarness.Push(ServerCmdDef.SPLIT_ITEM_ACK, new SplitItem { Result = 0 });
            GameHarness.Push(ServerCmdDef.TAKEBACK_ITEM, new DeductItem { ParcelId = 1, ObjID = 823 });
            Assert.Null(Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(823));
            // The result list is cleared over later frames rather than during the push, hence the
            // wait.
            Assert.True(GameHarness.RunFramesUntil(() => mid.listResult.numItems == 0));

            UIMgr.Instance.HidePanel(UIDefine.TipsRewardView);
            UIMgr.Instance.HidePanel(UIDefine.BagDecomposeView);
            BagTests.CloseView(UIDefine.BagView);
        }

        /// <summary>自动回收（任务 20）：有自动回收特权（PrivilegeV3DB 3103）时分解界面勾上自动回收，发出所选品质的回收设置；服务器确认后设置存下，勾选留着。</summary>
        [Fact]
        public void AutoRecycleSettingsGoToTheServer()
        {
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40));
            var privileges = new PrivilegeList();
            // Privilege 3103 is what enables the auto-recycle box.
            privileges.Lst.Add(new PrivilegeInfo { Id = 3103 });
            GameHarness.Push(ServerCmdDef.S_PRIVILEGE_LIST, privileges);
            BagTests.OpenFromMenu(main, EnumFunctionId.Bag);
            var page = new MidBagItemSubView(new MidBagView(UIMgr.Instance.GetPanel(UIDefine.BagView.name).view).pageBag);
            Assert.True(Stage.inst.SimulateClick(page.btnDecompose));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.BagDecomposeView)));
            var mid = new MidBagDecomposeView(UIMgr.Instance.GetPanel(UIDefine.BagDecomposeView.name).view);
            // Quality 1 is ticked only if the view has not already selected it, so at least one
            // quality is chosen. chosen then counts all four boxes, including any the view
            // restored.
            if (!mid.cboxQuality1.selected)
            {
                Assert.True(Stage.inst.SimulateClick(mid.cboxQuality1));
            }
            int chosen = new[] { mid.cboxQuality1, mid.cboxQuality2, mid.cboxQuality3, mid.cboxQuality4 }.Count(b => b.selected);

            GameHarness.Drain();
            // Ticking cboxAuto sends the setting straight away, with no confirm step.
            Assert.True(Stage.inst.SimulateClick(mid.cboxAuto));
            AutoRecyclingItems set = GameHarness.Expect(ClientCmdDef.C_AUTO_RECYCLING_SET, AutoRecyclingItems.Parser);
            Assert.Equal(1, set.Type);
            Assert.Equal(1, set.Settings.IsOpen); // 特权的等级
            Assert.Equal(chosen, set.Settings.QualityList.Count);
            // The reply echoes the sent settings. ItemModule's stored QualityList must then have
            // the same count, and the box stays ticked.
            GameHarness.Push(ServerCmdDef.S_AUTO_RECYCLING_SET, new AutoRecyclingItems { Type = 1, Result = 0, Settings = set.Settings });
            Assert.Equal(set.Settings.QualityList.Count, Singleton<ItemModule>.Instance.AutoRecyclingSettings.QualityList.Count);
            Assert.True(mid.cboxAuto.selected);

            UIMgr.Instance.HidePanel(UIDefine.BagDecomposeView);
            BagTests.CloseView(UIDefine.BagView);
        }
    }
}

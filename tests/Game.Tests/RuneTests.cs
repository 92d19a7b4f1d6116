/*
 * Walks the rune feature through its views: the main rune view with its slots and auto-engrave,
 * the tip and upgrade views, the disolve view and the compound view. Each flow has the same shape.
 * It pushes bag items and rune data, opens a view, drains old messages, clicks, and Expects the
 * request with its fields. It then pushes the server's delete-item and ack messages and runs two
 * frames so the views refresh. RunesInBag builds the shared starting state for the disolve and
 * compound tests. Each sub view is closed back to the rune view, and the rune view is closed last.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>符文（任务 28）：主界面的符文菜单打开符文界面，显示服务器发来的符文栏；一键镶嵌把背包里合适的符文放进空位并发出请求，服务器答复后位上显示符文名；点它出符文提示，升级打开升级界面并发出升级请求。</summary>
    public class RuneTests
    {
        [Fact]
        public void RunesViewAutoEngravesFromTheBag()
        {
            // Level 50 sets how many rune tabs are open, which the tab count of 4 below depends
            // on.
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40), (PropCode.Attr_Level, 50));
            ObjProperty rune = BagTests.Item(961, 31001, 1);
            // Object 961 is one rune of item 31001. Its own level of 1 is added as an extra
            // property on the item.
            rune.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Level, IntValue = 1 });
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(rune);
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            // 登录时服务器发来符文栏：第 1 栏五个空位
            var tab = new RuneTab { Tabid = 1 };
            // Five empty RuneUnit entries give tab 1 five free slots for auto-engrave to fill.
            for (int i = 0; i < 5; i++)
            {
                tab.List.Add(new RuneUnit());
            }
            var tabs = new RuneTabList();
            tabs.List.Add(tab);
            GameHarness.Push(ServerCmdDef.S_RUNE_DATA_NTF, tabs);

            BagTests.OpenFromMenu(main, EnumFunctionId.Rune);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.RunesView));
            var mid = new MidRunesView(UIMgr.Instance.GetPanel(UIDefine.RunesView.name).view);
            Assert.Equal(4, mid.ListRune.numItems); // 50 级开的三栏，与下一栏（RuneTabDB 4，未开）

            // Drain clears the messages from opening the view, so Expect reads the engrave request
            // first.
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(mid.BtnAutoAdd));
            RuneEngrave req = GameHarness.Expect(ClientCmdDef.C_RUNE_ENGRAVE_REQ, RuneEngrave.Parser);
            // One rune in the bag yields exactly one entry, with tab 1 and object 961. Its Pos is
            // reused for the ack and the upgrade request.
            Assert.Single(req.List);
            Assert.Equal(1, req.List[0].Id);
            Assert.Equal(961u, req.List[0].Runeobj);

            // 服务器：镶好了（符文离开背包，位上是它）
            var ack = new RuneEngrave();
            // The ack echoes the request's Pos, so the slot filled is the one the client chose.
            // Res 0 with Ackdata puts item 31001 at level 1 there.
            ack.List.Add(new RuneEngraveUnit { Id = 1, Pos = req.List[0].Pos, Runeobj = 961, Res = 0, Ackdata = new RuneUnit { Idx = 31001, Level = 1 } });
            // Pushed before the engrave ack, so the bag no longer holds 961 when the ack is
            // handled.
            GameHarness.Push(ServerCmdDef.S_DELETE_ITEM_ACK, new DeleteItem { ItemobjID = 961 });
            GameHarness.Push(ServerCmdDef.S_RUNE_ENGRAVE_ACK, ack);
            // Two frames let the view refresh from the ack before the slot text is read.
            PlayerLoopRunner.RunFrames(2);
            // Pos indexes the five slot buttons from 0, so a Pos of 0 picks Rune1 and a Pos of 4
            // picks Rune5.
            GButton slot = new[] { mid.Rune1, mid.Rune2, mid.Rune3, mid.Rune4, mid.Rune5 }[req.List[0].Pos];
            Assert.Equal("攻击符文", slot.GetChild("textBg").text);

            // 点镶好的符文：符文提示；升级：升级界面（强化石够，升 2 级要的另两个同种符文在背包里），升级发出请求
            var bag2 = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag2.PakageItem_.Add(BagTests.Item(962, 10003, 5));
            ObjProperty second = BagTests.Item(963, 31001, 2);
            second.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Level, IntValue = 1 });
            bag2.PakageItem_.Add(second);
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag2);
            Assert.True(Stage.inst.SimulateClick(slot.GetChild("runeBg").asCom.GetChild("icon")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsRuneView)));
            var tip = new MidTipsRuneView(UIMgr.Instance.GetPanel(UIDefine.TipsRuneView.name).view);
            Assert.True(Stage.inst.SimulateClick(tip.itemTip.GetChild("listBtns").asCom.GetChild("btnLvUp")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.RuneUpgradeView)));
            var upgrade = new MidRuneUpgradeView(UIMgr.Instance.GetPanel(UIDefine.RuneUpgradeView.name).view);
            // Drained again so that only the upgrade request is in the queue when the button is
            // clicked.
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(upgrade.BtnUpgrade));
            RuneUpLv up = GameHarness.Expect(ClientCmdDef.C_RUNE_UPLV_REQ, RuneUpLv.Parser);
            // The upgrade request names the tab and the slot position rather than an object id.
            Assert.Equal(1, up.Tab);
            Assert.Equal(req.List[0].Pos, up.Pos);
            // 关闭升级界面回到符文界面
            Assert.True(Stage.inst.SimulateClick(upgrade.bg.GetChild("btnClose")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.RunesView)));

            BagTests.CloseView(UIDefine.RunesView);
        }

        /// <summary>分解（符文界面的分解按钮）：点一个符文选数量，右边列出分解得到的材料；分解发出请求（物品号、数量），服务器答复后符文离开列表。</summary>
        [Fact]
        public void DisolveViewSplitsPickedRunes()
        {
            // RunesInBag(3) gives one stack of three, so the disolve list has one row and the
            // count picker starts at 3.
            MainView main = RunesInBag(3);
            BagTests.OpenFromMenu(main, EnumFunctionId.Rune);
            Assert.True(Stage.inst.SimulateClick(new MidRunesView(UIMgr.Instance.GetPanel(UIDefine.RunesView.name).view).BtnDisolve));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.RuneDisolveView)));
            var mid = new MidRuneDisolveView(UIMgr.Instance.GetPanel(UIDefine.RuneDisolveView.name).view);
            Assert.Equal(1, mid.DisolveList.numItems);
            Assert.Equal("攻击符文", mid.DisolveList.GetChildAt(0).asCom.GetChild("name").text);

            // 点符文：数量选择（默认全部 3 个），确定后右边是分解材料强化石（RuneUpLvDB 的 Decompose）
            Assert.True(Stage.inst.SimulateClick(mid.DisolveList.GetChildAt(0)));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonNumSelectView)));
            // OK is clicked without changing the count, so the default of all 3 is kept; the split
            // request checks this.
            Assert.True(Stage.inst.SimulateClick(new MidCommonNumSelectView(UIMgr.Instance.GetPanel(UIDefine.CommonNumSelectView.name).view).btnOk));
            Assert.Equal(1, mid.GetList.numItems);
            // The single material row holds item 10003.
            Assert.Equal(10003, (mid.GetList.GetChildAt(0).asCom.GetChild("itemCom") as CommonItemCom).GetItemMeta().ItemIdx);

            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(mid.btnDisolve));
            RuneSplit req = GameHarness.Expect(ClientCmdDef.C_RUNE_SPLIT_REQ, RuneSplit.Parser);
            Assert.Single(req.List);
            // The split request carries the object id 961 and the chosen count 3.
            Assert.Equal(961u, req.List[0].Obj);
            Assert.Equal(3, req.List[0].Num);

            // 服务器：符文离开背包，分解成功
            GameHarness.Push(ServerCmdDef.S_DELETE_ITEM_ACK, new DeleteItem { ItemobjID = 961 });
            // With 961 deleted and Res 0, both the rune list and the material list are empty after
            // two frames.
            GameHarness.Push(ServerCmdDef.S_RUNE_SPLIT_ACK, new RuneSplit { Res = 0 });
            PlayerLoopRunner.RunFrames(2);
            Assert.Equal(0, mid.DisolveList.numItems);
            Assert.Equal(0, mid.GetList.numItems);

            // 关闭分解界面回到符文界面
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.RuneDisolveView.name).view.GetChild("bgCom").asCom.GetChild("btnClose")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.RunesView)));
            BagTests.CloseView(UIDefine.RunesView);
        }

        /// <summary>合成（符文界面的合成按钮）：选 1 级，一键放入三个 1 级符文，合成（不用增加概率的道具要确认）发出请求（等级、各符文数、道具数）；服务器答复成功后材料位清空、列表跟着背包变。</summary>
        [Fact]
        public void CompoundViewCompositesThreeRunes()
        {
            MainView main = RunesInBag(3);
            BagTests.OpenFromMenu(main, EnumFunctionId.Rune);
            Assert.True(Stage.inst.SimulateClick(new MidRunesView(UIMgr.Instance.GetPanel(UIDefine.RunesView.name).view).btnCompound));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.RuneCompoundView)));
            var mid = new MidRuneCompoundView(UIMgr.Instance.GetPanel(UIDefine.RuneCompoundView.name).view);
            Assert.Equal(2, mid.listTab.numItems); // RuneCompositeDB 的 1、2 级，高的在前
            // 2 级合成的说明：列出可得的两种 3 级符文，点一个看它的提示（RuneUpLvDB 3 级的属性）
            GameHarness.Clean(() =>
            {
                // Index 0 is the level 2 tab, because the tab list puts higher levels first.
                Assert.True(Stage.inst.SimulateClick(mid.listTab.GetChildAt(0)));
                Assert.True(Stage.inst.SimulateClick(mid.btnTip));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.RuneCompoundInfoView)));
                GList items = UIMgr.Instance.GetPanel(UIDefine.RuneCompoundInfoView.name).view.GetChild("listItem").asList;
                Assert.Equal(2, items.numItems);
                // A click during the opening animation would not reach the items, so the wait
                // comes first.
                Assert.True(GameHarness.RunFramesUntil(() => items.touchReachable)); // 打开的动画走完
                Assert.True(Stage.inst.SimulateClick(items.GetChildAt(0).asCom.GetChild("itemCom")));
                PlayerLoopRunner.RunFrames(2);
                UIMgr.Instance.HidePanel(UIDefine.RuneCompoundInfoView);
            });
            // Index 1 is the level 1 tab, where the stack of three level 1 runes is listed as one
            // row.
            Assert.True(Stage.inst.SimulateClick(mid.listTab.GetChildAt(1)));
            Assert.Equal(1, mid.listItem.numItems);
            Assert.Equal("攻击符文", mid.listItem.GetChildAt(0).asCom.GetChild("textName").text);

            Assert.True(Stage.inst.SimulateClick(mid.btnOneClickAdd));
            // The third material slot holding 31001 shows that one-click add filled all three
            // slots from the single stack of three.
            Assert.Equal(31001, (mid.itemCom_3 as CommonItemCom).GetItemMeta().ItemIdx);
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(mid.btnCraft));
            // With no probability item chosen, crafting first asks for confirmation. The request
            // is sent only after OK in CommonCheckView.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            RuneComposite req = GameHarness.Expect(ClientCmdDef.C_RUNE_COMPOSITE_REQ, RuneComposite.Parser);
            // The request asks for level 1 using 3 of item 31001 and 0 probability items.
            Assert.Equal(1u, req.Level);
            Assert.Equal(3u, req.ItemIdxMap[31001]);
            Assert.Equal(0u, req.ProbaItem);

            // 服务器：三个符文用掉，得到 2 级的防御符文，合成成功
            GameHarness.Push(ServerCmdDef.S_DELETE_ITEM_ACK, new DeleteItem { ItemobjID = 961 });
            // GetItemIdx 31002 is the level 2 rune given as the result.
            GameHarness.Push(ServerCmdDef.S_RUNE_COMPOSITE_ACK, new RuneComposite { Ret = 0, Level = 1, GetItemIdx = 31002 });
            PlayerLoopRunner.RunFrames(2);
            // After success the row list is empty and material slot 1 no longer holds an item.
            Assert.Equal(0, mid.listItem.numItems);
            Assert.Null((mid.itemCom_1 as CommonItemCom).GetItemMeta());

            // The compound view is hidden directly, then the rune view is closed through the
            // helper.
            UIMgr.Instance.HidePanel(UIDefine.RuneCompoundView);
            BagTests.CloseView(UIDefine.RunesView);
        }

        /// <summary>进世界，背包里有 count 个 1 级攻击符文（物品号 961）。</summary>
        private static MainView RunesInBag(int count)
        {
            // Only the bag size is set at entry; unlike the engrave test, no hero level is given.
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40));
            // Count becomes the stack size of object 961, and the level-1 property is then added
            // to the same item.
            ObjProperty rune = BagTests.Item(961, 31001, count);
            rune.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Level, IntValue = 1 });
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(rune);
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            return main;
        }
    }
}

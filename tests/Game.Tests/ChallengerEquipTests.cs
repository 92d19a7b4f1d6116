/*
 * Covers the challenger equipment panel's strengthen, evolve and refine pages. Each test seeds
 * gold, bag items and the server's all-data message, opens the panel from the main menu, reads the
 * page it clicked to, and checks the request that the action button sends. The first test runs
 * inside GameHarness.Clean and closes the panel with BagTests.CloseView. The second first opens
 * the panel with no equipment to check the empty refine page, then pushes worn armour and opens it
 * again.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>挑战者装备（任务 25）：主界面的挑战者装备菜单打开培养界面，列出服务器发来的穿着装备与表里的强化消耗，强化发出请求，服务器回强化等级后强化页跟着变。</summary>
    public class ChallengerEquipTests
    {
        [Fact]
        public void StrengthenWornChallengerEquipment()
        {
            MainView main = BagTests.HeroEnters(((PropCode)1016, 1000)); // 1016：金币的属性
            // The whole bag fits on one page (CurPage 1 of TotalPage 1), so this single push is
            // the full package.
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(971, 23111, 5));
            bag.PakageItem_.Add(BagTests.Item(972, 23150, 1)); // 挑战者战袍：套装 1
            bag.PakageItem_.Add(BagTests.Item(973, 23101, 1)); // 挑战者战甲（可培养）
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            // 服务器：套装位（17）穿着一阶挑战者战甲，强化 0 级
            var all = new ChallengerEquipAllData();
            all.EquipMap.Add(17, BagTests.Item(970, 23101, 1));
            var grade = new ChallengerEquipOneGradeBag();
            grade.StrengthenMap.Add(17, 0);
            all.GradeMap.Add(1, grade);
            GameHarness.Push(ServerCmdDef.S_CHALLENGEREQUIP_ALLDATA, all);

            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.ChallengerEquip);
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.ChallengerEquipFeedView));
                var view = new MidChallengerEquipFeedView(UIMgr.Instance.GetPanel(UIDefine.ChallengerEquipFeedView.name).view);
                GList list = view.equipListCom.GetChild("equiplist").asList;
                // There are nine rows even though only one piece is worn; the evolve list below
                // also has nine.
                Assert.Equal(9, list.numItems);
                Assert.Equal("挑战者战甲", list.GetChildAt(0).asCom.GetChild("equipName").text);
                GComponent right = view.Intensify.GetChild("rightprop").asCom;
                Assert.Equal("100", right.GetChild("costvalue").asCom.GetChild("needmoney").text); // ChallengerEquipStrengthenDB：1 级 100 金币
                Assert.True(view.tabList.asCom.GetChild("strength").asCom.GetChild("redPoint").visible); // 材料与金币够：强化页签的红点（模型登记）
                Assert.True(list.GetChildAt(0).asCom.GetChild("redPoint").visible); // 列表里这件的红点（ChallengerEquipListCom 也按金币查银币消耗）

                // 强化：发出请求（一阶、套装位）
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(right.GetChild("yes")));
                ChallengerEquipStrengthen req = GameHarness.Expect(ClientCmdDef.C_CHALLENGEREQUIP_STRENGTHEN, ChallengerEquipStrengthen.Parser);
                Assert.Equal(1u, req.Grade);
                Assert.Equal(17u, req.Pos);

                // 服务器：强化到 1 级；强化页显示 1 级与 2 级的消耗
                GameHarness.Push(ServerCmdDef.S_CHALLENGEREQUIP_STRENGTHEN, new ChallengerEquipStrengthen { Grade = 1, Pos = 17, StrengthenLv = 1, Ret = 0 });
                // Two frames let the reply reach the strengthen page before its labels are read.
                PlayerLoopRunner.RunFrames(2);
                Assert.Equal("1", right.GetChild("leveltip").asCom.GetChild("nowlevel").text);
                // After reaching level 1, the cost label shows the level-2 price, 200 instead of
                // the earlier 100.
                Assert.Equal("200", right.GetChild("costvalue").asCom.GetChild("needmoney").text);

                // 共鸣按钮（ChallengerEquipResonanceDB），背包页签里的挑战者战甲（与穿着的对比）与挑战者战袍（ChallengerEquipSuitDB 1）的装备提示
                GoldEquipTests.ResonanceAndBagTips(view.Intensify, view.equipListCom, 2, "挑战者战甲", "挑战者战袍");

                // 进化页签：九个部位各列出本阶的挑战者装备（ItemDB），点没有装备的勋章位与穿着的套装位：本阶与下一阶的装备，进化的消耗
                Assert.True(Stage.inst.SimulateClick(view.tabList.GetChild("evolve")));
                Assert.Equal(3, view.Function.selectedIndex); // 进化页
                GList rows = view.evolve.GetChild("challengerList").asList;
                Assert.Equal(9, rows.numItems);
                Assert.Equal("挑战者战甲", rows.GetChildAt(0).asButton.title);
                // Row index 1 is the medal slot, which has nothing worn, yet its current and next
                // names still show.
                Assert.True(Stage.inst.SimulateClick(rows.GetChildAt(1)));
                Assert.Equal("挑战者勋章", view.evolve.GetChild("nowName").text);
                Assert.Equal("二阶挑战者勋章", view.evolve.GetChild("nextName").text);
                // Clicking back on row 0, the worn armour, switches the next-stage name to its
                // evolved form.
                Assert.True(Stage.inst.SimulateClick(rows.GetChildAt(0)));
                Assert.Equal("二阶挑战者战甲", view.evolve.GetChild("nextName").text);
                Assert.Equal(1, view.evolve.GetChild("costCom").asCom.GetChild("costList").asList.numItems); // ChallengerEquipEvolutionDB 二阶：1 块挑战者强化石
            });
            BagTests.CloseView(UIDefine.ChallengerEquipFeedView);
        }

        /// <summary>点精炼页签：精炼页列出穿着的挑战者装备的精炼属性（ChallengerEquipAttrDbDB 的精炼库，类型 2），精炼发出请求。</summary>
        [Fact]
        public void RefinePageListsTheRefineAttributes()
        {
            // Level 81 is high enough that the second grade is open as well.
            MainView main = World.Enter(81, ((PropCode)1016, 1000)); // 81 级：第一赛季末阶段的等级之上，二阶（ChallengerEquipGradeDB 第 2 赛季）也开了
            GameHarness.Push(ServerCmdDef.S_GOLDEQUIP_ALLDATA, new GoldEquipAllData()); // 服务器：黄金装备（没有穿的），背包一变就算它的红点
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(971, 23111, 1)); // 精炼的材料（ChallengerEquipRefineDB）
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            // 还没有挑战者装备：精炼页只有没有装备的提示，精炼按钮随 refine 组藏起，点不到
            GameHarness.Clean(() =>
            {
                // The empty all-data message is pushed inside Clean, so this bare view's effects
                // stay inside that block.
                GameHarness.Push(ServerCmdDef.S_CHALLENGEREQUIP_ALLDATA, new ChallengerEquipAllData()); // 服务器：还没有挑战者装备；红点算到两阶的幻化（ChallengerEquipIllusionDB）
                BagTests.OpenFromMenu(main, EnumFunctionId.ChallengerEquip);
                var bare = new MidChallengerEquipFeedView(UIMgr.Instance.GetPanel(UIDefine.ChallengerEquipFeedView.name).view);
                Assert.True(Stage.inst.SimulateClick(bare.tabList.GetChild("refine")));
                // SimulateClick returns false because the refine button is hidden when there is no
                // equipment.
                Assert.False(Stage.inst.SimulateClick(bare.refine.GetChild("yes")));
                UIMgr.Instance.HidePanel(UIDefine.ChallengerEquipFeedView);
            });
            // The armour carries its slot 17 and star 1 as object properties. Its refine data
            // travels as a serialized message in StrValue with ValType 8.
            ObjProperty armor = BagTests.Item(970, 23101, 1);
            armor.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_SavePos, IntValue = 17 });
            armor.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Star, IntValue = 1 }); // 觉醒 1 星：精炼表 1 星的行
            var refined = new ChallengerEquipRefineData { OldRefine = new ChallengerEquipAwakenAttrData(), NewRefine = new ChallengerEquipAwakenAttrData() };
            // The single old attribute entry, key 1 at value 1, is what yields the one row in
            // oldProplist.
            refined.OldRefine.Attrs.Add(new PerEntry { Key = 1, Val = 1 }); // 精炼库 1 的 1 级
            armor.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ChallengerEquipRefineAttrData, ValType = 8, StrValue = Google.Protobuf.MessageExtensions.ToByteString(refined) });
            var all = new ChallengerEquipAllData();
            all.EquipMap.Add(17, armor);
            GameHarness.Push(ServerCmdDef.S_CHALLENGEREQUIP_ALLDATA, all);

            BagTests.OpenFromMenu(main, EnumFunctionId.ChallengerEquip);
            var view = new MidChallengerEquipFeedView(UIMgr.Instance.GetPanel(UIDefine.ChallengerEquipFeedView.name).view);
            Assert.True(Stage.inst.SimulateClick(view.tabList.GetChild("refine"))); // 点精炼页签
            // The refine tab selects index 1 of the Function controller; the evolve tab selects
            // index 3.
            Assert.Equal(1, view.Function.selectedIndex);
            GList old = view.refine.GetChild("oldProplist").asList;
            Assert.Equal(1, old.numItems);
            Assert.Equal("物理攻击", old.GetChildAt(0).asCom.GetChild("propName").text);
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(view.refine.GetChild("yes")));
            // The refine request carries the worn armour's object id, 970.
            Assert.Equal(970u, GameHarness.Expect(ClientCmdDef.C_CHALLENGEREQUIP_REFINE, ChallengerEquipRefine.Parser).ObjID);
            BagTests.CloseView(UIDefine.ChallengerEquipFeedView);
        }
    }
}

/*
 * Checks the gold equipment cultivation view end to end. Each test enters the hero with gold
 * through BagTests.HeroEnters, pushes bag contents and S_GOLDEQUIP_ALLDATA describing worn gear,
 * and opens the view from the main menu. It then compares names and costs shown in the view with
 * what the tables give. Requests are read back with Expect after a Drain, and server replies are
 * pushed before the view is checked again after two frames. ResonanceAndBagTips is internal so
 * other tests can run the same resonance and bag-tip steps, and Refined builds the serialized
 * refine property attached to an item.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>金装（任务 24）：主界面的金装菜单打开金装培养界面，列出服务器发来的穿着金装与表里的强化消耗，强化发出请求，服务器回强化等级后列表与强化页跟着变。</summary>
    public class GoldEquipTests
    {
        [Fact]
        public void StrengthenWornGoldEquipment()
        {
            // The hero starts with 1000 of that property, enough for the 100 and 200 costs checked
            // below.
            MainView main = BagTests.HeroEnters(((PropCode)1016, 1000)); // 1016：金币的属性
            // A single-page bag; the worn sword is not in it but arrives through
            // S_GOLDEQUIP_ALLDATA.
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(961, 23011, 5));
            bag.PakageItem_.Add(BagTests.Item(962, 23001, 1));
            bag.PakageItem_.Add(BagTests.Item(963, 23050, 1)); // 金装左手刃：套装 1
            bag.PakageItem_.Add(BagTests.Item(964, 23002, 1)); // 金装项链：项链位（19）
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            // 服务器：左手位（25）穿着一阶金装左手剑，格子已解锁，强化 0 级
            var all = new GoldEquipAllData();
            // Position 25 is keyed in EquipMap and in both maps of grade 1.
            all.EquipMap.Add(25, BagTests.Item(960, 23001, 1));
            var grade = new GoldEquipOneGradeBag();
            grade.StrengthenMap.Add(25, 0);
            grade.SlotUnlockMap.Add(25, true);
            // Grade key 1 matches the Grade of 1u expected in the strengthen request below.
            all.GradeMap.Add(1, grade);
            GameHarness.Push(ServerCmdDef.S_GOLDEQUIP_ALLDATA, all);

            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.GoldEquip);
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.GoldEquipFeedView));
                var view = new MidGoldEquipFeedView(UIMgr.Instance.GetPanel(UIDefine.GoldEquipFeedView.name).view);
                GList list = view.equipListCom.GetChild("equiplist").asList;
                // One row per slot; the evolve tab below also lists nine.
                Assert.Equal(9, list.numItems);
                Assert.Equal("金装左手剑", list.GetChildAt(0).asCom.GetChild("equipName").text);
                GComponent right = view.Intensify.GetChild("rightprop").asCom;
                Assert.Equal("100", right.GetChild("costvalue").asCom.GetChild("needmoney").text); // GoldEquipStrengthenDB：1 级 100 金币
                Assert.True(view.tabList.asCom.GetChild("strength").asCom.GetChild("redPoint").visible); // 材料与金币够：强化页签的红点（模型登记）

                // 强化：发出请求（一阶、左手位）
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(right.GetChild("yes")));
                // The request names the grade and slot of the selected worn sword: 1 and 25.
                GoldEquipStrengthen req = GameHarness.Expect(ClientCmdDef.C_GOLDEQUIP_STRENGTHEN, GoldEquipStrengthen.Parser);
                Assert.Equal(1u, req.Grade);
                Assert.Equal(25u, req.Pos);

                // 服务器：强化到 1 级；强化页显示 1 级与 2 级的消耗
                GameHarness.Push(ServerCmdDef.S_GOLDEQUIP_STRENGTHEN, new GoldEquipStrengthen { Grade = 1, Pos = 25, StrengthenLv = 1, Ret = 0 });
                // Two frames let the view refresh after the pushed reply.
                PlayerLoopRunner.RunFrames(2);
                Assert.Equal("1", right.GetChild("leveltip").asCom.GetChild("nowlevel").text);
                // At level 1 the cost shown is the next level's, 200.
                Assert.Equal("200", right.GetChild("costvalue").asCom.GetChild("needmoney").text);

                // 共鸣按钮（GoldEquipResonanceDB），背包页签里的金装左手剑（与穿着的对比）与金装左手刃（GoldEquipSuitDB 1）的装备提示
                ResonanceAndBagTips(view.Intensify, view.equipListCom, 3, "金装左手剑", "金装左手刃");
                // 点金装项链（项链位）：强化页是它的 1 级消耗，精炼、觉醒页签是它的行（各表的项链位）
                Assert.True(Stage.inst.SimulateClick(Enumerable.Range(0, list.numItems).Select(list.GetChildAt).Single(o => o.asCom.GetChild("equipName").text == "金装项链")));
                // The necklace is at level 0, so the level-1 cost of 100 shows again.
                Assert.Equal("100", right.GetChild("costvalue").asCom.GetChild("needmoney").text);
                Assert.True(Stage.inst.SimulateClick(view.tabList.GetChild("refine")));
                Assert.Equal("金装项链", view.refine.GetChild("rightProp").asCom.GetChild("nowequipname").text);
                Assert.True(Stage.inst.SimulateClick(view.tabList.GetChild("awaken")));
                Assert.Equal("金装项链", view.awaken.GetChild("rightprop").asCom.GetChild("nowequipname").text);
                Assert.Equal("100", view.awaken.GetChild("rightprop").asCom.GetChild("costvalue").asCom.GetChild("needmoney").text); // GoldEquipAwakenDB：项链位 1 星

                // 进化页签：九个部位各列出本阶的金装（ItemDB），点没有装备的项链位与穿着的左手位：本阶与下一阶的金装
                Assert.True(Stage.inst.SimulateClick(view.tabList.GetChild("evolve")));
                // Clicking the evolve tab must switch the Function controller to the Evolve page.
                Assert.Equal((int)GoldEquipSubType.Evolve, view.Function.selectedIndex);
                GList rows = view.evolve.GetChild("goldList").asList;
                Assert.Equal(9, rows.numItems);
                Assert.Equal("金装左手剑", rows.GetChildAt(0).asButton.title);
                // Row 1 is the necklace slot with nothing worn; row 0 is the worn sword's slot.
                Assert.True(Stage.inst.SimulateClick(rows.GetChildAt(1)));
                Assert.Equal("金装项链", view.evolve.GetChild("nowName").text);
                Assert.Equal("二阶金装项链", view.evolve.GetChild("nextName").text);
                Assert.True(Stage.inst.SimulateClick(rows.GetChildAt(0)));
                Assert.Equal("二阶金装左手剑", view.evolve.GetChild("nextName").text);
            });
            // Runs after Clean so closing the view is not part of the logged steps.
            BagTests.CloseView(UIDefine.GoldEquipFeedView);
        }

        /// <summary>金装与挑战者装备的强化页一样的几步：共鸣按钮列出一阶的两档共鸣（第 2 档两条属性）；背包页签（bagCount 件）里点 compared，再点装备图标，
        /// 装备提示与穿着的同名装备对比（左边是穿着的）；点 suit，装备提示的套装按钮展开它一阶的两档套装属性。</summary>
        internal static void ResonanceAndBagTips(GComponent intensify, GComponent equipListCom, int bagCount, string compared, string suit)
        {
            GList list = equipListCom.GetChild("equiplist").asList;
            Assert.True(Stage.inst.SimulateClick(intensify.GetChild("resonanceBtn")));
            GList tiers = intensify.GetChild("resonanceTips").asCom.GetChild("proplist").asList;
            // Two tiers are expected, and the second must list two properties.
            Assert.Equal(2, tiers.numItems);
            Assert.Equal(2, tiers.GetChildAt(1).asCom.GetChild("propList").asList.numItems);
            Assert.True(Stage.inst.SimulateClick(equipListCom.GetChild("tabBag")));
            // The bag tab must list exactly bagCount entries.
            Assert.Equal(bagCount, list.numItems);
            // Clicks the named row, then the equipment icon, and waits until the tips panel is
            // shown and its view visible before wrapping it.
            MidTipsEquipView Tip(string name)
            {
                Assert.True(Stage.inst.SimulateClick(Enumerable.Range(0, list.numItems).Select(list.GetChildAt).Single(o => o.asCom.GetChild("equipName").text == name)));
                Assert.True(Stage.inst.SimulateClick(intensify.GetChild("rightprop").asCom.GetChild("nowequipicon")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsEquipView) && UIMgr.Instance.GetPanel(UIDefine.TipsEquipView.name).view.visible)); // 排好位置后显示
                return new MidTipsEquipView(UIMgr.Instance.GetPanel(UIDefine.TipsEquipView.name).view);
            }
            // The left half of the tip must show the worn item with the compared name.
            Assert.Contains(compared, Tip(compared).leftEquipTip.GetChild("txtName").text);
            // Hidden before the next Tip so its wait sees the panel open again.
            UIMgr.Instance.HidePanel(UIDefine.TipsEquipView);
            var tips = Tip(suit);
            Assert.True(Stage.inst.SimulateClick(tips.rightSwitchBtn));
            // The switch button must show grade one's suit name and two suit properties.
            Assert.Equal("一阶", tips.rightSuitInfo.GetChild("suitname").text);
            Assert.Equal(2, tips.rightSuitInfo.GetChild("proplist").asList.numItems);
            UIMgr.Instance.HidePanel(UIDefine.TipsEquipView);
        }

        /// <summary>精炼页：列表选中的穿着金装显示它的精炼属性与表里的消耗；精炼发出请求（一阶、穿着、物品号），服务器改了装备的精炼属性后新属性列出、可替换。</summary>
        [Fact]
        public void RefineWornGoldEquipment()
        {
            MainView main = BagTests.HeroEnters(((PropCode)1016, 1000)); // 1016：金币的属性
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(961, 23011, 5));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            // 服务器：左手位（25）穿着（存的位置 25）一阶金装左手剑，精炼属性：旧的一条（库 1 的 1 级），还没有新的
            ObjProperty sword = BagTests.Item(960, 23001, 1);
            // Attr_SavePos 25 records where the sword is stored.
            sword.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_SavePos, IntValue = 25 });
            // Only an old refine entry at first, so there is nothing to replace yet.
            sword.Objprops.Add(Refined((1, 1)));
            var all = new GoldEquipAllData();
            all.EquipMap.Add(25, sword);
            GameHarness.Push(ServerCmdDef.S_GOLDEQUIP_ALLDATA, all);

            BagTests.OpenFromMenu(main, EnumFunctionId.GoldEquip);
            var view = new MidGoldEquipFeedView(UIMgr.Instance.GetPanel(UIDefine.GoldEquipFeedView.name).view);
            Assert.True(Stage.inst.SimulateClick(view.tabList.GetChild("refine"))); // 点精炼页签
            Assert.Equal((int)GoldEquipSubType.Refine, view.Function.selectedIndex);
            GComponent right = view.refine.GetChild("rightProp").asCom;
            Assert.Equal("金装左手剑", right.GetChild("nowequipname").text);
            Assert.Equal("100", right.GetChild("needmoney").text); // GoldEquipRefineDB：职业 1、一阶、左手位
            GList oldProps = right.GetChild("propOld").asCom.GetChild("proplist").asList;
            Assert.Equal(1, oldProps.numItems);
            Assert.Equal("物理攻击", oldProps.GetChildAt(0).asCom.GetChild("propName").text); // GoldEquipAttributeDatabaseDB：精炼库 1 的 1 级
            // The replace button stays disabled while no new refine attribute exists.
            Assert.False(right.GetChild("change").asButton.enabled);

            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(right.GetChild("yes")));
            GoldEquipRefine req = GameHarness.Expect(ClientCmdDef.C_GOLDEQUIP_REFINE, GoldEquipRefine.Parser);
            Assert.Equal(1u, req.Grade);
            // The request carries grade 1, the JadePos bag type and the sword's object ID 960.
            Assert.Equal((uint)HeroPos.JadePos, req.BagType);
            Assert.Equal(960u, req.ObjID);

            // 服务器：装备的精炼属性变了（新的一条：库 2 的 1 级），再回精炼结果
            var change = new ObjProperty { ObjID = 960 };
            // The changed item keeps the old entry and adds the new one; the refine result is
            // pushed after this change.
            change.Objprops.Add(Refined((1, 1), (2, 1)));
            GameHarness.Push(ServerCmdDef.ITEM_PROPERTY_CHANGE, new ItemProperChange { ParcelId = (int)PackageType.PACK_MERIT_ARMOR, ItemProp = change });
            GameHarness.Push(ServerCmdDef.S_GOLDEQUIP_REFINE, new GoldEquipRefine { Grade = 1, BagType = (uint)HeroPos.JadePos, ObjID = 960, Ret = 0 });
            PlayerLoopRunner.RunFrames(2);
            GList newProps = right.GetChild("propNew").asCom.GetChild("proplist").asList;
            Assert.Equal(1, newProps.numItems);
            Assert.Equal("物理防御", newProps.GetChildAt(0).asCom.GetChild("propName").text);
            // With a new attribute present, the replace button becomes enabled.
            Assert.True(right.GetChild("change").asButton.enabled);

            BagTests.CloseView(UIDefine.GoldEquipFeedView);
        }

        /// <summary>装备的精炼属性（8102）：旧的一条与新的（各为 库号, 等级）。</summary>
        private static PerProperty Refined((int db, int lv) old, (int db, int lv)? fresh = null)
        {
            // Both halves are always created, and NewRefine stays empty when fresh is null, so the
            // old-only case still carries an empty new list.
            var data = new GoldEquipRefineData { OldRefine = new GoldEquipAwakenAttrData(), NewRefine = new GoldEquipAwakenAttrData() };
            data.OldRefine.Attrs.Add(new PerEntry { Key = old.db, Val = old.lv });
            if (fresh != null)
            {
                data.NewRefine.Attrs.Add(new PerEntry { Key = fresh.Value.db, Val = fresh.Value.lv });
            }
            // The message is serialized into StrValue. For example, Refined((1, 1)) gives one old
            // entry with Key 1 and Val 1 and no new entries.
            return new PerProperty { ProperCode = (int)PropCode.Attr_GoldEquipRefineAttrData, ValType = 8, StrValue = Google.Protobuf.MessageExtensions.ToByteString(data) };
        }
    }
}

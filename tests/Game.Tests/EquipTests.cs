/*
 * Tests of the equipment strengthening view, opened from the main menu. The server's EQUIPMENT
 * message sets the worn items, each placed in a slot by Attr_SavePos, and PACKAGEITEM fills the
 * bag; the view reads both, together with table rows, to fill its lists, costs and red points.
 * Clicks go through Stage.inst.SimulateClick, which returns false when the target cannot be hit,
 * and requests are read back with GameHarness.Expect after a Drain. Results come back as
 * ITEM_PROPERTY_CHANGE and result messages, and the list is checked again after a few frames.
 */
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>装备强化（任务 23）：主界面的强化菜单打开强化界面，列出穿着的可强化装备与表里的消耗，强化发出请求，服务器改了强化等级后列表跟着变；点升星页签换到升星页，选同款的剑作材料后升星发出请求。</summary>
    public class EquipTests
    {
        [Fact]
        public void StrengthenWornEquipment()
        {
            // The hero gets a 40-slot package and 1000 gold, enough for the 100-gold costs below.
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40), ((PropCode)1016, 1000)); // 1016：金币的属性（Constant.MoneyType.GoldCoin）
            // 还没穿装备：强化页只有没有装备的提示，右侧面板（材料的加减）随 strength 组藏起，点不到
            GameHarness.Clean(() =>
            {
                // An empty EQUIPMENT message makes the view open with nothing worn.
                GameHarness.Push(ServerCmdDef.EQUIPMENT, new EquipItem()); // 服务器：穿着的装备，没有
                BagTests.OpenFromMenu(main, EnumFunctionId.EquipStrength);
                GComponent intensify = UIMgr.Instance.GetPanel(UIDefine.EquipStrengthView.name).view.GetChild("Intensify").asCom;
                Assert.True(intensify.GetChild("NoEquipTips").visible);
                // The click returns false because the right panel is hidden. That is how the test
                // proves the minus button cannot be reached.
                Assert.False(Stage.inst.SimulateClick(intensify.GetChild("rightprop").asCom.GetChild("costvalue").asCom.GetChild("proadd").asCom.GetChild("jian")));
                UIMgr.Instance.HidePanel(UIDefine.EquipStrengthView);
            });
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(901, 10003, 5));
            bag.PakageItem_.Add(BagTests.Item(902, 20001, 1)); // 同款的剑：升星的材料（EquipAscendingStarDB 101：1 件、100 金币）
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            var worn = new EquipItem();
            ObjProperty sword = BagTests.Item(900, 20001, 1);
            // Attr_SavePos puts the sword in the weapon slot, so the view lists it as worn.
            sword.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_SavePos, IntValue = (int)EnumEquipPos.Weapon });
            worn.EquipItem_.Add(sword);
            GameHarness.Push(ServerCmdDef.EQUIPMENT, worn);

            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.EquipStrength);
                Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.EquipStrengthView));
                GComponent view = UIMgr.Instance.GetPanel(UIDefine.EquipStrengthView.name).view;
                GList list = view.GetChild("equiplist").asList;
                // Only the worn sword 900 is listed; the bag copy 902 is not, because the list
                // shows worn equipment.
                Assert.Equal(1, list.numItems);
                GTextField level = list.GetChildAt(0).asCom.GetChild("strlevel").asTextField;
                // EndsWith is used because the level text carries more before the "+N" suffix.
                Assert.EndsWith("+0", level.text);
                Assert.True(view.GetChild("tabList").asCom.GetChild("strength").asCom.GetChild("redPoint").visible); // 石头与金币够：强化页签的红点（EquipStrengthModule 登记）
                Assert.True(view.GetChild("tabList").asCom.GetChild("upgrade").asCom.GetChild("redPoint").visible); // 有同款的剑可升星：升星页签的红点

                // 强化：石头与金币够（EquipStrengthenDB 10105：1 块强化石、100 金币），发出请求
                GameHarness.Drain();
                var right = view.GetChild("Intensify").asCom.GetChild("rightprop").asCom;
                Assert.True(Stage.inst.SimulateClick(right.GetChild("yes")));
                EquipStrengthen req = GameHarness.Expect(ClientCmdDef.C_EQUIP_STRENGTHEN_REQ, EquipStrengthen.Parser);
                // The request carries the worn object's id 900, not its item id 20001.
                Assert.Equal(900u, req.ObjID);

                // 服务器：强化成功，穿着的剑强化等级 1
                var change = new ItemProperChange { ParcelId = 2, ItemProp = new ObjProperty { ObjID = 900 } };
                change.ItemProp.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_EquipStrengthenLv, IntValue = 1 });
                GameHarness.Push(ServerCmdDef.ITEM_PROPERTY_CHANGE, change);
                GameHarness.Push(ServerCmdDef.S_EQUIPSTRENGTHEN_RET, new EquipStrengthen { ObjID = 900, Ret = 0 });
                PlayerLoopRunner.RunFrames(2);
                Assert.EndsWith("+1", list.GetChildAt(0).asCom.GetChild("strlevel").asTextField.text);

                // 升星页签：选同款的剑作材料，升星发出请求
                Assert.True(Stage.inst.SimulateClick(view.GetChild("tabList").asCom.GetChild("upgrade")));
                // Function's index follows the tabs: 0 strengthen, 1 upgrade star, 2 feed and 3
                // dragon, as the asserts here show.
                Assert.Equal(1, view.GetController("Function").selectedIndex);
                GComponent star = view.GetChild("upgrade").asCom;
                // Clicking the needed-item slot opens the material selection list.
                Assert.True(Stage.inst.SimulateClick(star.GetChild("rightprop").asCom.GetChild("costvalue").asCom.GetChild("needitem")));
                GList pick = star.GetChild("equipSelect").asCom.GetChild("equipList").asList;
                // Only 902 is offered, so the worn sword 900 is not offered as material for
                // itself.
                Assert.Equal(1, pick.numItems);
                Assert.True(Stage.inst.SimulateClick(pick.GetChildAt(0)));
                Assert.True(Stage.inst.SimulateClick(star.GetChild("equipSelect").asCom.GetChild("sureBtn")));
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(star.GetChild("rightprop").asCom.GetChild("yes")));
                EquipLvlupStar up = GameHarness.Expect(ClientCmdDef.C_EQUIP_LVLUPSTAR, EquipLvlupStar.Parser);
                // The request pairs the target 900 with the material 902 as its first cost object.
                Assert.Equal((900u, 902u), (up.ObjID, up.CostObjId[0]));

                // 追加页签：穿着的剑的追加（EquipStrengthenDB 10105 的 Additional*：1 块强化石、100 金币），点列表里的剑，追加发出请求
                Assert.True(Stage.inst.SimulateClick(view.GetChild("tabList").asCom.GetChild("feed")));
                Assert.Equal(2, view.GetController("Function").selectedIndex);
                GComponent add = view.GetChild("add").asCom.GetChild("rightprop").asCom;
                Assert.Equal("铁剑", add.GetChild("nowequipname").text);
                Assert.Equal("100", add.GetChild("costvalue").asCom.GetChild("needmoney").text);
                // Clicking the sword's row selects it for the feed page before the confirm click.
                Assert.True(Stage.inst.SimulateClick(list.GetChildAt(0)));
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(add.GetChild("yes")));
                Assert.Equal(900u, GameHarness.Expect(ClientCmdDef.C_EQUIP_ADDTO, EquipStrengthen.Parser).ObjID);
            });
            BagTests.CloseView(UIDefine.EquipStrengthView);
        }

        /// <summary>强化页的共鸣按钮列出普通装备共鸣表（EquipResonanceDB）在主角区间的两档；龙爪页签列出穿着的龙爪，显示它这级与下一级的属性和消耗（DragonClawDB），强化发出请求。</summary>
        [Fact]
        public void ResonanceAndDragonClawPages()
        {
            // Gold at 1000 covers the 100-gold dragon claw cost.
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40), ((PropCode)1016, 1000)); // 1016：金币的属性
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(901, 10003, 5));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            var worn = new EquipItem();
            // A sword goes in the weapon slot and item 20401 in the dragon claw slot. The dragon
            // page lists only the claw, so its list has one row.
            foreach (var (objId, itemIdx, pos) in new[] { (900u, 20001, EnumEquipPos.Weapon), (903u, 20401, EnumEquipPos.DragonClaw) })
            {
                ObjProperty equip = BagTests.Item(objId, itemIdx, 1);
                equip.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_SavePos, IntValue = (int)pos });
                worn.EquipItem_.Add(equip);
            }
            GameHarness.Push(ServerCmdDef.EQUIPMENT, worn);

            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.EquipStrength);
                GComponent view = UIMgr.Instance.GetPanel(UIDefine.EquipStrengthView.name).view;
                // 共鸣：1 级一条物理攻击，2 级物理攻击与物理防御
                GComponent intensify = view.GetChild("Intensify").asCom;
                Assert.True(Stage.inst.SimulateClick(intensify.GetChild("resonanceBtn")));
                GList tiers = intensify.GetChild("resonanceTips").asCom.GetChild("proplist").asList;
                // Two resonance tiers fall in the hero's range; the second lists two properties.
                Assert.Equal(2, tiers.numItems);
                GList props = tiers.GetChildAt(1).asCom.GetChild("propList").asList;
                Assert.Equal(2, props.numItems);
                Assert.Contains("物理防御", props.GetChildAt(1).asCom.GetChild("propname").text);

                // 龙爪页签：穿着的龙爪，0 级到 1 级的两条属性，消耗 1 块强化石与 100 金币
                Assert.True(Stage.inst.SimulateClick(view.GetChild("tabList").asCom.GetChild("dragon")));
                // Index 3 of Function is the dragon page.
                Assert.Equal(3, view.GetController("Function").selectedIndex);
                Assert.Equal(1, view.GetChild("equiplist").asList.numItems);
                GComponent right = view.GetChild("dragon").asCom.GetChild("rightprop").asCom;
                Assert.Equal("龙爪", right.GetChild("nowequipname").text);
                Assert.Equal(2, right.GetChild("proplist").asList.numItems);
                Assert.Equal(1, right.GetChild("costList").asList.numItems);
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(right.GetChild("yes")));
                // The dragon claw strengthen sends C_BADGE_UPLEVEL_REQ with the claw's object id
                // 903.
                Assert.Equal(903u, GameHarness.Expect(ClientCmdDef.C_BADGE_UPLEVEL_REQ, BadgeUp.Parser).ItemObj);
            });
            BagTests.CloseView(UIDefine.EquipStrengthView);
        }
    }
}

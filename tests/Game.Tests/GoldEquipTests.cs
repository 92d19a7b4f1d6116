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
            MainView main = BagTests.HeroEnters(((PropCode)1016, 1000)); // 1016：金币的属性
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(961, 23011, 5));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            // 服务器：左手位（25）穿着一阶金装左手剑，格子已解锁，强化 0 级
            var all = new GoldEquipAllData();
            all.EquipMap.Add(25, BagTests.Item(960, 23001, 1));
            var grade = new GoldEquipOneGradeBag();
            grade.StrengthenMap.Add(25, 0);
            grade.SlotUnlockMap.Add(25, true);
            all.GradeMap.Add(1, grade);
            GameHarness.Push(ServerCmdDef.S_GOLDEQUIP_ALLDATA, all);

            BagTests.OpenFromMenu(main, EnumFunctionId.GoldEquip);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.GoldEquipFeedView));
            var view = new MidGoldEquipFeedView(UIMgr.Instance.GetPanel(UIDefine.GoldEquipFeedView.name).view);
            GList list = view.equipListCom.GetChild("equiplist").asList;
            Assert.Equal(9, list.numItems);
            Assert.Equal("金装左手剑", list.GetChildAt(0).asCom.GetChild("equipName").text);
            GComponent right = view.Intensify.GetChild("rightprop").asCom;
            Assert.Equal("100", right.GetChild("costvalue").asCom.GetChild("needmoney").text); // GoldEquipStrengthenDB：1 级 100 金币
            Assert.True(view.tabList.asCom.GetChild("strength").asCom.GetChild("redPoint").visible); // 材料与金币够：强化页签的红点（模型登记）

            // 强化：发出请求（一阶、左手位）
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(right.GetChild("yes")));
            GoldEquipStrengthen req = GameHarness.Expect(ClientCmdDef.C_GOLDEQUIP_STRENGTHEN, GoldEquipStrengthen.Parser);
            Assert.Equal(1u, req.Grade);
            Assert.Equal(25u, req.Pos);

            // 服务器：强化到 1 级；强化页显示 1 级与 2 级的消耗
            GameHarness.Push(ServerCmdDef.S_GOLDEQUIP_STRENGTHEN, new GoldEquipStrengthen { Grade = 1, Pos = 25, StrengthenLv = 1, Ret = 0 });
            PlayerLoopRunner.RunFrames(2);
            Assert.Equal("1", right.GetChild("leveltip").asCom.GetChild("nowlevel").text);
            Assert.Equal("200", right.GetChild("costvalue").asCom.GetChild("needmoney").text);

            BagTests.CloseView(UIDefine.GoldEquipFeedView);
        }
    }
}

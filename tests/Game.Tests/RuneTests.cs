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
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40));
            ObjProperty rune = BagTests.Item(961, 31001, 1);
            rune.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Level, IntValue = 1 });
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(rune);
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            // 登录时服务器发来符文栏：第 1 栏五个空位
            var tab = new RuneTab { Tabid = 1 };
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

            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(mid.BtnAutoAdd));
            RuneEngrave req = GameHarness.Expect(ClientCmdDef.C_RUNE_ENGRAVE_REQ, RuneEngrave.Parser);
            Assert.Single(req.List);
            Assert.Equal(1, req.List[0].Id);
            Assert.Equal(961u, req.List[0].Runeobj);

            // 服务器：镶好了（符文离开背包，位上是它）
            var ack = new RuneEngrave();
            ack.List.Add(new RuneEngraveUnit { Id = 1, Pos = req.List[0].Pos, Runeobj = 961, Res = 0, Ackdata = new RuneUnit { Idx = 31001, Level = 1 } });
            GameHarness.Push(ServerCmdDef.S_DELETE_ITEM_ACK, new DeleteItem { ItemobjID = 961 });
            GameHarness.Push(ServerCmdDef.S_RUNE_ENGRAVE_ACK, ack);
            PlayerLoopRunner.RunFrames(2);
            GButton slot = new[] { mid.Rune1, mid.Rune2, mid.Rune3, mid.Rune4, mid.Rune5 }[req.List[0].Pos];
            Assert.Equal("攻击符文", slot.GetChild("textBg").text);

            // 点镶好的符文：符文提示；升级：升级界面（强化石够），升级发出请求
            var bag2 = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag2.PakageItem_.Add(BagTests.Item(962, 10003, 5));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag2);
            Assert.True(Stage.inst.SimulateClick(slot.GetChild("runeBg").asCom.GetChild("icon")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsRuneView)));
            var tip = new MidTipsRuneView(UIMgr.Instance.GetPanel(UIDefine.TipsRuneView.name).view);
            Assert.True(Stage.inst.SimulateClick(tip.itemTip.GetChild("listBtns").asCom.GetChild("btnLvUp")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.RuneUpgradeView)));
            var upgrade = new MidRuneUpgradeView(UIMgr.Instance.GetPanel(UIDefine.RuneUpgradeView.name).view);
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(upgrade.BtnUpgrade));
            RuneUpLv up = GameHarness.Expect(ClientCmdDef.C_RUNE_UPLV_REQ, RuneUpLv.Parser);
            Assert.Equal(1, up.Tab);
            Assert.Equal(req.List[0].Pos, up.Pos);
            UIMgr.Instance.HidePanel(UIDefine.RuneUpgradeView);

            BagTests.CloseView(UIDefine.RunesView);
        }
    }
}

/*
 * Walks the ornament flow. The bag gets object 731 and the decoration data selects slot 1, then
 * the menu opens OrnamentView. Clicking the empty first slot opens the selection view, and
 * choosing the item sends an equip request for slot 1; the reply places it in OrnamentModel.
 * Clicking the slot again shows the equip tip and the selection view, whose first entry sends an
 * unequip request, and the reply empties the slot and closes the tip. The view is closed at the
 * end.
 */
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>纹饰（任务 26）：主界面的纹饰菜单打开纹饰界面，按 OrnamentDB 列出纹饰位；点空着的位、背包里有它的纹饰时出选择界面，选一件发出佩戴请求，服务器答复后它在位上；点戴着的位出它的提示和选择界面，选卸下发出卸下请求，答复后位空了。</summary>
    public class OrnamentTests
    {
        [Fact]
        public void OrnamentViewPutsOnAndTakesOff()
        {
            MainView main = BagTests.HeroEnters();
            // A single bag page holding object 731 of item 20301, the only ornament the selection
            // view can offer.
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(731, 20301, 1));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            GameHarness.Push(ServerCmdDef.S_DECORATION_ALLDATA, new DecorationAllData { SelectSlot = 1 });

            BagTests.OpenFromMenu(main, EnumFunctionId.WenShi);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.OrnamentView));
            var mid = new MidOrnamentView(UIMgr.Instance.GetPanel(UIDefine.OrnamentView.name).view);
            Assert.Equal(3, mid.equipList.numItems); // OrnamentDB 的两个纹饰位和一个空格

            // 第 1 位空着，背包里有纹饰之戒：选择界面列出它（第 0 项是卸下），选它发出佩戴到第 1 位
            Assert.True(Stage.inst.SimulateClick(mid.equipList.GetChildAt(0)));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.OrnamentSelEquipView)));
            var sel = new MidOrnamentSelEquipView(UIMgr.Instance.GetPanel(UIDefine.OrnamentSelEquipView.name).view);
            // Two entries: take off at index 0 and the bag's ornament at index 1.
            Assert.Equal(2, sel.list.numItems);
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(sel.list.GetChildAt(1)));
            DecorationPutOn putOn = GameHarness.Expect(ClientCmdDef.C_DECORATION_EQUIP, DecorationPutOn.Parser);
            Assert.Equal(731u, putOn.ObjID);
            Assert.Equal(1u, putOn.Pos);
            // Ret 0 is the successful equip reply that fills slot 1 in the model.
            GameHarness.Push(ServerCmdDef.S_DECORATION_EQUIP, new DecorationPutOn { Ret = 0, ObjID = 731, Pos = 1 });
            Assert.Equal(731u, Singleton<OrnamentModel>.Instance.GetItemBySlot(1).ObjId);

            // 点戴着纹饰的第 1 位：它的装备提示和选择界面；选择界面的卸下项发出卸下第 1 位，答复后位空了
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.OrnamentSelEquipView));
            Assert.True(Stage.inst.SimulateClick(mid.equipList.GetChildAt(0)));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.OrnamentSelEquipView)));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TipsEquipView));
            GameHarness.Drain();
            // Entry 0 of the selection list is take off, which sends the unequip for the clicked
            // slot.
            Assert.True(Stage.inst.SimulateClick(sel.list.GetChildAt(0)));
            Assert.Equal(1u, GameHarness.Expect(ClientCmdDef.C_DECORATION_UNEQUIP, DecorationTackOff.Parser).Pos);
            GameHarness.Push(ServerCmdDef.S_DECORATION_UNEQUIP, new DecorationTackOff { Ret = 0, Pos = 1 });
            Assert.Null(Singleton<OrnamentModel>.Instance.GetItemBySlot(1));
            // The unequip reply also closes the equip tip opened with the selection view.
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.TipsEquipView));

            BagTests.CloseView(UIDefine.OrnamentView);
        }
    }
}

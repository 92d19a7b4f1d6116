/*
 * Checks fragment inlay from the main menu. The server pushes the fragment bag and the unlocked
 * holes. Clicking an open empty hole opens fragment selection, and inlaying sends a request after
 * a confirm dialog. The server's echo then fills the hole with the fragment's name. The test then
 * switches to the synthesis tab, one-click adds three fragments, and confirms the composite
 * request. Finally, switching the accessory equipment type asks to clear the added fragments and
 * shows an empty list. Fragments builds the fragment bag that is pushed at the start and again
 * before one-click add.
 */
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>碎片镶嵌（任务 27）：主界面的碎片镶嵌菜单打开镶嵌界面，服务器发来碎片背包与孔的解锁；点开着的空孔弹出碎片选择，镶嵌确认后发出请求，服务器回包后孔里是这块碎片；点合成页签换到合成页，一键放入三块碎片，合成确认后发出请求。</summary>
    public class FragmentInlayTests
    {
        [Fact]
        public void InlayAFragmentIntoAnOpenHole()
        {
            MainView main = BagTests.HeroEnters(((PropCode)1016, 1000)); // 1016：金币的属性
            GameHarness.Push(ServerCmdDef.S_FRAGMENT_PKG, Fragments(1));
            // 服务器：装备类（1）每个装备位的孔；头盔位的第 1 个孔已解锁、空着
            var equipType = new FragmentInlayTypeData { RefiningLevel = 0 };
            // Every position of the equip class gets an empty entry. Only the helm's hole 1 is
            // unlocked, so the later click on the first hole opens fragment selection.
            foreach (EnumEquipPos pos in FragmentInlayModel.ShowPosType[FragmentInlayModel.PosType.Equip])
            {
                equipType.PosMap.Add((int)pos, new FragmentInlayPosData());
            }
            equipType.PosMap[(int)EnumEquipPos.Helm].UnlockMap.Add(1, true);
            var all = new FragmentInlayAllData();
            all.TypeMap.Add(1, equipType);
            // The type map is keyed by class 1, the equip class whose holes the add page lists.
            GameHarness.Push(ServerCmdDef.S_FRAGMENTINLAY_ALLDATA, all);

            BagTests.OpenFromMenu(main, EnumFunctionId.FragmentInlayAdd);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.FragmentInlayMainView));
            var page = new TALNEZOGame.MidFragmentInlayAddSubView(new Game.MidFragmentInlayMainView(UIMgr.Instance.GetPanel(UIDefine.FragmentInlayMainView.name).view).FragmentInlayAddSubView);
            Assert.Equal(2, page.listItem.numItems); // FragmentHoleDB：装备类两个孔
            Assert.True(new Game.MidFragmentInlayMainView(UIMgr.Instance.GetPanel(UIDefine.FragmentInlayMainView.name).view).listTab.GetChild("tabAddSub").asCom.GetChild("redPoint").visible); // 空着的孔、背包里有碎片：镶嵌页签的红点（FragmentInlayModel 登记）

            // 点第 1 个孔：碎片选择列出背包里的力量碎片；选中它，镶嵌，确认后发出请求
            Assert.True(Stage.inst.SimulateClick(page.listItem.GetChildAt(0)));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.FragmentInlaySelectedView)
                && UIMgr.Instance.GetPanel(UIDefine.FragmentInlaySelectedView.name).view.visible)); // 排好版后的下一帧才显示
            // The selection list shows the single fragment stack in the bag. Clicking it selects
            // it before the add button is pressed.
            var select = new Game.MidFragmentInlaySelectedView(UIMgr.Instance.GetPanel(UIDefine.FragmentInlaySelectedView.name).view);
            Assert.Equal(1, select.listItem.numItems);
            Assert.True(Stage.inst.SimulateClick(select.listItem.GetChildAt(0)));
            Assert.True(Stage.inst.SimulateClick(select.btnAdd));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
            // Drain comes after the dialog opens, so that the Expect below reads the inlay request
            // sent by the OK click.
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            // The request names the helm position, hole 1, fragment object 981 and class 1.
            FragmentInlayReplace req = GameHarness.Expect(ClientCmdDef.C_FRAGMENTINLAY_INLAY, FragmentInlayReplace.Parser);
            Assert.Equal((uint)EnumEquipPos.Helm, req.Pos);
            Assert.Equal(1u, req.Hole);
            Assert.Equal(981u, req.ObjID);
            Assert.Equal(1, req.Type);

            // 服务器：镶嵌成功；孔里是力量碎片
            GameHarness.Push(ServerCmdDef.S_FRAGMENTINLAY_INLAY, new FragmentInlayReplace { Pos = (uint)EnumEquipPos.Helm, Hole = 1, ObjID = 981, Type = 1, Ret = 0 });
            // Two frames give the list time to refresh before the hole's name is read.
            PlayerLoopRunner.RunFrames(2);
            Assert.Equal("力量碎片", page.listItem.GetChildAt(0).asCom.GetChild("textName").text);

            // 合成页签：合成页列出背包里这一阶的碎片
            var mainView = new Game.MidFragmentInlayMainView(UIMgr.Instance.GetPanel(UIDefine.FragmentInlayMainView.name).view);
            Assert.True(Stage.inst.SimulateClick(mainView.listTab.GetChild("tabSynSub")));
            // The synthesis page is index 1 of ctrlPage.
            Assert.Equal(1, mainView.ctrlPage.selectedIndex);
            Assert.Equal(1, mainView.FragmentInlaySynSubView.GetChild("listItem").asList.numItems);
            Assert.True(mainView.FragmentInlaySynSubView.GetChild("listItem").asList.GetChildAt(0).asCom.GetChild("itemCom").asCom.GetChild("loader_runeLevel").visible); // 力量碎片的等级（TypeValue 1:1:10 的 1）
            GameHarness.Push(ServerCmdDef.S_FRAGMENT_PKG, Fragments(3)); // 背包里还有三块力量碎片
            // One-click add fills the slots from the bag pushed just above, which now holds three
            // fragments.
            Assert.True(Stage.inst.SimulateClick(mainView.FragmentInlaySynSubView.GetChild("btnOneClickAdd")));
            Assert.True(Stage.inst.SimulateClick(mainView.FragmentInlaySynSubView.GetChild("btnCraft")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            // The composite request maps item 37001 to 3, the three fragments that one-click add
            // put in.
            Assert.Equal(3u, GameHarness.Expect(ClientCmdDef.C_FRAGMENTINLAY_COMPOSITE, FragmentInlayComposite.Parser).ItemIdxMap[37001]);

            // 饰品页签：问过是否清空放入的碎片，换到饰品类的一阶（FragmentCompositeDB 类型 2），背包里没有饰品类碎片
            GameHarness.Clean(() =>
            {
                GComponent syn = mainView.FragmentInlaySynSubView;
                // Changing the equipment type while fragments are added first opens a confirm
                // dialog to clear them.
                Assert.True(Stage.inst.SimulateClick(syn.GetChild("btnEquipPosType_2")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
                Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
                // After confirming, the tab list holds one tier and the empty-bag text shows,
                // because the bag holds no accessory fragments.
                Assert.Equal(1, syn.GetChild("listTab").asList.numItems);
                Assert.True(syn.GetChild("textNoItems").visible);
            });

            BagTests.CloseView(UIDefine.FragmentInlayMainView);
        }

        /// <summary>碎片背包：count 块力量碎片（981）。</summary>
        private static PakageItem Fragments(int count)
        {
            var fragments = new PakageItem { CurPage = 1, TotalPage = 1 };
            fragments.PakageItem_.Add(BagTests.Item(981, 37001, count));
            return fragments;
        }
    }
}

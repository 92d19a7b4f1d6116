/*
 * Drives the attribute features through the real UI: each test enters the world through
 * BagTests.HeroEnters with pushed hero properties, clicks FairyGUI objects with
 * Stage.inst.SimulateClick, reads the outgoing request with GameHarness.Expect and feeds the
 * server's reply with GameHarness.Push. GameHarness.Drain is called right before the click whose
 * request is then read. Each test ends with BagTests.CloseView, which hides its panel and leaves
 * the world, so the next test in the fixed order starts from the login state.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>属性（任务 22）：主界面的加点按钮打开加点界面（建议页），按建议方案分配属性点，确定发出加点请求，服务器答复成功后点数重算；重置方案弹出确认。</summary>
    public class AttrTests
    {
        /// <summary>
        /// Gives the hero 5 unspent points, opens the add-point view from the button on the main
        /// view's chat component, and checks that suggested plan 1 sends Str 3 and Vit 2. It then
        /// checks that a property push refreshes the first attribute row and that reset asks for
        /// confirmation.
        /// </summary>
        [Fact]
        public void AddPointViewSpendsStatusPointsBySuggestion()
        {
            // These 5 points are the ones the suggestion later splits as 3 + 2.
            BagTests.HeroEnters((PropCode.Attr_StatusPoint, 5));
            // 登录时服务器发来技能方案（没有方案时当前方案 1 为空）
            GameHarness.Push(ServerCmdDef.S_SKILL_SCHEME_ALL, new AllSkillScheme { CurSchemeID = 1 });

            // 主界面（MainChatView）有属性点时显示的加点按钮
            GButton addPoint = UIMgr.Instance.GetPanel(UIDefine.MainView.name).view.GetChild("objChat").asCom.GetChild("btnAddPoint").asButton;
            Assert.True(addPoint.visible);
            Assert.True(Stage.inst.SimulateClick(addPoint));
            // RunFramesUntil's result is asserted, so the test fails if the view never opens
            // within its frame limit.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SkillAddAttrView)));
            var mid = new MidSkillAddAttrView(UIMgr.Instance.GetPanel(UIDefine.SkillAddAttrView.name).view);
            // selList holds two suggestion entries and noneAttr five attribute rows; row 0 of
            // noneAttr is the one read again after the server reply.
            Assert.Equal(2, mid.selList.numItems);
            Assert.Equal(5, mid.noneAttr.numItems);

            // 建议方案 1（力量 3、体质 2）分完 5 点，确定发出
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(mid.btnUse));
            MultAllotStatusPoint allot = GameHarness.Expect(ClientCmdDef.C_MULT_ALLOT_STATUSPOINT, MultAllotStatusPoint.Parser);
            // AllType is flattened into a type-to-points map. A repeated AttType would overwrite
            // rather than add, and a type that is absent makes the indexer throw
            // KeyNotFoundException, which fails the test.
            var points = new Dictionary<uint, int>();
            foreach (var p in allot.AllType)
            {
                points[p.AttType] = p.Point;
            }
            Assert.Equal(3, points[(uint)PropCode.Attr_Str]);
            Assert.Equal(2, points[(uint)PropCode.Attr_Vit]);

            // 服务器：属性点用完，力量加上，加点成功
            var change = new ObjProperty { ObjID = World.HeroId };
            // The property change is pushed before the success reply, so by the time
            // S_ALLOTSTATUSPOINT is handled the hero already has Str 3 and 0 points left.
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_StatusPoint, IntValue = 0 });
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Str, IntValue = 3 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
            GameHarness.Push(ServerCmdDef.S_ALLOTSTATUSPOINT, new AllotStatusPoint { Ret = 0 });
            // No frames run between the push and this read, so the row is refreshed while the
            // pushes are handled.
            Assert.Equal("3", mid.noneAttr.GetChildAt(0).asCom.GetChild("value").text);

            // 重置：确认框
            Assert.True(Stage.inst.SimulateClick(mid.btnResetPoint));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView));
            // The dialog is hidden instead of confirmed, so no reset request goes out.
            UIMgr.Instance.HidePanel(UIDefine.CommonCheckView);
            BagTests.CloseView(UIDefine.SkillAddAttrView);
        }
    
        /// <summary>背包的属性页（BagAttrSubView）：名字、剩余属性点、五项属性按 AttributeDisplayDB 列出主角的值；改名按钮打开改名界面，确认后发出改名请求，服务器答复成功后关上。</summary>
        [Fact]
        public void BagAttrPageShowsTheHeroAndRenames()
        {
            // The 3 points become the remaining-points text and Str 7 becomes the value of the
            // first row in the five-attribute list.
            MainView main = BagTests.HeroEnters((PropCode.Attr_StatusPoint, 3), (PropCode.Attr_Str, 7));
            // The rename card (object 971) has to be in the bag, because the rename request later
            // carries its object id.
            var items = new PakageItem { CurPage = 1, TotalPage = 1 };
            items.PakageItem_.Add(BagTests.Item(971, 997, 1)); // 改名卡
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, items);
            BagTests.OpenFromMenu(main, EnumFunctionId.Bag);
            var bag = new MidBagView(UIMgr.Instance.GetPanel(UIDefine.BagView.name).view);
            Assert.True(Stage.inst.SimulateClick(bag.list_tab.GetChild("tabAttr"))); // 属性页签（页签列表的选中跟着页控制器）
            // Page index 1 is the attribute page.
            Assert.Equal(1, bag.ctPage.selectedIndex);
            // The condition is always false, so this simply runs 30 frames; the returned value is
            // not checked.
            GameHarness.RunFramesUntil(() => false, 30); // 属性列表在 0.2 秒后重建
            var attr = new MidBagAttrSubView(bag.pageAttr);
            Assert.Equal("me", attr.txtName.text);
            Assert.Equal("3", attr.attributeNum.text);
            GList five = attr.objProp.GetChild("listFive").asList;
            Assert.Equal(5, five.numItems);
            Assert.Equal("力量", five.GetChildAt(0).asCom.GetChild("txtPropName").asCom.GetChild("title").text);
            Assert.Equal("7", five.GetChildAt(0).asCom.GetChild("txtPropValue").asCom.GetChild("title").text);
            Assert.Equal("当前生命", ((AttributeDisplayMeta)attr.objProp.GetChild("barHp").data).Display); // 血条点开的属性说明

            // 改名：输入新名字，确认框里确定，发出改名请求；服务器答复成功（100）后改名界面关上
            Assert.True(Stage.inst.SimulateClick(attr.btnRename));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.BagRenameView)));
            var rename = new MidBagRenameView(UIMgr.Instance.GetPanel(UIDefine.BagRenameView.name).view);
            rename.inputName.SimulateInput("新名字");
            Assert.True(Stage.inst.SimulateClick(rename.btnRename));
            // Confirming the new name first opens CommonCheckView; the request goes out only from
            // its OK button.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            CChangeOfName req = GameHarness.Expect(ClientCmdDef.C_CHANGE_OF_NAME, CChangeOfName.Parser);
            Assert.Equal("新名字", req.NewName);
            // ItemObj is the card's object id 971, not its item index 997.
            Assert.Equal(971, req.ItemObj);
            GameHarness.Push(ServerCmdDef.S_CHANGE_OF_NAME_RES, new CChangeOfName { Res = 100 });
            // The view is checked closed right after the push, with no frames run, so the success
            // reply closes it during the push.
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.BagRenameView));

            BagTests.CloseView(UIDefine.BagView);
        }
    }
}

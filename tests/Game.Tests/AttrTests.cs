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
        [Fact]
        public void AddPointViewSpendsStatusPointsBySuggestion()
        {
            BagTests.HeroEnters((PropCode.Attr_StatusPoint, 5));
            // 登录时服务器发来技能方案（没有方案时当前方案 1 为空）
            GameHarness.Push(ServerCmdDef.S_SKILL_SCHEME_ALL, new AllSkillScheme { CurSchemeID = 1 });

            // 主界面（MainChatView）有属性点时显示的加点按钮
            GButton addPoint = UIMgr.Instance.GetPanel(UIDefine.MainView.name).view.GetChild("objChat").asCom.GetChild("btnAddPoint").asButton;
            Assert.True(addPoint.visible);
            Assert.True(Stage.inst.SimulateClick(addPoint));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SkillAddAttrView)));
            var mid = new MidSkillAddAttrView(UIMgr.Instance.GetPanel(UIDefine.SkillAddAttrView.name).view);
            Assert.Equal(2, mid.selList.numItems);
            Assert.Equal(5, mid.noneAttr.numItems);

            // 建议方案 1（力量 3、体质 2）分完 5 点，确定发出
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(mid.btnUse));
            MultAllotStatusPoint allot = GameHarness.Expect(ClientCmdDef.C_MULT_ALLOT_STATUSPOINT, MultAllotStatusPoint.Parser);
            var points = new Dictionary<uint, int>();
            foreach (var p in allot.AllType)
            {
                points[p.AttType] = p.Point;
            }
            Assert.Equal(3, points[(uint)PropCode.Attr_Str]);
            Assert.Equal(2, points[(uint)PropCode.Attr_Vit]);

            // 服务器：属性点用完，力量加上，加点成功
            var change = new ObjProperty { ObjID = World.HeroId };
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_StatusPoint, IntValue = 0 });
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Str, IntValue = 3 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
            GameHarness.Push(ServerCmdDef.S_ALLOTSTATUSPOINT, new AllotStatusPoint { Ret = 0 });
            Assert.Equal("3", mid.noneAttr.GetChildAt(0).asCom.GetChild("value").text);

            // 重置：确认框
            Assert.True(Stage.inst.SimulateClick(mid.btnResetPoint));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView));
            UIMgr.Instance.HidePanel(UIDefine.CommonCheckView);
            BagTests.CloseView(UIDefine.SkillAddAttrView);
        }
    }
}

/*
 * Runs the Alice gift panel from start to finish. A hero property change carries a serialized
 * meAliceGift that marks day 1 as claimable. The panel is then opened from the main menu and its
 * rows and price are checked. The claim click must send C_ALICE_GIF for day 1. Dispose leaves the
 * world, so each test starts again from World.Enter.
 */
using FairyGUI;
using Google.Protobuf;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 活动礼包（任务 66，爱丽丝礼包）：主界面右侧菜单的爱丽丝打开爱丽丝礼包，按 AliceGiftDB 列出每天的礼包；服务器在主角属性里
    /// 记下可领的那天，点领取发出请求；付费礼包显示充值价。
    /// </summary>
    public class DrawEventTests : System.IDisposable
    {
        public void Dispose() => World.Leave();
        [Fact]
        public void AliceGiftListsDaysAndClaims()
        {
            MainView main = World.Enter(10);
            // 第 1 天的礼包可领（服务器改主角属性 Attr_AliceGiftInfo：天号、状态 1）
            var info = new meAliceGift { AliceGiftOpenDay = 1 };
            info.List.Add(new Currency { Value1 = 1, Value2 = 1 });
            var change = new ObjProperty { ObjID = World.HeroId };
            // Unlike the integer properties in the other tests, this one travels as bytes: ValType
            // 8 with the protobuf-encoded meAliceGift in StrValue. The client reads it from
            // StrValue, not IntValue.
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_AliceGiftInfo, ValType = 8, StrValue = info.ToByteString() });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
            GameHarness.Drain();

            // 主界面爱丽丝礼包按钮（FunctionUnlockDB 3219 → 跳转 2002）
            BagTests.OpenFromMenu(main, EnumFunctionId.AliceGift);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.AliceGiftView));
            var mid = new MidAliceGiftView(UIMgr.Instance.GetPanel(UIDefine.AliceGiftView.name).view);
            Assert.Equal(2, mid.giftList.numItems);
            GComponent day1 = mid.giftList.GetChildAt(0).asCom;
            Assert.Equal(1, day1.GetController("lock").selectedIndex);
            Assert.Equal(1, day1.GetController("ctState").selectedIndex);
            // Row 1 is the paid gift, so its buy button title is the money symbol followed by the
            // price 30, not a claim state.
            Assert.Equal(GlobalVar.MONEY_SYMBOL + "30", mid.giftList.GetChildAt(1).asCom.GetChild("buy").asButton.title);
            Assert.True(Stage.inst.SimulateClick(day1.GetChild("get")));
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_ALICE_GIF, Currency.Parser).Value1);
            UIMgr.Instance.HidePanel(UIDefine.AliceGiftView);
            GameHarness.Frame();
        }
    }
}

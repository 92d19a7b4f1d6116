using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>背包分解（任务 20）：背包的分解按钮打开分解界面，勾选白色品质选中可分解的道具并列出分解所得，分解发出 SPLIT_ITEM；服务器答复、收回道具后背包里没有它了。</summary>
    public class BagDecomposeTests
    {
        [Fact]
        public void BagDecomposeViewResolvesTheChosenItems()
        {
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40));
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(821, 10010, 3)); // 残破符石：分解得 2 个星辰石
            bag.PakageItem_.Add(BagTests.Item(822, 10001, 1));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            BagTests.OpenFromMenu(main, EnumFunctionId.Bag);
            var page = new MidBagItemSubView(new MidBagView(UIMgr.Instance.GetPanel(UIDefine.BagView.name).view).pageBag);

            Assert.True(Stage.inst.SimulateClick(page.btnDecompose));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.BagDecomposeView)));
            var mid = new MidBagDecomposeView(UIMgr.Instance.GetPanel(UIDefine.BagDecomposeView.name).view);
            // 点残破符石：选中，列出分解所得（2 个星辰石一堆 3 个：6 个）
            Assert.Equal(0, mid.listResult.numItems);
            Assert.True(Stage.inst.SimulateClick(mid.listItem.GetChildAt(0)));
            Assert.Equal(1, mid.listResult.numItems);
            Assert.Equal("1001", (mid.listResult.GetChildAt(0).asCom.GetChild("objItem") as CommonItemCom).GetItemMeta().ItemIdx.ToString());

            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(mid.btnDecompose));
            SplitItem split = GameHarness.Expect(ClientCmdDef.SPLIT_ITEM, SplitItem.Parser);
            Assert.Equal(new uint[] { 821 }, split.List);
            GameHarness.Push(ServerCmdDef.SPLIT_ITEM_ACK, new SplitItem { Result = 0 });
            GameHarness.Push(ServerCmdDef.TAKEBACK_ITEM, new DeductItem { ParcelId = 1, ObjID = 821 });
            Assert.Null(Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(821));
            Assert.True(GameHarness.RunFramesUntil(() => mid.listResult.numItems == 0));

            UIMgr.Instance.HidePanel(UIDefine.TipsRewardView);
            UIMgr.Instance.HidePanel(UIDefine.BagDecomposeView);
            BagTests.CloseView(UIDefine.BagView);
        }
    }
}

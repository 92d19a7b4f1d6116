/*
 * Checks the crafting screen from the main menu. It lists menus and recipes from config, and the
 * compose request defaults to as many batches as the bag's materials allow. Bag and energy changes
 * pushed by the server update item counts and the energy preview. The tests also cover the energy
 * refill dialog, which picks potions up to the energy limit and sends one use request per potion
 * kind. The last test checks when a recipe counts as newly learned for the red dot. It edits a
 * shared config row and restores it in finally.
 */
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>打造（任务 29）：主界面的打造菜单打开合成界面，按 ComposeMenuDB 列出菜单与配方、消耗与产物，合成（默认材料够做的次数）发出请求，服务器扣材料、给产物。</summary>
    public class ComposeTests
    {
        [Fact]
        public void ComposeViewListsRecipesAndComposes()
        {
            // The hero enters with a bag size of 40 and an energy value of 10.
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40), (PropCode.Attr_Energy, 10));
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            // Six units of item 10001, under object id 951, are the material for the recipe used
            // below.
            bag.PakageItem_.Add(BagTests.Item(951, 10001, 6));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            // 登录时服务器发来已学的工艺（Init 1 的配方本地就有）
            GameHarness.Push(ServerCmdDef.S_TECH_DATA_NTF, new TechData { Type = (int)ETechInfoUpdateType.Add });

            BagTests.OpenFromMenu(main, EnumFunctionId.Compose);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.ComposeView));
            var mid = new MidComposeView(UIMgr.Instance.GetPanel(UIDefine.ComposeView.name).view);
            // The top bar holds two menus. The left menu holds one group, whose expanded list is
            // opened by clicking it.
            Assert.Equal(2, mid.listTopMenu.numItems);
            // 左侧菜单（药水）展开，点其中的配方
            Assert.Equal(1, mid.listLeftMenu.numItems);
            GComponent menu = mid.listLeftMenu.GetChildAt(0).asCom;
            Assert.True(Stage.inst.SimulateClick(menu));
            GList recipes = menu.GetChild("listMenu").asList;
            Assert.Equal(1, recipes.numItems);
            Assert.True(Stage.inst.SimulateClick(recipes.GetChildAt(0)));
            // Selecting the recipe shows its product, the experience potion, together with one
            // consume row.
            Assert.Equal("经验药水", (mid.objItemCompose as CommonItemCom).GetItemMeta().Name);
            Assert.Equal(1, mid.listConsume.numItems);

            // Drain clears earlier traffic, so that Expect reads the compose request produced by
            // this click.
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(mid.btnCompose));
            PlayerLoopRunner.RunFrames(5);
            TechComposeReq req = GameHarness.Expect(ClientCmdDef.C_TECH_COMPOSE_REQ, TechComposeReq.Parser);
            Assert.Equal(1001, req.Id);
            Assert.Equal(3, req.Count); // 默认做材料够的次数：6 瓶药水，每次 2 瓶

            // 服务器：药水用完，3 瓶经验药水入包，合成回包
            GameHarness.Push(ServerCmdDef.S_DELETE_ITEM_ACK, new DeleteItem { ItemobjID = 951 });
            GameHarness.Push(ServerCmdDef.ITEM_INTO_PACKAGE, new ItemIntoPackage { ParcelId = 1, NewItem = BagTests.Item(952, 10002, 3) });
            GameHarness.Push(ServerCmdDef.S_TECH_COMPOSE_ACK, new TechComposeReq { Id = 1001, Count = 3 });
            // Item counts are taken from the pushed bag changes: 10001 drops to 0 and 10002 rises
            // to 3.
            Assert.Equal(0, Singleton<ItemModel>.Instance.GetItemCount(10001));
            Assert.Equal(3, Singleton<ItemModel>.Instance.GetItemCount(10002));

            BagTests.CloseView(UIDefine.ComposeView);
        }

        /// <summary>补体力（合成界面的加号）：打开时先选能补到上限的药水（大的先，按整瓶），确定后对两种药水各发使用请求。</summary>
        [Fact]
        public void AddEnergyPicksPotionsUpToTheLimit()
        {
            MainView main = BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40), (PropCode.Attr_Energy, 150)); // GlobalDB 的 TiliLimit 200
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(953, 999, 3)); // 体力药水，每瓶 20
            bag.PakageItem_.Add(BagTests.Item(954, 996, 4)); // 小体力药水，每瓶 5
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);

            BagTests.OpenFromMenu(main, EnumFunctionId.Compose);
            Assert.True(Stage.inst.SimulateClick(new MidComposeView(UIMgr.Instance.GetPanel(UIDefine.ComposeView.name).view).btnAdd));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ComposeAddEnergyView)));
            var add = new MidComposeAddEnergyView(UIMgr.Instance.GetPanel(UIDefine.ComposeAddEnergyView.name).view);
            // Energy is 150 and the limit is 200, so the gap is 50. Two 20-point potions cover 40,
            // and the remaining 10 takes two 5-point potions, so the bar previews the full 200.
            Assert.Equal(200, add.progEnergy.value); // 差 50：两瓶大的 40，再两瓶小的 10

            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(add.btnOk));
            UseItem big = GameHarness.Expect(ClientCmdDef.USE_ITEM, UseItem.Parser);
            // One use request is sent per potion kind, largest first: object 953 with count 2,
            // then object 954 with count 2.
            Assert.Equal((953u, 2u), (big.ObjID, big.Num));
            UseItem small = GameHarness.Expect(ClientCmdDef.USE_ITEM, UseItem.Parser);
            Assert.Equal((954u, 2u), (small.ObjID, small.Num));
            // Confirming closes the refill dialog.
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.ComposeAddEnergyView));

            BagTests.CloseView(UIDefine.ComposeView);
        }

        /// <summary>登录后第一次工艺同步：服务器发来的配方（Init 0，本地不带）不算新学的，没有红点；之后再学到的才算。</summary>
        [Fact]
        public void FirstTechSyncMarksNoRecipeAsNew()
        {
            GameHarness.EnterGame();
            Singleton<ComposeModule>.Instance.Clear(); // 如重新登录（GameManager.Clear）
            // The ComposeDB row is shared config. Its HasInit change is undone in finally, so that
            // later tests do not see recipe 2001 as a server-given recipe.
            var meta = (ComposeMeta)Singleton<DaoManager>.Instance.Query(DBName.ComposeDB, 2001);
            meta.HasInit = 0; // 强化石配方由服务器下发
            try
            {
                BagTests.HeroEnters();
                GameHarness.Push(ServerCmdDef.S_TECH_DATA_NTF, Tech(ETechInfoUpdateType.Add, 2001));
                // After the first sync, recipe 2001 is known but shows no red dot, because recipes
                // arriving in the first sync are not treated as new.
                Assert.True(Singleton<ComposeModule>.Instance.CheckComposeBook(2001));
                Assert.False(Singleton<ComposeModule>.Instance.CheckRedPointByComposeId(2001));

                // Removing the recipe and adding it back after the first sync makes it a newly
                // learned recipe, so the red dot turns on.
                GameHarness.Push(ServerCmdDef.S_TECH_DATA_NTF, Tech(ETechInfoUpdateType.Remove, 2001));
                GameHarness.Push(ServerCmdDef.S_TECH_DATA_NTF, Tech(ETechInfoUpdateType.Add, 2001));
                Assert.True(Singleton<ComposeModule>.Instance.CheckRedPointByComposeId(2001));
            }
            finally
            {
                meta.HasInit = 1;
            }
        }

        /// <summary>
        /// Builds a tech sync message with one recipe id and the given update type.
        /// </summary>
        private static TechData Tech(ETechInfoUpdateType type, int id)
        {
            var data = new TechData { Type = (int)type };
            data.List.Add(new TechUnit { Id = id });
            return data;
        }
    }
}

/*
 * Holds the bag tests and the shared helpers the other test classes call. HeroEnters enters the
 * world and pushes hero properties, Item builds one bag object, OpenFromMenu clicks a main-menu
 * button and waits out loading panels, and CloseView hides a panel and leaves the world. The tests
 * push PACKAGEITEM pages into ItemModel, drive the bag view with simulated clicks, and read the
 * requests the client sends. Dispose and CloseView both call World.Leave, so every test starts
 * logged out whether or not it opened a view.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>背包与道具（任务 20）：背包数据推送进 ItemModel：分页累加，新的第一页替换整个背包；丢弃请求指向背包。</summary>
    public class BagTests : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes the class instance after each test. This covers the model-only test,
        /// which never calls CloseView.
        /// </summary>
        public void Dispose() => World.Leave();
        /// <summary>
        /// Builds a one-object page of item 10001 with the stack count in Attr_Dura. CurPage and
        /// TotalPage decide whether ItemModel appends the page or replaces the bag.
        /// </summary>
        private static PakageItem Page(int page, int total, uint objId, int count)
        {
            var item = new ObjProperty { ObjID = objId };
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = 10001 });
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Dura, IntValue = count });
            var msg = new PakageItem { CurPage = page, TotalPage = total };
            msg.PakageItem_.Add(item);
            return msg;
        }

        [Fact]
        public void BagPagesFillItemModelAndAFirstPageReplacesTheBag()
        {
            World.Enter();
            var bag = Singleton<ItemModel>.Instance;

            // Page 1 and page 2 of 2 accumulate: 5 + 3 = 8 of item 10001, held in two grid
            // entries.
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, Page(1, 2, 501, 5));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, Page(2, 2, 502, 3));
            Assert.Equal(8, bag.GetItemCount(10001, true));
            Assert.Equal(2, bag.GetBagGridByPackbagType(EnumPackbagType.Item).items.Count);

            // 新的第一页替换整个背包
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, Page(1, 1, 503, 2));
            // After the new page 1 of 1, both 501 and 502 are gone and the count drops from 8 to
            // 2.
            Assert.Null(bag.GetItemPropertyDataInBagByObjId(501));
            Assert.Equal(2, bag.GetItemCount(10001, true));

            // 丢弃请求指向背包（包号 1）
            GameHarness.Drain();
            // Only the object id is passed in; pack id 1 in the request is filled in by
            // ItemModule.
            Singleton<ItemModule>.Instance.SendItemPeck(503);
            Peck peck = GameHarness.Expect(ClientCmdDef.PECK, Peck.Parser);
            Assert.Equal(503u, peck.ObjID);
            Assert.Equal(1, peck.PackId);
        }

        /// <summary>背包界面（任务 20）：列出背包里的道具，点格子出道具提示，使用多个时选数量后发使用请求，服务器改数量后格子跟着变；分类页签只列出那一类；整理发请求，回包后列表重排。</summary>
        [Fact]
        public void BagViewListsItemsTipUsesAndTidies()
        {
            MainView main = HeroEnters((PropCode.Attr_MaxPackage, 40));
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            // 811 is a stack of 5 of item 10002 and 812 a single 10001. FindCell locates 811 later
            // by its count text "5".
            bag.PakageItem_.Add(Item(811, 10002, 5));
            bag.PakageItem_.Add(Item(812, 10001, 1));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);

            OpenFromMenu(main, EnumFunctionId.Bag);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.BagView));
            var page = new MidBagItemSubView(new MidBagView(UIMgr.Instance.GetPanel(UIDefine.BagView.name).view).pageBag);
            // The all tab shows 510 cells whatever the bag holds; the count is still 510 after 811
            // is deleted.
            Assert.Equal(510, page.list_item.numItems);
            GComponent cell = FindCell(page.list_item, "5");
            Assert.NotNull(cell);
            // The count text shows owned objects out of the capacity 40 pushed through HeroEnters,
            // wrapped in UBB colour markup. It drops to 1 once 811 is deleted.
            Assert.Equal("[color=#529049]2[/color]/40", page.txtItemCount.text);

            // 点格子：道具提示；使用：数量选择（至多 5 个），确定后发 USE_ITEM
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(cell));
            PlayerLoopRunner.RunFrames(2);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.TipsItemView));
            var tip = new MidTipsItemView(UIMgr.Instance.GetPanel(UIDefine.TipsItemView.name).view);
            // Using a stack of 5 opens the number selector and closes the tip, instead of sending
            // USE_ITEM straight away.
            Assert.True(Stage.inst.SimulateClick(tip.itemTip.GetChild("listBtns").asCom.GetChild("btnlist").asCom.GetChild("btnUse")));
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.CommonNumSelectView));
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.TipsItemView));
            var num = new MidCommonNumSelectView(UIMgr.Instance.GetPanel(UIDefine.CommonNumSelectView.name).view);
            num.txtCount.SimulateInput("5a"); // 数量框里多打了个字母：数量不变
            Assert.Equal("5", num.txtCount.text);
            // The request carries object 811 and the full count 5, which was kept when the letter
            // was rejected.
            Assert.True(Stage.inst.SimulateClick(num.btnOk));
            UseItem use = GameHarness.Expect(ClientCmdDef.USE_ITEM, UseItem.Parser);
            Assert.Equal(811u, use.ObjID);
            Assert.Equal(5u, use.Num);

            // 服务器：用掉了，道具删除
            GameHarness.Push(ServerCmdDef.USEITEM_ACK, new UseItem { ObjID = 811, Ret = 0 });
            GameHarness.Push(ServerCmdDef.S_DELETE_ITEM_ACK, new DeleteItem { ItemobjID = 811 });
            Assert.True(GameHarness.RunFramesUntil(() => FindCell(page.list_item, "5") == null, 50));
            Assert.Equal("[color=#529049]1[/color]/40", page.txtItemCount.text);

            // 道具页签：只列出道具（剩下的一件）和一个待解锁的格子；装备页签：只有待解锁的格子
            Assert.True(Stage.inst.SimulateClick(page.tabItem));
            // The type controller's selected index equals the numeric value of
            // EnumPackbagType.Item.
            Assert.Equal((int)EnumPackbagType.Item, page.ctType.selectedIndex);
            Assert.Equal(2, page.list_item.numItems);
            Assert.True(Stage.inst.SimulateClick(page.tabEquip));
            Assert.Equal(1, page.list_item.numItems);
            Assert.True(Stage.inst.SimulateClick(page.tabAll));
            Assert.Equal(510, page.list_item.numItems);

            // 整理
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(page.btnClearUp));
            // Next returns the next sent message or null; through ?.id a null compares unequal to
            // the command id and fails the test.
            Assert.Equal(ClientCmdDef.C_AUTOTIDY_PAKAGE_ITEM, GameHarness.Next()?.id);
            // The tidy reply carries no body, so null is pushed.
            GameHarness.Push(ServerCmdDef.S_AUTOTIDY_PAKAGE_ITEM_ACK, null);

            CloseView(UIDefine.BagView);
        }

        /// <summary>背包的一键开启（任务 20）：普通与随机礼包（礼包类型 1、3）各整叠发一条使用请求，自选礼包（类型 2）不开。</summary>
        [Fact]
        public void BagQuickUseOpensAllGifts()
        {
            MainView main = HeroEnters((PropCode.Attr_MaxPackage, 40));
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(Item(821, 10006, 3));
            bag.PakageItem_.Add(Item(822, 10007, 2));
            // 823 (item 10005) is the one expected to stay unopened; only 821 and 822 should
            // produce requests.
            bag.PakageItem_.Add(Item(823, 10005, 1));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            OpenFromMenu(main, EnumFunctionId.Bag);
            var page = new MidBagItemSubView(new MidBagView(UIMgr.Instance.GetPanel(UIDefine.BagView.name).view).pageBag);
            // Index 1 of the quick-use list is taken to be the open-all button, and its title
            // confirms it.
            GButton openAll = page.quickCom.asCom.GetChild("listQuickUse").asList.GetChildAt(1).asButton;
            Assert.Equal("一键开启", openAll.title);

            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(openAll));
            var used = new Dictionary<uint, uint>();
            // Reads every queued request until Next returns null and keeps only USE_ITEM. used.Add
            // throws if the same object id is sent twice, so a duplicated request fails the test.
            for (var req = GameHarness.Next(); req != null; req = GameHarness.Next())
            {
                if (req.Value.id == ClientCmdDef.USE_ITEM)
                {
                    UseItem use = UseItem.Parser.ParseFrom(req.Value.body);
                    used.Add(use.ObjID, use.Num);
                }
            }
            // Whole stacks are used: 821 with 3 and 822 with 2.
            Assert.Equal(new Dictionary<uint, uint> { { 821, 3 }, { 822, 2 } }, used);

            CloseView(UIDefine.BagView);
        }

        /// <summary>点主界面菜单里该功能的按钮（ComMenuView：按功能开放表的 InterfaceId 跳转界面）。</summary>
        public static void OpenFromMenu(MainView main, EnumFunctionId funId)
        {
            // GetButtonByFunctionId returns null when the function has no menu button, and the
            // assert stops the test there.
            GButton button = main.GetButtonByFunctionId(funId);
            Assert.NotNull(button);
            Assert.True(Stage.inst.SimulateClick(button));
            // Two frames let the click's jump run. The wait below allows up to 100 more frames,
            // and its result is not asserted, so a panel still loading after that is left for the
            // caller's own checks.
            PlayerLoopRunner.RunFrames(2);
            // 到没有界面还在载入（界面在下一帧建成）
            GameHarness.RunFramesUntil(() => !UIMgr.Instance.dictAllPanel.Values.Any(p => p.panelState == UIPanelState.Loading), 100, 1);
        }

        /// <summary>背包界面（任务 20）：点装备出装备提示，穿上发出穿戴请求，服务器答复后它穿在武器位；点第一个锁着的格子，确认解锁的金币消耗后发出解锁请求。</summary>
        [Fact]
        public void BagViewEquipsAndUnlocksSlots()
        {
            // The 5000 gold covers the 1000 the slot unlock asks for at the end.
            MainView main = HeroEnters((PropCode.Attr_MaxPackage, 40), ((PropCode)1016, 5000)); // 1016：金币的属性
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(Item(813, 20001, 1));
            bag.PakageItem_.Add(Item(814, 23001, 1)); // 金装左手剑（可培养）
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            // 服务器：左手位（25）穿着一阶金装左手剑，格子已解锁
            var gold = new GoldEquipAllData();
            // GradeMap[1] is added before its SlotUnlockMap is used, because the protobuf map
            // indexer throws on a key that is not there.
            gold.EquipMap.Add(25, Item(815, 23001, 1));
            gold.GradeMap.Add(1, new GoldEquipOneGradeBag());
            gold.GradeMap[1].SlotUnlockMap.Add(25, true);
            GameHarness.Push(ServerCmdDef.S_GOLDEQUIP_ALLDATA, gold);
            OpenFromMenu(main, EnumFunctionId.Bag);
            var page = new MidBagItemSubView(new MidBagView(UIMgr.Instance.GetPanel(UIDefine.BagView.name).view).pageBag);

            // 铁剑：装备提示，穿上
            GComponent sword = null;
            // Takes the first cell whose item meta is 20001; empty cells give a null meta and are
            // skipped.
            for (int i = 0; i < page.list_item.numChildren && sword == null; i++)
            {
                var cell = page.list_item.GetChildAt(i).asCom;
                if ((cell.GetChild("com_item") as CommonItemCom).GetItemMeta()?.ItemIdx == 20001) sword = cell;
            }
            Assert.NotNull(sword);
            Assert.True(Stage.inst.SimulateClick(sword));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsEquipView)));
            var tips = new MidTipsEquipView(UIMgr.Instance.GetPanel(UIDefine.TipsEquipView.name).view);
            // Whichever side of the tip is visible is used.
            GComponent tip = tips.rightEquipTip.visible ? tips.rightEquipTip : tips.leftEquipTip;
            Assert.Contains("<img src=\"ui://Common/zbpj_d\"", tip.GetChild("infoLabel").text); // 升星各档的评级图（Common 包的空白图，有它的尺寸）
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(tip.GetChild("btnGroup").asCom.GetChild("btnlist").asCom.GetChild("btnEquip")));
            // EQUIP targets the weapon slot. After ITEM_EQUIP_ACK, EquipModel reports object 813
            // in that slot.
            Equip equip = GameHarness.Expect(ClientCmdDef.EQUIP, Equip.Parser);
            Assert.Equal(813u, equip.ObjID);
            Assert.Equal((uint)EnumEquipPos.Weapon, equip.Pos);
            GameHarness.Push(ServerCmdDef.ITEM_EQUIP_ACK, new Equip { ObjID = 813, Pos = (uint)EnumEquipPos.Weapon, Ret = 0 });
            Assert.Equal(813u, Singleton<EquipModel>.Instance.GetEquipDataByPos((int)EnumEquipPos.Weapon).ObjId);
            UIMgr.Instance.HidePanel(UIDefine.TipsEquipView);

            // 背包里的金装左手剑：装备提示与穿着的左手剑对比（左边是穿着的），穿上发出金装穿戴请求
            GameHarness.Clean(() =>
            {
                // First takes the first cell holding item 23001, the bag copy 814 whose id the
                // gold-equip request must carry.
                Assert.True(Stage.inst.SimulateClick(Enumerable.Range(0, page.list_item.numChildren).Select(i => page.list_item.GetChildAt(i).asCom).First(c => (c.GetChild("com_item") as CommonItemCom).GetItemMeta()?.ItemIdx == 23001)));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TipsEquipView) && UIMgr.Instance.GetPanel(UIDefine.TipsEquipView.name).view.visible)); // 排好位置后显示
                Assert.Contains("金装左手剑", tips.leftEquipTip.GetChild("txtName").text);
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(tips.rightEquipTip.GetChild("btnGroup").asCom.GetChild("btnlist").asCom.GetChild("btnEquip")));
                Assert.Equal(814u, GameHarness.Expect(ClientCmdDef.C_GOLDEQUIP_EQUIP, GoldEquipPutOn.Parser).ObjID);
                UIMgr.Instance.HidePanel(UIDefine.TipsEquipView);
            });

            // 第 41 格锁着：确认 1000 金币（GlobalDB 的 PackageUnlock）后发出解锁到第 41 格的请求
            Assert.True(Stage.inst.SimulateClick(page.list_item.GetChildAt(40)));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            Assert.Equal(41u, GameHarness.Expect(ClientCmdDef.C_UNLOCK_PACKAGE, UnlockPackage.Parser).UnlockToIndex);

            CloseView(UIDefine.BagView);
        }

        /// <summary>关上界面，离开世界（World.Leave，如退出游戏），后面的测试从登录状态开始。</summary>
        public static void CloseView(UIPanelType panelType)
        {
            UIMgr.Instance.HidePanel(panelType);
            // Leaving the world here is what lets the next test call World.Enter from the login
            // state.
            World.Leave();
        }

        /// <summary>进世界（World.Enter：GameInit 启动全部模块、服务器发来主角数据，主界面显示），主角 10 级；再推送这些主角属性的变化。</summary>
        public static MainView HeroEnters(params (PropCode code, long value)[] props)
        {
            // The level is always 10. Every given property goes to the hero in one
            // HERO_PROPERTY_CHANGE, and nothing is pushed when none are given.
            MainView main = World.Enter(level: 10);
            if (props.Length > 0)
            {
                var change = new ObjProperty { ObjID = World.HeroId };
                foreach (var p in props)
                {
                    change.Objprops.Add(new PerProperty { ProperCode = (int)p.code, IntValue = p.value });
                }
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
            }
            return main;
        }

        /// <summary>
        /// The same object shape as Page but without the page wrapper: item index plus the stack
        /// count in Attr_Dura, which is what the txt_count text shows.
        /// </summary>
        public static ObjProperty Item(uint objId, int itemIdx, int count)
        {
            var item = new ObjProperty { ObjID = objId };
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = itemIdx });
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Dura, IntValue = count });
            return item;
        }

        /// <summary>背包列表里数量显示为 count 的格子。</summary>
        private static GComponent FindCell(GList list, string count)
        {
            // Matches the count text exactly and returns the first match. Null is returned when
            // nothing matches, and tests use that to see an item gone.
            for (int i = 0; i < list.numChildren; i++)
            {
                GComponent cell = list.GetChildAt(i).asCom;
                if (cell.GetChild("com_item").asCom.GetChild("txt_count").text == count)
                {
                    return cell;
                }
            }
            return null;
        }
    }
}

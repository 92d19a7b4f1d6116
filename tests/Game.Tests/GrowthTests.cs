/*
 * Drives the growth panels end to end inside a running world. Each test enters the world and
 * pushes server messages through GameHarness to fill the models. It then opens a panel from the
 * main view's top menu, reads its FairyGUI children through the Mid* wrappers and clicks with
 * Stage simulation. GameHarness.Expect checks the protobuf request the client sent; an
 * acknowledgement is pushed back and the model or list is checked again. The helpers keep no state
 * of their own. Server data is pushed before a panel opens so its lists are built from it, and
 * Drain comes right before each click whose request is read.
 */
using System;
using FairyGUI;
using Google.Protobuf;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>角色成长（任务 30–38）：各界面从世界里主界面的入口（上方菜单的按钮、打开它的界面）打开，列出表里的行与服务器的数据，操作发出请求，回包改变界面。</summary>
    public class GrowthTests
    {
        /// <summary>跑帧直到界面显示，返回它。</summary>
        private static T Shown<T>(UIPanelType type) where T : UIPanelBase
        {
            // Waits at most 100 frames for the panel to show and fails the test otherwise. The two
            // extra frames let the panel's first refresh run before callers read its lists.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(type), 100));
            PlayerLoopRunner.RunFrames(2);
            // The panel is looked up by the type's name. The cast throws if the registered panel
            // is not a T.
            return (T)UIMgr.Instance.GetPanel(type.name);
        }

        /// <summary>
        /// Hides the panels in the order given, so pass a child panel before the panel that opened
        /// it.
        /// </summary>
        private static void Close(params UIPanelType[] types)
        {
            foreach (UIPanelType type in types)
            {
                UIMgr.Instance.HidePanel(type);
            }
            // One frame after all hides, so a following open or check sees them gone.
            PlayerLoopRunner.RunFrame();
        }

        private static void Click(GObject obj)
        {
            // SimulateClick reports whether the object could be hit. Tests that expect a button to
            // be unreachable call it directly and assert false instead of using this helper.
            Assert.True(Stage.inst.SimulateClick(obj));
        }

        /// <summary>背包里放 count 个 itemId（PACKAGEITEM）。</summary>
        private static void Bag(uint objId, int itemId, int count)
        {
            // A bag entry carries its item index in Attr_ItemIdx and its stack size in Attr_Dura.
            var item = new ObjProperty { ObjID = objId };
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = itemId });
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Dura, IntValue = count });
            // CurPage 1 of TotalPage 1 sends the whole package as a single page holding just this
            // one item.
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(item);
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
        }

        /// <summary>任务 35：主界面上方菜单的称号（FunctionUnlockDB 2036，跳转 2036）打开称号界面，列出 TitleDB 的称号，选中已有的一个点佩戴发出请求，回包后它显示为已佩戴；主角头顶条显示所戴的称号。</summary>
        [Fact]
        public void TitleViewListsAndWears()
        {
            MainView main = World.Enter();
            var list = new NewTitleList();
            list.Per.Add(new NewTitlePer { Titleid = 30002 });
            // Title 30002 is owned before the panel opens, so its row is built in the activated
            // state checked below.
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_GETLIST_ACK, list);
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_UNWEAR_ACK, new NewTitleWear { Titleid = 30002, Res = 0 });

            // The top-menu entry is reached by casting the raw function id 2036, since no named
            // EnumFunctionId member is used for it.
            BagTests.OpenFromMenu(main, (EnumFunctionId)2036);
            var view = Shown<TitleView>(UIDefine.TitleView);
            var mid = new MidTitleView(view.view);
            GList titles = mid.comTitleList.GetChild("listTitle").asList;
            // The list length must match tab 1 of TitleModel, so the view shows exactly the first
            // tab's titles.
            Assert.Equal(Singleton<TitleModel>.Instance.GetAllTitleByTab(1).Count, titles.numItems);
            GComponent second = titles.GetChildAt(1).asCom;
            // In table order the owned title lands in the second row, index 1, carrying its
            // TitleMeta in data.
            Assert.Equal(30002, ((TitleMeta)second.data).Idx);
            Assert.Equal(2, second.GetController("state").selectedIndex); // 已激活
            // Clicking the row selects it. opBtn then acts on the selection.
            Click(second);
            GameHarness.Drain();
            Click(mid.opBtn);
            // The wear request names the selected title, 30002.
            Assert.Equal(30002, GameHarness.Expect(ClientCmdDef.C_NEWTITLE_WEAR_REQ, NewTitleWear.Parser).Titleid);
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_WEAR_ACK, new NewTitleWear { Titleid = 30002, Res = 0 });
            PlayerLoopRunner.RunFrame();
            // The row is fetched again after the acknowledgement rather than reusing second. A
            // wear state of 1 means it is now shown as worn.
            Assert.Equal(1, titles.GetChildAt(1).asCom.GetController("wear").selectedIndex);
            Close(UIDefine.TitleView);

            // 主角的头顶条按服务器改的佩戴称号属性显示它
            var wear = new ObjProperty { ObjID = World.HeroId };
            // The worn title reaches the head bar through the hero property Attr_Title_Wear, not
            // through the title messages.
            wear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Title_Wear, IntValue = 30002 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, wear);
            // _headBar is private on ComHeadBar, so it is read by reflection. If the field is
            // renamed, GetField returns null and the test fails with a NullReferenceException.
            var bar = (HeadBarPlayer)typeof(ComHeadBar).GetField("_headBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(CharManager.Instance.GetHeroAgent().GetComponent<ComHeadBar>());
            Assert.True(bar.labTitle.visible);
            // The loader's url is the title's image path for 30002.
            Assert.Equal("UI/Title/t02.png", ((GLoader)bar.labTitle.GetChild("comTitle").asCom.GetChild("loaderTitle")).url);

            // 所戴的称号过期（新列表里没有它）后再打开称号界面
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_GETLIST_ACK, new NewTitleList());
            BagTests.OpenFromMenu(main, (EnumFunctionId)2036);
            Shown<TitleView>(UIDefine.TitleView);
            Close(UIDefine.TitleView);
        }

        /// <summary>任务 33：坐骑界面（主界面上方菜单的坐骑，跳转 2028）列出服务器给的坐骑，设常用发出请求；培养界面由它打开，材料够时升级发出请求，回包后等级变了。</summary>
        [Fact]
        public void RidingMainAndTraining()
        {
            MainView main = World.Enter();
            // Two ridings, ids 1 and 2, both at level 1.
            var all = new RidingData { BookLevel = 1 };
            all.RidingMap.Add(1, new OneRiding { Level = 1 });
            all.RidingMap.Add(2, new OneRiding { Level = 1 });
            GameHarness.Push(ServerCmdDef.S_RIDING_ALL_DATA, all);
            // Five of item 21001 in the bag are enough to upgrade, which is why the training tab's
            // red point is expected.
            Bag(801, 21001, 5);

            BagTests.OpenFromMenu(main, EnumFunctionId.Riding); // 上方菜单的坐骑（跳转 2028）
            var view = Shown<RidingMainView>(UIDefine.RidingMainView);
            var dev = new MidRidingDevelopmentSubView(view.view.GetChild("ridingDevelopmentSubView").asCom);
            // One list row per riding in RidingMap, so 2.
            Assert.Equal(2, dev.listItems.numItems);
            Assert.True(view.view.GetChild("list_tab").asCom.GetChild("tabDevelopment").asCom.GetChild("redPoint").visible); // 材料够升级：培养页签的红点（RidingModel 登记）
            GameHarness.Drain();
            Click(dev.btnSetDefault);
            // Opt 1 is the value the set-frequently button sends for the selected riding.
            var opt = GameHarness.Expect(ClientCmdDef.C_RIDING_SET_FREQUENTLY, RidingOpt.Parser);
            Assert.Equal(1, opt.Opt);

            Click(dev.btnTraining);
            var training = Shown<RidingTrainingView>(UIDefine.RidingTrainingView);
            var mid = new MidRidingTrainingView(training.view);
            GameHarness.Drain();
            Click(mid.btnUpLevel);
            // The upgrade names the same riding as the set-frequently request, because both act on
            // the current selection.
            Assert.Equal(opt.Id, GameHarness.Expect(ClientCmdDef.C_RIDING_UPGRADE, RidingUpgrade.Parser).Id);
            GameHarness.Push(ServerCmdDef.S_RIDING_UPGRADE_ACK, new RidingUpgrade { Ret = 0, Id = opt.Id, Level = 2 });
            // Checked straight after Push with no frame run, so the acknowledgement's Level 2 is
            // already in the model.
            Assert.Equal(2, Singleton<RidingModel>.Instance.GetCOneRiding(opt.Id).OnRiding.Level);
            Close(UIDefine.RidingTrainingView, UIDefine.RidingMainView);
        }
        /// <summary>任务 36：星座界面（主界面上方菜单的星座，跳转 2016）显示服务器给的星级，选中一颗星、材料够时进阶发出请求，回包后星级升一级。</summary>
        [Fact]
        public void ConstellationStarUp()
        {
            MainView main = World.Enter();
            var stars = new ConstellationStarUpdate();
            // Constellation 1, star 1, at level 1.
            stars.List.Add(new ConStarInfo { ConstellationType = 1, StarIndex = 1, Level = 1 });
            GameHarness.Push(ServerCmdDef.S_CONSTELLATION_INFO_UPDATE, stars);
            // Five of item 1001 cover the advance cost, so btnAdvance is shown after a star is
            // picked.
            Bag(802, 1001, 5);

            BagTests.OpenFromMenu(main, EnumFunctionId.Constell); // 上方菜单的星座（跳转 2016）
            var view = Shown<ConstellationAdvanceView>(UIDefine.ConstellationAdvanceView);
            var mid = new MidConstellationAdvanceView(view.view);
            Assert.Equal(2, mid.listConstellation.numItems);
            // The title shown is the first constellation's name.
            Assert.Equal("白羊座", mid.labTitle.text);
            // 还没开启：下一阶的加成是第一阶的（ConstellationStarExtraDB 的 400057:100）
            Assert.Equal(1, mid.listNextAttr.numItems);
            // Attribute rows use UBB color markup: name in one color, value 100 in another.
            Assert.Equal("[color=#a49d8e]生命[/color]: [color=#628d3e]100[/color]", mid.listNextAttr.GetChildAt(0).asCom.GetChild("labAttr").text);
            // Clicking the first star selects it. Advancing needs a selected star.
            Click(mid.StarsComs.GetChildAt(0));
            Assert.True(mid.btnAdvance.visible);
            GameHarness.Drain();
            Click(mid.btnAdvance);
            var up = GameHarness.Expect(ClientCmdDef.C_UP_CONSTELLATION_STAR, UpConstellationStar.Parser);
            // The request names constellation 1, star 1 as unsigned values.
            Assert.Equal((1u, 1u), (up.ConstellationType, up.StarIndex));
            // The acknowledgement carries no level, so the module itself must raise star (1, 1)
            // from 1 to 2.
            GameHarness.Push(ServerCmdDef.S_CONSTELLATION_UP_STAR_ACK, new UpConstellationStarAck { Ret = 0, ConstellationType = 1, StarIndex = 1 });
            Assert.Equal(2, Singleton<ConstellationModule>.Instance.GetStarLevel(1, 1));
            Close(UIDefine.ConstellationAdvanceView);
        }

        /// <summary>任务 37：战阶界面（主界面上方菜单的关卡，跳转 3317）列出 StageTargetDB 的阶与下一阶的任务（BattleTaskItem），完成的任务点领取发出请求。</summary>
        [Fact]
        public void StageTasksAndReward()
        {
            MainView main = World.Enter();
            var info = new WarOrderInfo();
            // Task 1 is at 10/10 and not yet claimed (State 0), so its claim button shows. Task 2
            // at 3/20 is not done.
            info.TaskList.Add(new WarOrderTask { TaskId = 1, CurValue = 10, MaxValue = 10, State = 0 });
            info.TaskList.Add(new WarOrderTask { TaskId = 2, CurValue = 3, MaxValue = 20, State = 0 });
            GameHarness.Push(ServerCmdDef.S_WAR_ORDER_DATA, info);

            BagTests.OpenFromMenu(main, EnumFunctionId.Stage); // 上方菜单的关卡（跳转 3317）
            var view = Shown<StageView>(UIDefine.StageView);
            GComponent level = new MidStageView(view.view).battleLevel;
            // Three stage levels come from StageTargetDB.
            Assert.Equal(3, level.GetChild("levelList").asList.numItems);
            GList tasks = level.GetChild("taskList").asList;
            Assert.Equal(2, tasks.numItems);
            GComponent done = tasks.GetChildAt(0).asCom;
            Assert.True(done.GetChild("goReward").visible);
            Assert.False(tasks.GetChildAt(1).asCom.GetChild("goReward").visible);
            GameHarness.Drain();
            Click(done.GetChild("goReward"));
            // Clicking the finished row's claim button requests task 1.
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_COMPLETE_WAR_ORDER_TASK, WarOrderDoneTask.Parser).TaskId);
            // 服务器回新的全量数据：任务 1 已领取
            var after = new WarOrderInfo();
            after.TaskList.Add(new WarOrderTask { TaskId = 1, CurValue = 10, MaxValue = 10, State = 1 });
            after.TaskList.Add(new WarOrderTask { TaskId = 2, CurValue = 3, MaxValue = 20, State = 0 });
            GameHarness.Push(ServerCmdDef.S_WAR_ORDER_DATA, after);
            // The same list rows are reread after the push, so the list refreshes in place.
            Assert.False(tasks.GetChildAt(0).asCom.GetChild("goReward").visible);
            Assert.True(tasks.GetChildAt(0).asCom.GetChild("rewardedObj").visible);
            // 升到第 2 阶（服务器改主角属性）后点回第 1 阶：已过的阶，任务都显示完成
            var up = new ObjProperty { ObjID = World.HeroId };
            // The hero's Attr_WarOrderLevel change is what moves the player past the first stage.
            up.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_WarOrderLevel, IntValue = 1 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, up);
            Click(level.GetChild("levelList").asList.GetChildAt(0));
            // Task 2 is only 3/20, yet it shows as rewarded, because every task of a passed stage
            // is shown as complete.
            Assert.True(tasks.GetChildAt(1).asCom.GetChild("rewardedObj").visible);
            Close(UIDefine.StageView);
        }

        /// <summary>任务 38：主界面上方菜单的祝福（显示守护值，跳转 2004）打开祝福界面，显示守护值与本赛季阶段的上限，领取时段内点领取发出请求；目标界面列出获取途径。</summary>
        [Fact]
        public void BlessValueGetAndTargets()
        {
            // The hero starts with a guard value (Attr_HangingValue) of 300.
            MainView main = World.Enter(1, (PropCode.Attr_HangingValue, 300));
            // 服务器时间在第一个领取时段（12 点到 14 点）里
            long noon = Singleton<TimeManager>.Instance.GetServerTodayStartStamp() + 12 * 3600 + 1800;
            // ServerTime takes milliseconds, hence the multiplication by 1000.
            GameHarness.Push(ServerCmdDef.S_SERVER_TIME_ACK, new ServerTime { Time = (ulong)noon * 1000 });

            // 主界面上方菜单的祝福（FunctionUnlockDB 3192）显示守护值，点开祝福界面
            GButton menu = main.GetButtonByFunctionId(EnumFunctionId.AllianceWill);
            // The menu button shows the guard value over the season-stage cap: 300 over 1000.
            Assert.Equal("300/1000", menu.GetChild("custom").text);
            BagTests.OpenFromMenu(main, EnumFunctionId.AllianceWill);
            var view = Shown<BlessView>(UIDefine.BlessView);
            var mid = new MidBlessView(view.view);
            // Progress is 300/1000 as a percentage, 30, compared to 3 decimal places.
            Assert.Equal(30, mid.pro.value, 3);
            GameHarness.Drain();
            Click(mid.btnGetBless);
            // Claiming inside the first window sends window id 1.
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_HANGING_GET_DAILY_VALUE, GetDailyHangingValue.Parser).Id);
            // 服务器随后加主角的守护值
            var bless = new ObjProperty { ObjID = World.HeroId };
            bless.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_HangingValue, IntValue = 400 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, bless);
            // After the server raises the value to 400, the bar reads 400/1000, that is 40.
            Assert.Equal(40, mid.pro.value, 3);

            Click(mid.btnTask);
            var target = Shown<BlessTargetView>(UIDefine.BlessTargetView);
            var tmid = new MidBlessTargetView(target.view);
            // The target panel lists two ways to gain the value.
            Assert.Equal(2, tmid.itemList.numItems);
            Assert.Equal("400/1000", tmid.textNowBless.text);
            Close(UIDefine.BlessTargetView, UIDefine.BlessView);
        }
        /// <summary>任务 30：技能界面（主界面上方菜单的技能，跳转 4）按服务器给的方案与技能列出本职业两系的技能，选中一个点升级发出请求，回包后技能升级；姿态页按所装武器列出姿态，升级发出请求。</summary>
        [Fact]
        public void SkillViewListsAndUpgrades()
        {
            MainView main = World.Enter(12);
            var points = new ObjProperty { ObjID = World.HeroId };
            // Ten skill points, enough for the upgrade and for the initiative tab's red point.
            points.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_SkillPoint, IntValue = 10 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, points);
            // Scheme 1 uses faction 1 and already has skill 10101 upgraded to level 1.
            var scheme = new OneSkillScheme { SchemeId = 1, FactionId = 1 };
            scheme.SkillUpgradeMap.Add(10101, 1);
            var schemes = new AllSkillScheme { CurSchemeID = 1 };
            schemes.SchemeList.Add(scheme);
            GameHarness.Push(ServerCmdDef.S_SKILL_SCHEME_ALL, schemes);
            var skills = new AllSkillData();
            skills.Skills.Add(new OneSkillData { SkillId = 10101, SkillLevel = 1 });
            GameHarness.Push(ServerCmdDef.S_SKILL_LIST, skills);

            BagTests.OpenFromMenu(main, EnumFunctionId.Skill); // 上方菜单的技能（跳转 4）
            var view = Shown<SkillView>(UIDefine.SkillView);
            GComponent study = new MidSkillView(view.view).pageSelSkillStyle.GetChild("skillStudy").asCom;
            GList factionA = study.GetChild("factionA").asCom.GetChild("skillList").asList;
            // Faction A of this class lists three skills.
            Assert.Equal(3, factionA.numItems);
            Assert.True(view.view.GetChild("list_tab").asCom.GetChild("tabInitiative").asCom.GetChild("redPoint").visible); // 有技能点可升级：技能页签的红点（SkillModule 登记）
            // Selecting the first skill, 10101, fills the level-up cost with its next level.
            Click(factionA.GetChildAt(0));
            GameHarness.Drain();
            // Points drop to 9 while the cost stays 2, so the cost text ends in "9/2". This shows
            // the text follows point changes.
            World.Change((PropCode.Attr_SkillPoint, 9)); // 技能点变了：消耗仍是升到 2 级的 2 点（SkillDB）
            Assert.EndsWith("9/2", study.GetChild("levelUpCost").text);
            Click(study.GetChild("btnLevelUp"));
            var up = GameHarness.Expect(ClientCmdDef.C_SKILL_UPGRADE, SkillUpgrade.Parser);
            // The request asks for the current level plus one: 10101 from 1 to 2.
            Assert.Equal((10101, 2), (up.List[0].SkillId, up.List[0].Level));
            var ack = new SkillUpgrade();
            ack.List.Add(new OneSkillUpgrade { SkillId = 10101, Level = 2 });
            GameHarness.Push(ServerCmdDef.S_SKILL_UPGRADE, ack);
            // The acknowledgement raises the module's level to 2 with no frame in between.
            Assert.Equal(2, Singleton<SkillModule>.Instance.GetSkillLevel(10101));
            Click(study.GetChild("btnTips")); // 技能点说明：本职业本等级（CharacterDB 10012）的技能点
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.CommonTipsView));
            // The tip panel is hidden directly, without running a frame, before the posture
            // checks.
            UIMgr.Instance.HidePanel(UIDefine.CommonTipsView);

            // 姿态页，还没装武器：只有没有武器的提示，详情组（升级、切换、重置）随组藏起，点不到
            GameHarness.Clean(() =>
            {
                Click(new MidSkillView(view.view).list_tab.GetChild("tabPosture"));
                var bare = new MidSkillPostureSubView(new MidSkillView(view.view).pageSelSkillPosture);
                Assert.True(bare.txtTipsNoWeapon.visible);
                // The three buttons sit in a hidden group, so none can be hit. The || makes any
                // single successful click fail the assert.
                Assert.False(Stage.inst.SimulateClick(bare.btnUpgrade) || Stage.inst.SimulateClick(bare.btnSwitch) || Stage.inst.SimulateClick(bare.btnReset));
                // Switching back to the initiative tab lets the later posture-tab click enter the
                // page afresh.
                Click(new MidSkillView(view.view).list_tab.GetChild("tabInitiative"));
            });

            // 姿态页：主角数据里装备的战斧（外观 1101 是斧）的姿态，服务器给的槽位等级；选中的姿态升级发出请求
            var heroData = new ObjProperty { ObjID = World.HeroId };
            // Full hero data replaces the hero's properties, so it also carries World.Props(5)
            // besides the values below.
            heroData.Objprops.Add(World.Props(5)); // 主角数据带着玩家 id 等（登录上报按它找角色）
            // Weapon item 20011 is the axe that sets EquipWeaponType. Diamond 500 covers the later
            // 200-diamond unlock.
            foreach (var (code, value) in new[] { (PropCode.Attr_SkillPoint, 10), (PropCode.Attr_WeaponItemID, 20011), ((PropCode)Constant.MoneyType.Diamond.PropId, 500) })
            {
                heroData.Objprops.Add(new PerProperty { ProperCode = (int)code, IntValue = value });
            }
            GameHarness.Push(ServerCmdDef.HERO_DATA_INFO, heroData);
            Assert.Equal(EnumWeaponType.Axe, Singleton<SkillModule>.Instance.EquipWeaponType);
            var postures = new AllPosture();
            // The axe posture has slot 1 active at level 1.
            var axe = new OnePosture { WeaponType = (int)EnumWeaponType.Axe, ActiveSlot = 1 };
            axe.SlotLevel.Add(1, 1);
            postures.PostureMap.Add(axe.WeaponType, axe);
            GameHarness.Push(ServerCmdDef.S_POSTURE_ALL, postures);
            Bag(805, 21001, 5);
            Click(new MidSkillView(view.view).list_tab.GetChild("tabPosture")); // 姿态页签
            // Page index 2 is the posture page. The assemble page is index 1.
            Assert.Equal(2, new MidSkillView(view.view).ctPage.selectedIndex);
            var posture = new MidSkillPostureSubView(new MidSkillView(view.view).pageSelSkillPosture);
            Assert.Equal("狂怒姿态", posture.txtPostureSkillName1.text);
            GameHarness.Drain();
            Click(posture.btnUpgrade);
            var upgrade = GameHarness.Expect(ClientCmdDef.C_POSTURE_UPGRADE, PostureUpgrade.Parser);
            // The upgrade targets the posture skill in slot 1.
            Assert.Equal(((int)EnumPostureType.PostureSkill, 1), (upgrade.Type, upgrade.Slot));

            // 配置页：长按方案按钮打开方案管理（SkillOptView），列出方案；未解锁的方案花钻石解锁发出请求
            Click(new MidSkillView(view.view).list_tab.GetChild("tabAssemble")); // 配置页签
            Assert.Equal(1, new MidSkillView(view.view).ctPage.selectedIndex);
            var deployment = new MidSkillDeploymentSubView(new MidSkillView(view.view).pageSelSkillDeployment);
            // A press held for 0.3 seconds counts as a long press. The condition never holds, so
            // RunUntil just waits out the time before the release.
            Assert.True(Stage.inst.SimulatePress(deployment.btnSelOptList.GetChildAt(0)));
            GameHarness.RunUntil(() => false, 0.3f);
            Stage.inst.SimulateRelease();
            var opt = Shown<SkillOptView>(UIDefine.SkillOptView);
            GList optList = new MidSkillOptView(opt.view).optList;
            // Three schemes are listed, and only scheme 1 is owned.
            Assert.Equal(3, optList.numItems);
            // Dialogs left over from startup are closed first, at most 10 times, so the unlock
            // dialog found later is the new one.
            for (int i = 0; i < 10 && UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView); i++)
            {
                Close(UIDefine.CommonCheckView);
            }
            GameHarness.Drain();
            Click(optList.GetChildAt(1).asCom.GetChild("btnUnLock"));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 2));
            // The prompt shows the diamond item's name and the cost of 200.
            Assert.Equal("是否消耗钻石×200解锁新方案？", UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("txtContent").text); // GlobalDB 的 2:200，道具 2 的名字
            Click(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk"));
            // Unlocking the second row sends scheme id 2.
            Assert.Equal(2, GameHarness.Expect(ClientCmdDef.C_SKILL_SCHEME_OPT, SkillSchemeOpt.Parser).SchemeId);
            Close(UIDefine.SkillOptView, UIDefine.SkillView);
        }
        /// <summary>任务 34：衣橱（主界面上方菜单的衣橱，跳转 3）按职业与部位列出时装，选中已收入的一件试穿、保存发出带它的请求；再点取消试穿、保存发出空的请求（脱下）。</summary>
        [Fact]
        public void WardrobePutOnAndTakeOff()
        {
            MainView main = World.Enter();
            var room = new DressRoomData();
            // 50101 is already in the wardrobe and 50102 is only in the bag. That unowned piece is
            // what raises the wardrobe tab's red point.
            room.List.Add(new DressUnit { Idx = 50101 });
            GameHarness.Push(ServerCmdDef.S_DRESSROOM_DATA, room);
            Bag(806, 50102, 1); // 背包里一件还没收入衣橱的时装

            BagTests.OpenFromMenu(main, EnumFunctionId.Wardobe); // 上方菜单的衣橱（跳转 3）
            var panel = Shown<WardrobePanel>(UIDefine.WardrobePanel);
            Assert.True(new MidWardrobePanel(panel.view).list_tab.GetChild("tabWardrobe").asCom.GetChild("redPoint").visible); // 衣橱页签的红点（WardrobeModel 登记）
            var mid = new MidWardrobe(new MidWardrobePanel(panel.view).Wardrobe);
            var select = (ComSelectFashion)mid.comSelectFashion;
            Assert.True(Stage.inst.SimulateClick(select.listType.GetChildAt(1))); // 整套的页签
            Assert.Equal(1, select.cType.selectedIndex);
            // The whole-set tab lists both pieces, with the owned 50101 first.
            Assert.Equal(2, select.itemList.numItems);

            // 启动时留下的对话框（如公告请求失败）先关掉
            for (int i = 0; i < 10 && UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView); i++)
            {
                Close(UIDefine.CommonCheckView);
            }
            // Two rounds on the same row: the first click tries 50101 on and saves [50101]. The
            // second click takes it off again and saves an empty list.
            foreach (int[] expected in new[] { new[] { 50101 }, new int[0] })
            {
                Click(select.itemList.GetChildAt(0));
                GameHarness.Drain();
                Click(mid.btnSave);
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 2));
                Click(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk"));
                var save = GameHarness.Expect(ClientCmdDef.C_DRESS_SAVE_APPEAR, SaveDressAppr.Parser);
                // The saved list is compared by Idx only.
                Assert.Equal(expected, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(save.Apprlist, u => u.Idx)));
                GameHarness.Push(ServerCmdDef.S_DRESS_SAVE_APPEAR_ACK, new SaveDressAppr { Res = 0 });
                // 服务器随后改主角的外观属性
                var look = new ObjProperty { ObjID = World.HeroId };
                // The worn body id follows the save, 50101 then 0, so the second round starts from
                // the worn state.
                look.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_FashionTotalBodyID, IntValue = expected.Length > 0 ? expected[0] : 0 });
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, look);
            }
            Close(UIDefine.WardrobePanel);
        }
        /// <summary>衣橱的闪耀提示（衣橱属性栏的提示按钮）：闪耀等级已是 FashionShinerewardDB 的最高一阶 2 时，右侧显示这一阶的等级。</summary>
        [Fact]
        public void WardrobeShineTipsAtTheHighestTier()
        {
            MainView main = World.Enter();
            // Shine level 2 is the highest tier, so the tips view switches to its highest-tier
            // layout.
            GameHarness.Push(ServerCmdDef.S_DRESSROOM_DATA, new DressRoomData { Shine = 30, Shinelevel = 2 });
            BagTests.OpenFromMenu(main, EnumFunctionId.Wardobe);
            var panel = Shown<WardrobePanel>(UIDefine.WardrobePanel);
            var attr = (ComWardrobeAttr)new MidWardrobe(new MidWardrobePanel(panel.view).Wardrobe).comWardrobeAttr;
            Click(attr.btnOpenTips);
            var tips = new MidWardrobeLevelTipsView(Shown<WardrobeLevelTipsView>(UIDefine.WardrobeLevelTipsView).view);
            Assert.Equal(1, tips.cIsHighestLevel.selectedIndex);
            // The right-hand item shows that tier's level, 2.
            Assert.Equal("2", tips.item2.GetChild("level").text);
            Close(UIDefine.WardrobeLevelTipsView, UIDefine.WardrobePanel);
        }
        /// <summary>任务 32：翅膀界面（主界面上方菜单的翅膀，跳转 3327）列出本职业的翅膀，选中已得的一只穿戴发出请求；培养与光辉培养界面由它打开，材料够时升级、升星发出请求，回包后等级、星级变了；
        /// 技能页列出两个协战翅膀主技能（WingSkillDB）与其下的技能树，学习发出请求；部位升星页列出穿着的部位装备与升星消耗（WingEquipUpgradeDB），升星发出请求；
        /// 部位共鸣页显示四个部位与下一级共鸣的属性（WingEquipResonanceDB），共鸣光效列出已达与下一级，使用发出请求。一路日志没有错误与异常。</summary>
        [Fact]
        public void WingPutOnAndTraining()
        {
            // The hero starts with 3 wing skill points, used by the skill page's learn request.
            MainView main = World.Enter(1, (PropCode.Attr_WingSkillPoint, 3));
            GameHarness.Clean(() =>
            {
                var all = new WingData { BookLevel = 1 };
                // Only wing 11 is owned, at level 1.
                all.WingMap.Add(11, new OneWing { Level = 1 });
                GameHarness.Push(ServerCmdDef.S_WING_ALL_DATA, all);
                // Five of item 22101 are enough to upgrade wing 11, hence the training tab's red
                // point.
                Bag(803, 22101, 5);
                // 穿着的部位装备（101、102 位）与部位背包里的一件（升星消耗同名装备）
                ObjProperty Piece(uint objId, int itemId)
                {
                    var piece = new ObjProperty { ObjID = objId };
                    piece.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = itemId });
                    piece.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Dura, IntValue = 1 });
                    return piece;
                }
                // Resonance level 1 is the level reached; the resonance page shows level 2 as the
                // next one.
                var equips = new WingEquipAllData { AddSkillPoint = 1, ResonanceLvl = 1 };
                equips.EquipMap.Add(101, Piece(901, 22301));
                equips.EquipMap.Add(102, Piece(902, 22302));
                GameHarness.Push(ServerCmdDef.S_WING_EQUIP_ALLDATA, equips);
                var pieces = new PakageItem { CurPage = 1, TotalPage = 1 };
                // The bag piece 903 is the same item, 22301, as the piece worn in slot 101. It is
                // the star-up cost for that slot.
                pieces.PakageItem_.Add(Piece(903, 22301));
                GameHarness.Push(ServerCmdDef.S_WING_EQUIP_PKG, pieces);

                BagTests.OpenFromMenu(main, EnumFunctionId.Wing); // 上方菜单的翅膀（跳转 3327）
                var view = Shown<WingMainView>(UIDefine.WingMainView);
                var dev = new MidWingDevelopmentSubView(new MidWingMainView(view.view).wingDevelopmentSubView);
                // Two wings are listed: the owned 11 and one not yet obtained.
                Assert.Equal(2, dev.listItems.numItems);
                Assert.True(new MidWingMainView(view.view).list_tab.GetChild("tabDevelopment").asCom.GetChild("redPoint").visible); // 材料够升级：培养页签的红点（WingModel 登记）
                GameHarness.Drain();
                Click(dev.btnPutOn);
                var opt = GameHarness.Expect(ClientCmdDef.C_WING_PUTON, WingOpt.Parser);
                // Id 11 with Opt 1 puts wing 11 on.
                Assert.Equal((11, 1), (opt.Id, opt.Opt));

                Click(dev.btnTraining);
                var training = Shown<WingTrainingView>(UIDefine.WingTrainingView);
                GameHarness.Drain();
                Click(new MidWingTrainingView(training.view).btnUpLevel);
                Assert.Equal(11, GameHarness.Expect(ClientCmdDef.C_WING_UPGRADE, WingUpgrade.Parser).Id);
                GameHarness.Push(ServerCmdDef.S_WING_UPGRADE_ACK, new WingUpgrade { Ret = 0, Id = 11, Level = 2 });
                // Checked straight after the acknowledgement: wing 11 is now level 2.
                Assert.Equal(2, Singleton<WingModel>.Instance.GetCOneWing(11).Level);
                // 升星页签：材料够时升星发出请求
                Bag(806, 22102, 1);
                Click(new MidWingTrainingView(training.view).btnType_2);
                // The second type button switches the star controller to index 1.
                Assert.Equal(1, new MidWingTrainingView(training.view).ctrlStar.selectedIndex);
                GameHarness.Drain();
                Click(new MidWingTrainingView(training.view).btnUpGrade);
                Assert.Equal(11, GameHarness.Expect(ClientCmdDef.C_WING_UPSTAR, WingUpgrade.Parser).Id);
                // 关闭培养界面回到翅膀界面
                Click(new MidWingTrainingView(training.view).btnClose);
                // Closing training returns to the wing panel, because it was opened from there.
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.WingMainView)));

                // 光辉页：已得的光辉由它的培养按钮打开光辉培养，材料够时升星发出请求，回包后星级变了
                var all2 = new WingData { BookLevel = 1 };
                // The resent data keeps wing 11 at level 2 so the acknowledged upgrade is not
                // undone. Luster 101 is owned at star 0.
                all2.WingMap.Add(11, new OneWing { Level = 2 });
                all2.WingLusterMap.Add(101, new OneWingLuster { StarLevel = 0 });
                GameHarness.Push(ServerCmdDef.S_WING_ALL_DATA, all2);
                // Five of item 22103 cover the luster star-up.
                Bag(804, 22103, 5);
                Click(new MidWingMainView(view.view).list_tab.GetChild("tabLuster")); // 光辉页签
                Assert.Equal((int)EWingPageType.PageLuster, new MidWingMainView(view.view).ctPage.selectedIndex);
                var luster = new MidWingLusterSubView(new MidWingMainView(view.view).wingLusterSubView);
                Assert.Equal(1, luster.listItems.numItems);
                Click(luster.btnTraining);
                var lusterTraining = Shown<WingLusterTrainingView>(UIDefine.WingLusterTrainingView);
                GameHarness.Drain();
                Click(new MidWingLusterTrainingView(lusterTraining.view).btnUpGrade);
                // The luster star-up request names luster 101.
                Assert.Equal(101, GameHarness.Expect(ClientCmdDef.C_WING_LUSTER_UPSTAR, WingLusterUpStar.Parser).Id);
                GameHarness.Push(ServerCmdDef.S_WING_LUSTER_UPSTAR_ACK, new WingLusterUpStar { Ret = 0, Id = 101, StarLevel = 1 });
                // The acknowledgement's StarLevel 1 is stored for luster 101.
                Assert.Equal(1, Singleton<WingModel>.Instance.GetOneWingLuster(101).StarLevel);
                Click(new MidWingLusterTrainingView(lusterTraining.view).btnClose);

                // 光辉培养关上回到主界面（光辉页打开它时不记返回），再点上方菜单的翅膀
                // 技能页：两个主技能，选中的第一个下面三格技能树；学习主技能发出请求
                BagTests.OpenFromMenu(main, EnumFunctionId.Wing);
                var mid = new MidWingMainView(Shown<WingMainView>(UIDefine.WingMainView).view);
                Click(mid.list_tab.GetChild("tabskill"));
                var skills = new MidWingSkillTreeView(mid.tabSkillCom);
                Assert.Equal(2, skills.skillList.numItems);
                // Six cells: a row of three for the main skill and a row of three for its
                // sub-skills.
                Assert.Equal(6, skills.skillTree.numItems); // 主技能一行，子技能一行
                Assert.Equal("协战翅膀一", skills.skillList.GetChildAt(0).asCom.GetChild("name").text);
                GameHarness.Drain();
                Click(skills.msgCom.GetChild("btnUse"));
                // Learning the first main skill sends skill id 80100.
                Assert.Equal(80100, GameHarness.Expect(ClientCmdDef.C_WING_SKILL_UPGRADE, WingSkillUpgrade.Parser).SkillId);
                GameHarness.Push(ServerCmdDef.S_WING_SKILL_UPGRADE_ACK, new WingSkillUpgrade { Ret = 0, SkillId = 80100 });

                // 部位升星页：穿着的两件，选中的第一件下一星的消耗；升星发出请求
                Click(mid.list_tab.GetChild("tabPosUpStar"));
                var upStar = new MidwingPosUpStarSubView(mid.wingPosUpstarSubView);
                Assert.Equal(2, upStar.listPos.numItems);
                // One cost entry, the bag piece. Two property rows come from WingEquipUpgradeDB.
                Assert.Equal(1, upStar.costList.numItems);
                Assert.Equal(2, upStar.proplist.numItems);
                GameHarness.Drain();
                Click(upStar.yes);
                var upgrade = GameHarness.Expect(ClientCmdDef.C_WING_EQUIP_UPGRADE, WingEquipUpgrade.Parser);
                // BagType 1 with Value 101 stars up the worn piece in slot 101.
                Assert.Equal((1u, 101u), (upgrade.BagType, upgrade.Value));

                // 部位共鸣页：四个部位（穿着两件），下一级共鸣的属性；共鸣光效列出已达的 1 级与下一级，使用 1 级发出请求
                Click(mid.list_tab.GetChild("tabPosResonance"));
                var resonance = new MidWingPosResonanceSubView(mid.wingPosResonanceView);
                // Slot 3 has nothing worn, so it shows the slot's own name.
                Assert.Equal("翼冠", resonance.wingPos3.GetChild("equipName").text); // 空着的部位显示部位名
                Assert.Equal(2, resonance.listAttr.numItems);
                // Next resonance level is 1 + 1 = 2.
                Assert.Equal("2", resonance.textNextLevel.text);
                Click(resonance.btnChange);
                GList effects = resonance.comWingEffectSelect.GetChild("listItem").asList;
                // Two effects are listed: the reached level 1 and the next level 2.
                Assert.Equal(2, effects.numItems);
                GameHarness.Drain();
                Click(effects.GetChildAt(0).asCom.GetChild("btnUse"));
                var choose = GameHarness.Expect(ClientCmdDef.C_WING_EQUIP_CHOOSE_RESONANCE, WingEquipOpt.Parser);
                // Using the first effect sends level 1 with Opt 1.
                Assert.Equal((1, 1), (choose.Level, choose.Opt));
                Close(UIDefine.WingMainView);
            });
        }
        /// <summary>任务 32：翅膀界面选中未得的羽翼12 时得到它，列表重排（已得的按品质排前），选中的仍是它，穿戴发出它的请求。</summary>
        [Fact]
        public void WingListKeepsTheChosenWingWhenItIsGot()
        {
            MainView main = World.Enter();
            GameHarness.Clean(() =>
            {
                var all = new WingData { BookLevel = 1 };
                all.WingMap.Add(11, new OneWing { Level = 1 });
                GameHarness.Push(ServerCmdDef.S_WING_ALL_DATA, all);
                BagTests.OpenFromMenu(main, EnumFunctionId.Wing);
                var dev = new MidWingDevelopmentSubView(new MidWingMainView(Shown<WingMainView>(UIDefine.WingMainView).view).wingDevelopmentSubView);
                // Row 1 is wing 12, which is not owned yet.
                Click(dev.listItems.GetChildAt(1)); // 未得的羽翼12
                // Obtaining wing 12 re-sorts the list while it stays selected.
                GameHarness.Push(ServerCmdDef.S_WING_GET_NEW, new WingGetNew { Id = 12, Data = new OneWing { Level = 1 } });
                GameHarness.Drain();
                Click(dev.btnPutOn);
                // The put-on request still names 12, not whatever row now sits at index 1.
                Assert.Equal(12, GameHarness.Expect(ClientCmdDef.C_WING_PUTON, WingOpt.Parser).Id);
                Close(UIDefine.WingMainView);
            });
        }
        /// <summary>任务 32：部位背包里一件部位装备的提示里点升星（EquipTipCom 打开翅膀界面的部位升星页并带上它），穿着的部位页选中第一件，升星发出它的请求。</summary>
        [Fact]
        public void WingPosUpStarFromABagPiece()
        {
            World.Enter();
            GameHarness.Clean(() =>
            {
                ObjProperty Piece(uint objId, int itemId)
                {
                    var piece = new ObjProperty { ObjID = objId };
                    piece.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = itemId });
                    piece.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Dura, IntValue = 1 });
                    return piece;
                }
                var all = new WingData { BookLevel = 1 };
                all.WingMap.Add(11, new OneWing { Level = 1 });
                GameHarness.Push(ServerCmdDef.S_WING_ALL_DATA, all);
                var equips = new WingEquipAllData { AddSkillPoint = 1, ResonanceLvl = 1 };
                // Only slot 101 holds a piece here, item 22301.
                equips.EquipMap.Add(101, Piece(901, 22301));
                GameHarness.Push(ServerCmdDef.S_WING_EQUIP_ALLDATA, equips);
                var pieces = new PakageItem { CurPage = 1, TotalPage = 1 };
                // Bag piece 903 is the same item as the worn piece in slot 101.
                pieces.PakageItem_.Add(Piece(903, 22301));
                GameHarness.Push(ServerCmdDef.S_WING_EQUIP_PKG, pieces);

                // The panel opens straight on the star-up page with bag piece 903 as its argument,
                // as the equipment tip does.
                UIMgr.Instance.ShowPanel(UIDefine.WingMainView, (int)EWingPageType.PageUpStar, false, 903u);
                var upStar = new MidwingPosUpStarSubView(new MidWingMainView(Shown<WingMainView>(UIDefine.WingMainView).view).wingPosUpstarSubView);
                // Index 0 is the worn slot 101, the slot whose item matches piece 903.
                Assert.Equal(0, upStar.listPos.selectedIndex);
                GameHarness.Drain();
                Click(upStar.yes);
                var upgrade = GameHarness.Expect(ClientCmdDef.C_WING_EQUIP_UPGRADE, WingEquipUpgrade.Parser);
                Assert.Equal((1u, 101u), (upgrade.BagType, upgrade.Value));
                Close(UIDefine.WingMainView);
            });
        }
        /// <summary>任务 31：没有宠物的新玩家打开宠物界面，宠物页是空布局（ctNull 1）：成长面板与舞台上要选中宠物的按钮不显示，只留图鉴；各页签点来日志无错，连携页点锁着的位置提示 PetSkillDeploymentDB 的解锁等级。
        /// 宠物界面（主界面上方菜单的宠物，跳转 3293）列出服务器给的宠物，出战发出请求，回包与宠物属性变化后它在出战；进化页的主宠位打开宠物选择，列出可进化的宠物；连携页点方案页签换方案，确定发出选用它的请求。</summary>
        [Fact]
        public void PetListAndFight()
        {
            MainView main = World.Enter();
            // An empty pet list leaves the pet page in its empty layout.
            GameHarness.Push(ServerCmdDef.S_PET_LIST, new PetList()); // 服务器给的宠物全量：还没有宠物
            GameHarness.Clean(() =>
            {
                BagTests.OpenFromMenu(main, EnumFunctionId.Pet);
                var empty = new MidPetView(Shown<PetView>(UIDefine.PetView).view);
                GComponent stage = empty.propCom.GetChild("stageCom").asCom;
                Assert.Equal(1, empty.propCom.GetController("ctNull").selectedIndex);
                // internalVisible also takes the component's group into account, so the growth
                // panel is hidden through its group.
                Assert.False(empty.propCom.GetChild("infoCom").internalVisible);
                Assert.False(Stage.inst.SimulateClick(stage.GetChild("btnGoto")));
                Assert.False(Stage.inst.SimulateClick(stage.GetChild("btnDiscard")));
                Click(stage.GetChild("btnManual"));
                Shown<PetBookView>(UIDefine.PetBookView);
                Close(UIDefine.PetBookView);
                // Closing the book does not return to the pet panel, so it is opened again from
                // the menu.
                BagTests.OpenFromMenu(main, EnumFunctionId.Pet);
                foreach (string tab in new[] { "battlepage", "upstarpage", "bookpage", "attackpage" })
                {
                    Click(empty.list_tab.GetChild(tab));
                }
                // Slot 2 is still locked, so clicking it only raises a tip.
                Click(new MidPetContinuousAttackView(empty.petAttackCom).btnSkill2);
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonTipLineView), 100, 2));
                GComponent tips = UIMgr.Instance.GetPanel(UIDefine.CommonTipLineView.name).view;
                // The tip line may take time to appear, so up to 600 frames are allowed for a
                // visible line with the unlock level text.
                Assert.True(GameHarness.RunFramesUntil(() => System.Linq.Enumerable.Any(tips.GetChildren(), l => l.visible && l.text == "技能2需要角色10级"), 600));
                Click(empty.list_tab.GetChild("petpage"));
                Close(UIDefine.PetView);
            });

            var pet = new ObjProperty { ObjID = 901 };
            // Pet object 901 is pet 101 at stage 1 and level 1.
            pet.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Pet_Idx, IntValue = 101 });
            pet.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Pet_Stage, IntValue = 1 });
            pet.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Pet_Level, IntValue = 1 });
            var pets = new PetList();
            pets.Pets.Add(pet);
            GameHarness.Push(ServerCmdDef.S_PET_LIST, pets);

            BagTests.OpenFromMenu(main, EnumFunctionId.Pet); // 上方菜单的宠物（跳转 3293）
            var view = Shown<PetView>(UIDefine.PetView);
            Assert.True(new MidPetView(view.view).list_tab.GetChild("battlepage").asCom.GetChild("redPoint").visible); // 有闲着的宠物、阵型有空位：阵型页签的红点（PetModel 登记）
            GComponent info = view.view.GetChild("propCom").asCom;
            // One list row for the one pet.
            Assert.Equal(1, info.GetChild("listCom").asCom.GetChild("petList").asList.numItems);
            // 放生：确认框说出它的品质色与星级（1 阶：白色 1 星）
            Click(info.GetChild("stageCom").asCom.GetChild("btnDiscard"));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
            // Stage 1 maps to white at 1 star in the release prompt.
            Assert.StartsWith("确定放生白色1星的", UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("txtContent").text);
            // The prompt is hidden without confirming, so no release request is sent.
            UIMgr.Instance.HidePanel(UIDefine.CommonCheckView);
            GameHarness.Drain();
            Click(info.GetChild("stageCom").asCom.GetChild("btnGoto"));
            // Clicking btnGoto asks to send object 901 into battle.
            Assert.Equal(901u, GameHarness.Expect(ClientCmdDef.C_PET_FIGHT, PetFight.Parser).Objid);
            GameHarness.Push(ServerCmdDef.S_PET_FIGHT, new PetFight { Res = 0, Objid = 901 });
            var fight = new ObjProperty { ObjID = 901 };
            fight.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Pet_Fight, IntValue = 1 });
            // The fight flag arrives as a separate pet property change after the fight
            // acknowledgement.
            GameHarness.Push(ServerCmdDef.S_PET_PROPERTY_CHANGE, new PetPropertyChange { Pet = fight });
            Assert.Equal(1, Singleton<PetModel>.Instance.GetPetByObjID(901).GetIntValue(PropCode.Attr_Pet_Fight));

            // 进化页：点主宠位打开宠物选择，列出可进化的宠物
            Click(new MidPetView(view.view).list_tab.GetChild("upstarpage")); // 进化页签
            // The evolve page is index 2.
            Assert.Equal(2, new MidPetView(view.view).ctPage.selectedIndex);
            var evolve = new MidPetEvolveView(view.view.GetChild("petEvolveCom").asCom);
            Click(evolve.btnPetItem_1);
            var selection = Shown<PetSelectionView>(UIDefine.PetSelectionView);
            // The one owned pet is the only evolve candidate.
            Assert.Equal(1, new MidPetSelectionView(selection.view).listItem.numItems);
            Close(UIDefine.PetSelectionView);

            // 连携页：点方案 2 的页签看它，确定后发出选用方案 2 的请求
            Click(new MidPetView(view.view).list_tab.GetChild("attackpage"));
            var attack = new MidPetContinuousAttackView(view.view.GetChild("petAttackCom").asCom);
            Click(attack.btnToggle2);
            // The second scheme tab switches the page controller to 2.
            Assert.Equal(2, attack.ctpage.selectedIndex);
            GameHarness.Drain();
            Click(attack.btnOk);
            PetSkillSchemeOpt opt = GameHarness.Expect(ClientCmdDef.C_PET_SKILL_SCHEME_OPT, PetSkillSchemeOpt.Parser);
            // Confirming selects scheme 2 with the SelScheme operation.
            Assert.Equal(((int)EnumPetSchemeOpt.SelScheme, 2), (opt.Opt, opt.SchemeId));
            Close(UIDefine.PetView);
        }
        /// <summary>任务 31：宠物页的图鉴按钮打开图鉴，每只图鉴宠物的模型按它的 PetDB 行建起；图鉴页的预览打开那只宠物的预览，经验够时升级发出请求，服务器改主角的图鉴属性后等级变了。</summary>
        [Fact]
        public void PetBookModelsPreviewAndUpgrade()
        {
            MainView main = World.Enter();
            var exp = new ObjProperty { ObjID = World.HeroId };
            // 100 book experience makes the book upgrade available.
            exp.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_PetBookExp, IntValue = 100 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, exp);
            var pet = new ObjProperty { ObjID = 901 };
            foreach (var (code, value) in new[] { (PropCode.Attr_Pet_Idx, 101), (PropCode.Attr_Pet_Stage, 1), (PropCode.Attr_Pet_Level, 1) })
            {
                pet.Objprops.Add(new PerProperty { ProperCode = (int)code, IntValue = value });
            }
            var pets = new PetList();
            pets.Pets.Add(pet);
            GameHarness.Push(ServerCmdDef.S_PET_LIST, pets);

            BagTests.OpenFromMenu(main, EnumFunctionId.Pet);
            var view = Shown<PetView>(UIDefine.PetView);
            Click(view.view.GetChild("propCom").asCom.GetChild("stageCom").asCom.GetChild("btnManual"));
            var book = Shown<PetBookView>(UIDefine.PetBookView);
            GList list = new MidPetBookView(book.view).petList.GetChild("petList").asList;
            Assert.Equal(2, list.numItems);
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // The model entity sits in two private fields, CommonModelCom._uiModelInfo and
            // UIModelInfo._agent, so it is read by reflection. Renaming either field makes
            // GetField return null.
            object model = typeof(CommonModelCom).GetField("_uiModelInfo", flags).GetValue(list.GetChildAt(0).asCom.GetChild("modelCom"));
            var agent = (Entity)typeof(UIModelInfo).GetField("_agent", flags).GetValue(model);
            // The entity's ComPet name shows the model was built from the first book pet's PetDB
            // row.
            Assert.Equal("小狼", agent.GetComponent<ComPet>().GetName());
            Close(UIDefine.PetBookView);

            // 图鉴不带返回地打开，关掉后回不到宠物界面：再从菜单打开，到图鉴页签
            BagTests.OpenFromMenu(main, EnumFunctionId.Pet);
            view = Shown<PetView>(UIDefine.PetView);
            Click(new MidPetView(view.view).list_tab.GetChild("bookpage")); // 图鉴页签
            // The book page is index 3.
            Assert.Equal(3, new MidPetView(view.view).ctPage.selectedIndex);
            var sub = new MidPetBookSubView(view.view.GetChild("petBookCom").asCom);
            Assert.Equal(2, sub.listItems.numItems);
            Click(sub.listItems.GetChildAt(0).asCom.GetChild("btnShow"));
            var preview = Shown<PetBookPreviewView>(UIDefine.PetBookPreviewView);
            Assert.Equal("1", new MidPetBookPreviewView(preview.view).level.text);
            Close(UIDefine.PetBookPreviewView);

            // The book level starts at 0 and becomes 1 only after the hero property change below.
            Assert.Equal("0", sub.textLevel.text);
            GameHarness.Drain();
            Click(sub.btnUpLevel);
            GameHarness.Expect(ClientCmdDef.C_PET_BOOK_UPGRADE, PetUpgrade.Parser);
            GameHarness.Push(ServerCmdDef.S_PET_BOOK_UPGRADE, new PetUpgrade { Res = 0 });
            var change = new ObjProperty { ObjID = World.HeroId };
            // The book level travels as a serialized PetBook message in StrValue, marked by
            // ValType 8.
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_PetBook, ValType = 8, StrValue = new PetBook { BookLevel = 1 }.ToByteString() });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
            Assert.Equal("1", sub.textLevel.text);
            Close(UIDefine.PetView);
        }
        /// <summary>任务 33：世界里主界面技能盘的上马按钮读条后用常用的坐骑发出上马请求。</summary>
        [Fact]
        public void RideFromTheSkillPad()
        {
            // This test leaves the world itself in the finally block, so World.Leave runs even
            // when an assert fails.
            var main = new MidMainView(World.Enter().view);
            try
            {
                var all = new RidingData { BookLevel = 1 };
                all.RidingMap.Add(1, new OneRiding { Level = 1 });
                all.RidingMap.Add(2, new OneRiding { Level = 1 });
                // Riding 2 is marked as frequently used, so it, not riding 1, should be ridden.
                all.FrequentlyUsed.Add(2);
                GameHarness.Push(ServerCmdDef.S_RIDING_ALL_DATA, all);
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(main.objSkillPad.GetChild("btnRide")));
                (ClientCmdDef id, byte[] body)? ride = null;
                // Each poll takes the next sent message into ride, skipping any that are not
                // C_RIDING_RIDE. The null pattern fails while nothing has been sent. Ten seconds
                // is enough for the 3-second cast.
                Assert.True(GameHarness.RunUntil(() => (ride = GameHarness.Next()) is { id: ClientCmdDef.C_RIDING_RIDE }, 10)); // 读条 3 秒
                // The ride request names riding 2, the frequently used one.
                Assert.Equal(2, RidingOpt.Parser.ParseFrom(ride.Value.body).Id);
            }
            finally
            {
                World.Leave();
            }
        }
    }
}

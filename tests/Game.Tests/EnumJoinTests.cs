/*
 * Tests that check the client reads enum and numeric codes the same way table rows and server
 * fields use them. World.Enter or BagTests.HeroEnters puts a hero in the world. GameHarness.Push
 * feeds a server message under its command id, and GameHarness.Expect reads the next client
 * message of a command and parses it; GameHarness.Drain runs first to clear older messages. Each
 * test then watches one visible result: a return-item count, a red point, a map point type, a
 * button, or a sent request. Both classes call World.Leave in Dispose, so the singleton models are
 * left after every test.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>Enum numbers the game compares with tables and server data (enum audit, part 2).</summary>
    public class EnumJoinPart2Tests : System.IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so World.Leave runs
        /// even when an assert throws.
        /// </summary>
        public void Dispose() => World.Leave();

        /// <summary>放生（PetStageCom 传 7）返还等级、技能与阶的道具；多选放生（PetStageSelView 传 3）只返还等级与技能的。</summary>
        [Fact]
        public void PetReleaseReturnsTheItemsOfEachFlag()
        {
            World.Enter();
            // The pet's properties are built as a protobuf repeated field, the same shape the
            // server sends: pet index 101, stage 1 and level 1.
            var props = new Google.Protobuf.Collections.RepeatedField<PerProperty>();
            foreach (var (code, value) in new[] { (PropCode.Attr_Pet_Idx, 101L), (PropCode.Attr_Pet_Stage, 1L), (PropCode.Attr_Pet_Level, 1L) })
            {
                props.Add(new PerProperty { ProperCode = (int)code, IntValue = value });
            }
            var pet = new PetPropertyData(props, 901);
            // The flag decides which kinds of return items are added up. Flag 7 includes the stage
            // part and flag 3 leaves it out, so the two asserts differ by exactly the stage
            // return: 15 − 5 = 10.
            Assert.Equal(15, pet.GetReturnItem(7u).Single(i => i.itemId == 10001).itemCount); // PetBaselevelDB 10 + PetStepUpDB 5
            Assert.Equal(10, pet.GetReturnItem(3u).Single(i => i.itemId == 10001).itemCount);
        }

        /// <summary>主角升级时金装重查进阶红点（GoldEquipModel 听等级属性）。</summary>
        [Fact]
        public void GoldEquipRechecksEvolutionOnLevelUp()
        {
            World.Enter(1);
            // The red point is turned on first so the test can watch it go out; if GoldEquipModel
            // did not react to the level property, it would stay on.
            RedManager.Instance.SetRedState(RedType.GoldEquipEvolution, true);
            var change = new ObjProperty { ObjID = World.HeroId };
            // The change carries only Attr_Level, so any recheck must come from the listener on
            // that property.
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Level, IntValue = 2 });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
            Assert.False(RedManager.Instance.GetRedState(RedType.GoldEquipEvolution)); // 没有金装：重查后熄灭
        }

        /// <summary>地图上的入侵怪按 MonsterInvadeDB 的 MonsterType（从 1 起，如 MonsterSiegeMsgCom 的 index + 1）显示它那一种的点。</summary>
        [Fact]
        public void InvadeMonsterPointFollowsItsType()
        {
            World.Enter(); // 登录时推送的本赛季阶段定本期入侵怪（MonsterInvadeDB 组 1）
            var point = new MapPointCom();
            // MonsterType counts from 1 and the CtType members follow it. Monster 30011 therefore
            // gives Invade1 and 30013 gives Invade3; off by one, both would land on the
            // neighbouring type.
            Assert.Equal(MapPointCom.CtType.Invade1, point.GetPointType(ObjType.Monster, "30011")); // 类型 1
            Assert.Equal(MapPointCom.CtType.Invade3, point.GetPointType(ObjType.Monster, "30013")); // 类型 3
        }

        /// <summary>领地战的开放时间取本赛季 SeasonFunctionUnlockDB 里 100028 的赛季天（第 4 天，从赛季开始算）。</summary>
        [Fact]
        public void TerriWarOpensOnItsUnlockDay()
        {
            World.Enter();
            // ConvertId joins 1 and the function id 100028 into the row key, and the row's
            // SeasonDay counts from 1.
            var row = (SeasonFunctionUnlockMeta)DaoManager.Instance.Query(DBName.SeasonFunctionUnlockDB, SeasonFunctionUnlockDao.ConvertId(1, 100028));
            // Day 1 is the season's first day, so the open time is begin + (SeasonDay − 1) × 86400
            // seconds; for day 4 that is begin + 259200.
            Assert.Equal((int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime() + (row.SeasonDay - 1) * 86400, Singleton<TerritoryModel>.Instance.GetTerriWarFunOpenTime());
        }
    }

    /// <summary>枚举审计（第 1 部分）：服务器字段按这些枚举的号比较的地方，回答照服务器发的样子推回来。</summary>
    public class EnumJoinTests : System.IDisposable
    {
        public void Dispose() => World.Leave();
        /// <summary>任务 23 龙印升级（EquipSubDragonView 背包页发 BagType 1，穿着的发 2）：服务器回同一个 BagType，背包里的旧龙印换成新的。</summary>
        [Fact]
        public void DragonEmblemUpgradedInTheBagIsReplacedThere()
        {
            BagTests.HeroEnters();
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(971, 20001, 1));
            // The old emblem 971 must be in the bag before the upgrade reply arrives; only then
            // does its absence afterwards prove it was removed.
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            // BagType 1 is the value the bag page sends, so the reply is applied to the bag side:
            // 971 goes and the NewItem object 972 takes its place.
            GameHarness.Push(ServerCmdDef.S_BADGE_UPLEVEL_ACK, new BadgeUp { Res = 0, BagType = 1, ItemObj = 971, NewItemObj = 972, NewItem = BagTests.Item(972, 20001, 1) });
            Assert.Null(Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(971));
            Assert.NotNull(Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(972));
            World.Leave();
        }

        /// <summary>任务 50 史诗副本：服务器把主角送进史诗副本的地图（地图号_副本号；DuplicateDB 201 的 DmTab 是史诗），主界面显示召唤首领的按钮。</summary>
        [Fact]
        public void EpicDungeonMapShowsTheCallBossButton()
        {
            // The wrapper is built once, before the map switch, so the same button object is
            // checked before and after.
            var main = new MidMainView(World.Enter(level: 30).view);
            Assert.False(main.btnCallBoss.visible);
            // The predicate waits until the loaded scene id equals the map part of the code; the
            // button is read only after that.
            World.SwitchMap(new AppearMapProperty { MapCode = "2001_201" }, DungeonTests.HeroAppears, () => LoadSceneManager.Instance.sceneId == "2001");
            Assert.True(main.btnCallBoss.visible);
            World.Leave();
        }

        /// <summary>任务里的钓鱼步骤（TaskModule 给进度条的 collectType 是 Fishing）：主界面的进度条开始时，主角抛竿，发出抛竿的动作。</summary>
        [Fact]
        public void FishingStepBarThrowsTheRod()
        {
            World.Enter();
            // Drain empties the outgoing queue, so the Expect below sees the action the progress
            // bar sends and not messages from entering the world.
            GameHarness.Drain();
            Singleton<ToolManager>.Instance.ShowMainViewProgramBar(new TransmitData { time = 5, interruptType = 1, isPlayCollectAction = true, collectType = EnumCollectType.Fishing });
            // Expect takes the next C_SET_ACTION message and parses it as a single uint, the
            // action type.
            UINT_32 action = GameHarness.Expect(ClientCmdDef.C_SET_ACTION, UINT_32.Parser);
            Assert.Equal((uint)EnumAttrActionType.FishThrow, action.Uint32Value);
            // The bar is killed so its timer does not carry into the next test.
            Singleton<ToolManager>.Instance.KillMainViewProgramBar();
            World.Leave();
        }

        /// <summary>行会管理的修改权限页（EmDutyLevel、EmGuildAuthority）：职位 1 到 4 各一列按钮，按职位能给的最多权限开关；有改职位权限的人离开该页时发出四个职位的权限。</summary>
        [Fact]
        public void Part00GuildPermissionPageSendsEveryDuty()
        {
            MainView main = World.Enter();
            var guild = new NewGuildData { BaseData = new NewGuildBaseData { GuildId = 503 } };
            // The guild's base data is JSON, and auth holds one permission mask per duty, read by
            // its index; only duty 1 has a non-zero mask.
            guild.BaseData.Property = "{\"id\":503,\"name\":\"凤阁\",\"lvl\":1,\"num\":1,\"auth\":[0,16639,0,0,0,0],\"build\":[]}"; // 职位 1：位置 1-8 与 15（改职位）
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, guild);
            var members = new NewGuildMemeberList { StartIdx = 0, IsEnd = 1 };
            // The hero is listed with duty 1, so the page treats duty 1's mask as the hero's own
            // permissions. That mask includes the change-duty permission, which leads to the send
            // on leaving.
            members.Members.Add(new NewGuildMember { PlayerId = World.HeroId.ToString(), Property = "{\"duty\":1,\"name\":\"me\"}" });
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MEMBERLIST_NTF, members);
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(main.GetButtonByFunctionId(EnumFunctionId.Guild)));
            // The members panel opens over several frames, so the test waits for it before
            // wrapping its view.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildMembersManagedPanel)));
            var panel = new MidGuildMembersManagedPanel(UIMgr.Instance.GetPanel(UIDefine.GuildMembersManagedPanel.name).view);

            Assert.True(Stage.inst.SimulateClick(panel.TabManage));
            var managed = new MidGuildManagedPage(panel.GuildManagedPage);
            Assert.True(Stage.inst.SimulateClick(managed.btnTag3)); // 修改权限页签
            GList rows = managed.ModifyPermissionPage.GetChild("PermissionList").asList;
            // 副会长（职位 1）最多勾到开启任务（2）：第 2 行起的职位 1 按钮关上，长老（职位 2）只到第 1 行
            Assert.True(rows.GetChildAt(1).asCom.GetChild("BtnList").asList.GetChildAt(0).enabled);
            Assert.False(rows.GetChildAt(2).asCom.GetChild("BtnList").asList.GetChildAt(0).enabled);
            Assert.False(rows.GetChildAt(1).asCom.GetChild("BtnList").asList.GetChildAt(1).enabled);
            // 职位 1 的权限勾在它那一列；离开该页时有改职位权限的会长把四个职位的权限发给服务器
            Assert.Contains(0, rows.GetChildAt(1).asCom.GetChild("BtnList").asList.GetSelection());
            GameHarness.Drain();
            // Changing to another tab leaves the permission page, and that triggers the set-auth
            // request.
            Assert.True(Stage.inst.SimulateClick(managed.btnTag1)); // 入会审批页签
            NewGuildSetAuth req = GameHarness.Expect(ClientCmdDef.C_NEWGUILD_SETAUTH, NewGuildSetAuth.Parser);
            // One entry is sent for every duty, in order 1 to 4, including the duties whose mask
            // is 0.
            Assert.Equal(new uint[] { 1, 2, 3, 4 }, req.Auths.Select(a => a.Duty).ToArray());
            UIMgr.Instance.HidePanel(UIDefine.GuildMembersManagedPanel);
        }

        /// <summary>钱的物品 id：挑战者装备觉醒花的 Zeny 是主角的金币；糖果屋礼包价钱上的图标是钻石的。</summary>
        [Fact]
        public void Part00AwakenPaysGoldAndCandyGiftsPriceInDiamonds()
        {
            BagTests.HeroEnters(((PropCode)1016, 1000)); // 1016：金币的属性
            // 1000 passes and 1001 fails, so the Zeny count is exactly the 1000 in the gold
            // property, with the limit inclusive.
            Assert.True(Singleton<ItemModel>.Instance.CheckItemCount((int)BagItemType.Zeny, 1000, false));
            Assert.False(Singleton<ItemModel>.Instance.CheckItemCount((int)BagItemType.Zeny, 1001, false));
            // GetItemIconById 按钱的种类找图标：这个 id 的是钻石
            Assert.Same(Constant.MoneyType.Diamond, Constant.MoneyType.MoneySet.First(m => m.ItemId == (int)AttributeEnum.DIAMOND));
        }

        /// <summary>赛季（EnumAttr）：世界等级上经验已满的主角，服务器加了技能熟练度，就弹出世界等级提示。</summary>
        [Fact]
        public void Part00SeasonHearsPassiveSkillExp()
        {
            World.Enter(level: 1); // 赛季阶段 1：世界等级 1（SeasonStageDB）
            // The flag is cleared so the reminder is allowed to fire during this test.
            Singleton<SeasonModel>.Instance.HasRemindExpFull = false;
            var change = new ObjProperty { ObjID = World.HeroId };
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ExpMax, IntValue = 100 });
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_CurExp, IntValue = 100 });
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_PassiveSkillExp, IntValue = 0 });
            // The first change fills experience to the maximum with passive skill experience 0; no
            // skill experience was added, so no tip appears yet.
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.BagWorldLevelTipView));

            change = new ObjProperty { ObjID = World.HeroId };
            change.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_PassiveSkillExp, IntValue = 5 });
            // Only PassiveSkillExp changes, to 5. Experience is already full, so the season model
            // shows the world level tip.
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
            // The tip panel opens in a later frame, so the check waits for it.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.BagWorldLevelTipView)));
            UIMgr.Instance.HidePanel(UIDefine.BagWorldLevelTipView);
        }
    }
}

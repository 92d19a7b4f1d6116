/*
 * Plays the hero through the city and the field. Each test enters with World.Enter, pushes server
 * messages through GameHarness (appearances, property changes, hurts, map switches), acts through
 * MainView and the views it opens, and checks both the UI and the requests the client sends. The
 * helpers at the end hold the shared steps: Arrive switches maps and spawns the hero, HeroProp
 * builds a one-property change for the hero, Await and Sent scan outgoing requests over frames,
 * and Talks and HurtText search scene layers for head-bar text. The class has no Dispose, so each
 * test undoes its own changes: spawned objects disappear, auto-fight and path-finding stop, wing
 * and mount data are cleared, and the hero returns to map 1001.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>主城里的任务（9–15、77、78）：从 World.Enter 进入的主城出发，玩家从 MainView 和它打开的界面操作，请求发往网关，网关的回答推回来。</summary>
    public class WorldJobsTests
    {
        /// <summary>任务 9：主界面显示服务器的数据：主角的血条（上限是服务器发的 Attr_MaxHp），服务器加给主角的 buff（BuffDB 3001）进 buff 条，世界频道收到的一行进聊天条。</summary>
        [Fact]
        public void MainScreenShowsTheHerosHpBuffsAndChat()
        {
            // World.Enter() returns the main view; wrapping it gives named access to objRoleInfo,
            // objChat, objMiniMap, objSkillPad and objJoyStick.
            var main = new MidMainView(World.Enter().view);
            var hp = main.objRoleInfo.GetChild("barHp").asProgress;
            // The bar starts at 1000/1000 from the hero's entry properties, and the push below
            // raises its max to 2000 without running any frames.
            Assert.Equal(1000, hp.max);
            Assert.Equal(1000, hp.value);
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_MaxHp, 2000));
            Assert.Equal(2000, hp.max);

            // AddOrDel 1 adds the buff. TimeRemain is in milliseconds (60000 is the 60 seconds
            // used by the loading test below), and BuffOverlapCount 2 is what the count text
            // shows.
            GameHarness.Push(ServerCmdDef.BODYSTATUS, new BuffOrStatus { AddOrDel = 1, BuffId = 3001, ObjID = World.HeroId, TimeRemain = 60000, BuffOverlapCount = 2 });
            GList buffs = main.objRoleInfo.GetChild("myBuff").asCom.GetChild("lsitBuffFixed").asList;
            Assert.Equal(1, buffs.numItems);
            Assert.Equal("2", ((MainBuffItemCom)buffs.GetChildAt(0)).count.text); // 叠两层

            // ChatAnnexe is eight fields joined with ChatModule.PARSE_SPLIT, the first repeating
            // the message text. SendMan is the name that appears before the colon in the rendered
            // line.
            var line = new ChatInfo { ChatType = (int)ChatType.World, ChatMsg = "hi", ChatAnnexe = string.Join(ChatModule.PARSE_SPLIT, "hi", "1", "1", "0", "0", "0", "0", "0"), SendMan = "bob", SendLevel = 40, SendPlayerID = 77 };
            GameHarness.Push(ServerCmdDef.CHAT_MSG, line);
            GList chat = main.objChat.GetChild("listChat").asList;
            // The newest line is the last child of the chat list, and the expected text spans the
            // colour markup between sender and message.
            Assert.Contains("bob: [/color][color=#eeeeee]hi", chat.GetChildAt(chat.numChildren - 1).text);

            // Undo: AddOrDel 2 removes the buff and max HP goes back to 1000, so later tests enter
            // with the starting values.
            GameHarness.Push(ServerCmdDef.BODYSTATUS, new BuffOrStatus { AddOrDel = 2, BuffId = 3001, ObjID = World.HeroId });
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_MaxHp, 1000));
        }

        /// <summary>任务 14 与 10：点小地图打开 MapView，本地图标出本图的两个地点（MiniMapPointDB），列出 NpcListDB 里本图的 NPC 和传送阵；点 NPC 一行，主角寻路走过去，发出移动。</summary>
        [Fact]
        public void MiniMapOpensTheLocalMapWhoseNpcRowWalksThere()
        {
            var main = new MidMainView(World.Enter().view);
            GameHarness.Clean(() =>
            {
                Assert.True(GameHarness.RunUntil(() => CharManager.Instance.GetHeroAgent().isInitFinish, 5)); // 主角的模型载完才能走
                Assert.True(Stage.inst.SimulateClick(main.objMiniMap.GetChild("mapItemCom")));
                Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapView)));

                var map = new MidMapView(UIMgr.Instance.GetPanel(UIDefine.MapView.name).view);
                GComponent dups = ((MapMsgAreaCom)map.bigMap.GetChild("mapArea")).mapItemCom.GetChild("objDups").asCom;
                // Only visible point components count, and their titles are gathered into a set,
                // so the comparison ignores their order.
                var points = dups.GetChildren().OfType<MapDupPointCom>().Where(p => p.visible).Select(p => p.GetChild("dupSpPoint").asLabel.title);
                Assert.Equal(new System.Collections.Generic.HashSet<string> { "铁匠铺", "训练场" }, points.ToHashSet());
                var tree = (GTree)map.bigMap.GetChild("msgListView").asCom.GetChild("msgList");
                MapMsgItemCom npcRow = null;
                // Walks every child of the tree and keeps the last row whose name matches; npcRow
                // stays null if the NPC is absent.
                for (int i = 0; i < tree.numChildren; i++)
                {
                    if (tree.GetChildAt(i) is MapMsgItemCom row && row.GetChild("name").text == "杂货商人")
                    {
                        npcRow = row;
                    }
                }
                Assert.NotNull(npcRow);
                // Root node 1 holds the NPC group and root node 0 the portal group.
                Assert.Equal(2, tree.rootNode.GetChildAt(1).numChildren); // 主城的两个 NPC
                Assert.Equal(1, tree.rootNode.GetChildAt(0).numChildren); // 去野外的传送阵

                Assert.True(Stage.inst.SimulateClick(npcRow));
                // The click starts path-finding at once, and the first MOVE request read is a
                // START.
                Assert.True(Singleton<AIFindPathModel>.Instance.IsFindingPath());
                var move = GameHarness.Expect(ClientCmdDef.MOVE, ObjMove.Parser);
                Assert.Equal((int)EnumMoveType.START, move.MoveType);

                // The map is hidden and path-finding stopped, so the hero stands still for the
                // next test.
                UIMgr.Instance.HidePanel(UIDefine.MapView);
                Singleton<AIFindPathModel>.Instance.StopFindPath();
            });
        }

        /// <summary>任务 14 分享位置：本地图上按下分享，玩家点在地图图片上（屏幕上的一点）；那里场景的地面高度（空场景的占位地面）有效，MapSharePosView 打开，带上这个位置。</summary>
        [Fact]
        public void LocalMapTapSharesAPositionOnTheGround()
        {
            var main = new MidMainView(World.Enter().view);
            // Opens the map the same way as the previous test, through the minimap's mapItemCom.
            Assert.True(Stage.inst.SimulateClick(main.objMiniMap.GetChild("mapItemCom")));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapView)));
            var map = new MidMapView(UIMgr.Instance.GetPanel(UIDefine.MapView.name).view);
            map.type.selectedIndex = 0; // 本地图页（MapView 留着上次的世界地图页时回到它）
            var bigMap = new MidMapBigMapSubView(map.bigMap);
            // btnTogShare turns share mode on before the tap on the map picture.
            Assert.True(Stage.inst.SimulateClick(bigMap.btnTogShare));
            GObject picture = bigMap.mapArea.GetChild("mapItem");
            // The picture's centre in stage coordinates, from LocalToGlobal on half its width and
            // height.
            UnityEngine.Vector2 at = picture.LocalToGlobal(new UnityEngine.Vector2(picture.width / 2, picture.height / 2));
            Stage.inst.SetCustomInput(new UnityEngine.Vector2(at.x, Stage.inst.height - at.y), true); // 屏幕坐标 y 朝上
            // touchTarget after the press shows the tap landed on the picture itself and not on
            // something above it.
            Assert.Same(picture, Stage.inst.touchTarget.gOwner);
            // Passing false releases at the same point, which completes the tap that opens the
            // share view within 5 seconds.
            Stage.inst.SetCustomInput(new UnityEngine.Vector2(at.x, Stage.inst.height - at.y), false);
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapSharePosView), 5));

            UIMgr.Instance.HidePanel(UIDefine.MapSharePosView);
            // Clicking the toggle again turns share mode off; its return value is not checked.
            Stage.inst.SimulateClick(bigMap.btnTogShare);
            UIMgr.Instance.HidePanel(UIDefine.MapView);
        }

        /// <summary>任务 14 刷怪点：野外的本地图列出 MonsterRefPositionDB 里本图的两处刷怪点；点一处，主角寻路走过去，发出移动。</summary>
        [Fact]
        public void FieldMapListsItsMonsterRefreshPointsAndWalksToOne()
        {
            var main = new MidMainView(World.Enter().view);
            // Moves to field map 1002 first; the same helper returns to 1001 at the end.
            Arrive("1002", 0, 0);
            Assert.True(GameHarness.RunUntil(() => CharManager.Instance.GetHeroAgent().isInitFinish, 5));
            Assert.True(Stage.inst.SimulateClick(main.objMiniMap.GetChild("mapItemCom")));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapView)));
            var map = new MidMapView(UIMgr.Instance.GetPanel(UIDefine.MapView.name).view);
            var tree = (GTree)map.bigMap.GetChild("msgListView").asCom.GetChild("msgList");
            // Rows are filtered by a name prefix because each refresh point row starts with the
            // monster's name; exactly two are expected.
            var rows = Enumerable.Range(0, tree.numChildren).Select(i => tree.GetChildAt(i)).OfType<MapMsgItemCom>().Where(r => r.GetChild("name").text.StartsWith("骷髅兵")).ToList();
            Assert.Equal(2, rows.Count);

            Assert.True(Stage.inst.SimulateClick(rows[0]));
            Assert.True(Singleton<AIFindPathModel>.Instance.IsFindingPath());
            // Clicking the first row starts path-finding, and the MOVE request is a START, as for
            // the NPC row in the minimap test.
            Assert.Equal((int)EnumMoveType.START, GameHarness.Expect(ClientCmdDef.MOVE, ObjMove.Parser).MoveType);
            UIMgr.Instance.HidePanel(UIDefine.MapView);
            Singleton<AIFindPathModel>.Instance.StopFindPath();
            Arrive("1001", 0, 0);
        }

        /// <summary>任务 14 去往列表：世界地图上野外那一点有两张图（WorldMapDB 同组），点它打开 MapGotoListView 列出两张；点监狱一行的前往，传送条走完发出世界地图传送（ConveyDB 3）。</summary>
        [Fact]
        public void WorldMapPointOfTwoMapsListsThemAndGoesToOne()
        {
            var main = new MidMainView(World.Enter().view);
            Assert.True(Stage.inst.SimulateClick(main.objMiniMap.GetChild("mapItemCom")));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapView)));
            var map = new MidMapView(UIMgr.Instance.GetPanel(UIDefine.MapView.name).view);
            // Switches to the world map page through its tab.
            Assert.True(Stage.inst.SimulateClick(map.worldepage)); // 世界地图页签
            var world = new MidMapWorldMapSubView(map.worldMap);
            Assert.False(world.debugCom.visible); // 调试面板只在开发者点调试按钮后显示
            world.ctState.selectedIndex = 0; // 普通的世界地图（MapView 留着上次的领土页时回到它）
            var points = world.objMap.GetChild("worldMap").asCom;
            // Single throws when no point, or more than one, has MapCode 1002, so this also checks
            // that one point stands for both maps.
            var field = Enumerable.Range(0, points.numChildren).Select(i => points.GetChildAt(i)).OfType<MapWorldPointCom>().Single(p => p.meta.MapCode == 1002);
            Assert.True(Stage.inst.SimulateClick(field));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapGotoListView), 5));
            var list = new MidMapGotoListView(UIMgr.Instance.GetPanel(UIDefine.MapGotoListView.name).view).list;
            Assert.Equal(2, list.numItems);
            // Index 0 is the prison row. btnOk on it sends the quick transfer only after the
            // transfer bar ends, which Await runs frames for.
            var prison = list.GetChildAt(0).asCom;
            Assert.Equal("监狱", prison.GetChild("title").text);
            Assert.True(Stage.inst.SimulateClick(prison.GetChild("btnOk")));
            var trans = Await(ClientCmdDef.C_QUICK_TRANS, QuickTrans.Parser);
            // TransID 3 comes from ConveyDB, and CostType carries ConveyType.WorldMap as a uint.
            Assert.Equal(3u, trans.TransID);
            Assert.Equal((uint)ConveyType.WorldMap, trans.CostType);
            UIMgr.Instance.HidePanel(UIDefine.MapGotoListView);
            UIMgr.Instance.HidePanel(UIDefine.MapView);
        }

        /// <summary>任务 15：小地图的传送按钮打开 TransmitView：世界页签（ConveyDB 的城市）之后是本赛季的两个区域页签（ConveyAreaDB），各列出本区域的传送点；
        /// 回世界页签点野外，传送条走完发出一键传送；服务器换图（加载条、场景 1002、主角出现），野外立着它的空气墙（MapDynamicBlockDB 1），服务器再立起、撤下一道阻挡（2）；
        /// 踩上野外的传送门发出进门请求，服务器送回主城。</summary>
        [Fact]
        public void TransmitViewAndPortalSwitchMaps()
        {
            var main = new MidMainView(World.Enter().view);
            GameHarness.Clean(() =>
            {
                Assert.True(Stage.inst.SimulateClick(main.objMiniMap.GetChild("transfer")));
                Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TransmitView)));
                var transmit = new MidTransmitView(UIMgr.Instance.GetPanel(UIDefine.TransmitView.name).view);
                // Three tabs: the world tab at index 0 and the two season area tabs after it.
                Assert.Equal(3, transmit.areaList.numItems);
                // Each area tab, once clicked, lists exactly one point, whose title is checked.
                foreach (var (tab, area, point) in new[] { (1, "北境", "监狱"), (2, "南境", "野外营地") })
                {
                    Assert.Equal(area, transmit.areaList.GetChildAt(tab).asCom.GetChild("title").text);
                    Assert.True(Stage.inst.SimulateClick(transmit.areaList.GetChildAt(tab)));
                    Assert.Equal(1, transmit.transmitList.numItems);
                    Assert.Equal(point, transmit.transmitList.GetChildAt(0).asCom.GetChild("title").text);
                }
                Assert.True(Stage.inst.SimulateClick(transmit.areaList.GetChildAt(0)));
                // Back on the world tab there are two points, with the field at index 1.
                Assert.Equal(2, transmit.transmitList.numItems);
                var field = transmit.transmitList.GetChildAt(1).asCom;
                Assert.Equal("野外", field.GetChild("title").text);
                Assert.True(Stage.inst.SimulateClick(field.GetChild("btnTransmit")));
                Assert.Equal(2u, Await(ClientCmdDef.C_QUICK_TRANS, QuickTrans.Parser).TransID); // 传送条走完才发

                // Arrives on 1002 at server x 100000; the obstacle checks below use world
                // positions.
                Arrive("1002", 100000, 0);
                Assert.Equal("1002", Singleton<MapModel>.Instance.mapCode);
                // Point (80, 0, 80) lies inside the field's configured air wall 1.
                Assert.True(CharManager.Instance.IsInObstacleFromConfig(new UnityEngine.Vector3(80f, 0f, 80f))); // 走不进空气墙（ComMove 按它挡住）
                // Type 1 raises obstacle 2, which blocks (80, 0, 70); Type 2 takes it down again
                // and the same point is free.
                GameHarness.Push(ServerCmdDef.S_OBSTACLE_APPEAR, new ObstacleAppear { Id = "2", Type = 1 });
                Assert.True(CharManager.Instance.IsInObstacleFromConfig(new UnityEngine.Vector3(80f, 0f, 70f)));
                GameHarness.Push(ServerCmdDef.S_OBSTACLE_APPEAR, new ObstacleAppear { Id = "2", Type = 2 });
                Assert.False(CharManager.Instance.IsInObstacleFromConfig(new UnityEngine.Vector3(80f, 0f, 70f)));
                // Single proves the field has exactly one map-transfer entity.
                Entity portal = Assert.Single(CharManager.Instance.GetDictMapTrans().Values); // 野外回主城的门
                // Ten frames with () => false let the portal run its check once while the hero is
                // still outside, so the next position change counts as stepping onto it.
                GameHarness.RunFramesUntil(() => false, 10); // 门每 10 帧看一次主角：先看到它在门外
                CharManager.Instance.GetHeroAgent().SetPos(portal.GetPos()); // 主角走到门上
                // Placing the hero on the portal is enough: the request names transfer 2, and the
                // arrival in 1001 follows.
                Assert.Equal(2u, Await(ClientCmdDef.C_TRANS_MAP, TransMap.Parser).TransID);
                Arrive("1001", 0, 0);
                Assert.Equal("1001", Singleton<MapModel>.Instance.mapCode);
            });
        }

        /// <summary>任务 15 翅膀航线：点野外的翅膀祭坛（NpcListDB 20003，类型 110）打开 WingAltarView，列出从它起飞的两条航线（WingFlyRouteDB）；
        /// 穿着翅膀点前往，起飞条走完发出定点飞行；服务器应答后主角沿航线飞，落在终点（WingFlyPointDB 3）。</summary>
        [Fact]
        public void WingAltarListsItsRoutesAndFliesOne()
        {
            World.Enter();
            var wings = new WingData();
            // Wing 11 at level 1 is owned, and Attr_WingID 11 marks it worn.
            wings.WingMap.Add(11, new OneWing { Level = 1 });
            GameHarness.Push(ServerCmdDef.S_WING_ALL_DATA, wings);
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_WingID, 11));
            Arrive("1002", 0, 0);
            var appear = new ObjAppear { ObjID = 703, ObjType = (int)ObjType.NPC, X = 10000, Y = 10000 };
            // The NPC id is a string property: ValType 8 with a UTF-8 StrValue, the same shape
            // used for the other string properties in this file.
            appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_NpcId, ValType = 8, StrValue = Google.Protobuf.ByteString.CopyFromUtf8("20003") });
            GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
            Entity altar = CharManager.Instance.GetAgentByObjId(703);
            Entity hero = CharManager.Instance.GetHeroAgent();
            // Waits for both the altar's head bar and the hero's model before the altar is
            // clicked.
            Assert.True(GameHarness.RunUntil(() => altar.GetComponent<ComHeadBar>(false) != null && hero.isInitFinish, 5));

            // OnClickChar is called directly; it is the step that follows picking a character in
            // the scene.
            Singleton<AISearchTargetModel>.Instance.OnClickChar(altar);
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.WingAltarView), 5));
            var routes = new MidWingAltarView(UIMgr.Instance.GetPanel(UIDefine.WingAltarView.name).view).list;
            Assert.Equal(2, routes.numItems);
            Assert.Equal("飞往东岭", routes.GetChildAt(0).asCom.GetChild("name").text);
            Assert.True(Stage.inst.SimulateClick(routes.GetChildAt(0).asCom.GetChild("btnGo")));
            Assert.Equal(1, Await(ClientCmdDef.C_WING_FIXED_FLY, WingFixedFly.Parser).FlyRouteID); // 起飞条 3 秒走完才发
            // The server's Ret 0 reply for route 1 turns the trajectory on at once, and it turns
            // off again when the route ends.
            GameHarness.Push(ServerCmdDef.S_WING_FIXED_FLY, new WingFixedFly { Ret = 0, FlyRouteID = 1 });
            Assert.True(hero.GetComponent<ComTrajectory>().isEnable);
            Assert.True(GameHarness.RunUntil(() => !hero.GetComponent<ComTrajectory>().isEnable, 5)); // 航线 2 秒
            // Exact equality: the hero ends at WorldFlyPointDB 3's position with no offset.
            Assert.Equal(new UnityEngine.Vector3(20f, 0f, 20f), hero.GetPos());

            // Undo: the wing is taken off, the wing data emptied, and the hero sent back to 1001.
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_WingID, 0));
            GameHarness.Push(ServerCmdDef.S_WING_ALL_DATA, new WingData());
            Arrive("1001", 0, 0);
        }

        /// <summary>任务 11 与 77：拿着战斧（20011，武器类型 11）的主角在野外遇到一只怪（头顶条）；技能盘的选目标锁定它，普攻发出斧的普攻；服务器的伤害飘字、扣血，怪头顶喊出开战的话、死时喊出临死的话（MonsterTalkDB）；主角被杀，复活界面打开（野外有 MapReliveDB 的安全复活点），点安全复活发出复活，服务器的复活应答关掉它。</summary>
        [Fact]
        public void TargetAttackDamageDeathAndRevive()
        {
            // Level 1 with weapon 20011, the axe, which makes the basic attack the axe's 11011.
            var main = new MidMainView(World.Enter(1, (PropCode.Attr_WeaponItemID, 20011)).view);
            GameHarness.Clean(() =>
            {
                Arrive("1002", 0, 0);
                var appear = new ObjAppear { ObjID = 601, ObjType = (int)ObjType.Monster, X = 20000, Y = 20000 };
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_MonsterIdx, IntValue = 1203 });
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Appr, IntValue = 3001 }); // ModelDB 的模型
                // CurHp and MaxHp are both 100, so the HP below is easy to follow: 100, then 70,
                // 45 and 28.
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_CurHp, IntValue = 100 });
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_MaxHp, IntValue = 100 });
                GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
                Entity monster = CharManager.Instance.GetAgentByObjId(601);
                // The head bar and the loaded model are both needed before targeting and
                // attacking.
                Assert.True(GameHarness.RunUntil(() => monster.GetComponent<ComHeadBar>(false) != null && monster.isInitFinish, 5)); // 头顶条，模型载完

                var skills = new AllSkillData(); // 进世界时服务器发的技能（含空手普攻 10011、斧的普攻 11011）
                foreach (int skillId in new[] { 10011, 11011 })
                {
                    skills.Skills.Add(new OneSkillData { SkillId = skillId, SkillLevel = 1 });
                }
                GameHarness.Push(ServerCmdDef.S_SKILL_LIST, skills);
                // btnTarget locks the only monster present, checked by identity against monster.
                Assert.True(Stage.inst.SimulateClick(main.objSkillPad.GetChild("btnTarget")));
                Assert.Same(monster, Singleton<AISearchTargetModel>.Instance.GetLockTarget());
                Assert.True(Stage.inst.SimulateClick(main.objSkillPad.GetChild("btnAttack")));
                var attack = Await(ClientCmdDef.ATTACK, ObjAttack.Parser);
                Assert.Equal(601u, attack.TargetID);
                // The skill is 11011 rather than the bare-hand 10011, because the hero holds the
                // axe.
                Assert.Equal(11011, attack.SkillCode);

                var hurt = new ObjHurtInfoList();
                // AttackIndex is copied from the sent attack so the hurt matches it. HpChange -30
                // with Flag AE_Default shows "-30" in the normal font.
                hurt.HurtList.Add(new ObjHurtInfo { HpMp = new ObjHpMp { ObjID = 601, AttackerID = World.HeroId, SkillID = 11011, AttackIndex = attack.AttackIndex, HpChange = -30, CurHP = 70, MaxHP = 100, Flag = (int)AttrEnum.AE_Default }, ServerTick = GameHarness.ServerNowMs });
                GameHarness.Push(ServerCmdDef.S_OBJ_HURT, hurt);
                Assert.True(GameHarness.RunUntil(() => HurtText("-30"), 5));
                // The monster's CurHp follows the hurt's CurHP of 70.
                Assert.Equal(70, monster.GetComponent<ComProperty>().propertyData.GetIntValue(PropCode.Attr_CurHp));
                Assert.True(Talks("活人的气息！"));
                var crit = new ObjHurtInfoList(); // 暴击带元素伤害：暴击的数字不含元素那份（-25 里元素 5：暴击 -20）
                crit.HurtList.Add(new ObjHurtInfo { HpMp = new ObjHpMp { ObjID = 601, AttackerID = World.HeroId, SkillID = 11011, AttackIndex = attack.AttackIndex, HpChange = -25, ElementHurt = 5, CurHP = 45, MaxHP = 100, Flag = (int)AttrEnum.AE_Critical }, ServerTick = GameHarness.ServerNowMs });
                GameHarness.Push(ServerCmdDef.S_OBJ_HURT, crit);
                Assert.True(GameHarness.RunUntil(() => HurtText("-20", "critical"), 5));
                // A plain HP change with HpChange -17 and ElementHurt 4 shows -13 (17 minus 4) in
                // the critical font, the same split as the hurt above.
                GameHarness.Push(ServerCmdDef.HP_MP_CHANGE, new ObjHpMp { ObjID = 601, AttackerID = World.HeroId, SkillID = 11011, HpChange = -17, ElementHurt = 4, CurHP = 28, MaxHP = 100, Flag = 2 }); // 不走攻击的血量变化，同样
                Assert.True(GameHarness.RunUntil(() => HurtText("-13", "critical"), 5));
                // Still alive at 28 HP; only the attack reply below marks it dead.
                Assert.False(monster.GetComponent<ComDie>(true).isEnable);
                GameHarness.Push(ServerCmdDef.ATTACK_ACK, new UseSkillAck { Ret = 36 }); // 攻击的应答：目标已死（36），ComSkill 把锁定的怪判死
                Assert.True(monster.GetComponent<ComDie>(true).isEnable);
                Assert.True(Talks("我还会回来的……"));
                Assert.True(monster.GetComponent<ComProperty>().propertyData.GetIsDie()); // Attr_Status 1，如 OBJ_DIE

                // 怪打死主角：服务器报主角死（凶手是怪），死亡随怪的致死伤害（带 DieInfo）播
                var die = new ObjDie { ObjID = World.HeroId, KillerID = 601 };
                // OBJ_DIE comes first, then a lethal hurt carrying IsDead 1 and the same ObjDie as
                // DieInfo, so the death plays with that hurt.
                GameHarness.Push(ServerCmdDef.OBJ_DIE, die);
                var lethal = new ObjHurtInfoList();
                lethal.HurtList.Add(new ObjHurtInfo { HpMp = new ObjHpMp { ObjID = World.HeroId, AttackerID = 601, SkillID = 120301, AttackIndex = 1, HpChange = -1000, CurHP = 0, MaxHP = 1000 }, ServerTick = GameHarness.ServerNowMs, IsDead = 1, DieInfo = die });
                GameHarness.Push(ServerCmdDef.S_OBJ_HURT, lethal);
                // 野外（MapDB 1002 RELIVEMODE(1)）死了开复活界面；死亡动作的动画是美术（没有），CharModel 等它至多 6 秒
                Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ReliveView), 10));
                var relive = new MidReliveView(UIMgr.Instance.GetPanel(UIDefine.ReliveView.name).view);
                Assert.Equal(3, relive.cBtnType.selectedIndex); // 野外有安全复活点（MapReliveDB 2），又能原地复活：回城、安全复活、原地复活
                Assert.Equal((true, true, false), (relive.btnBack.touchReachable, relive.btnRelive.touchReachable, relive.btnTeamMeb.touchReachable)); // 组队复活只在挑战图（页 4）
                Assert.True(Stage.inst.SimulateClick(relive.btnBackSafe));
                // btnBackSafe sends relive type 6, and the RELIVE_ACK with type 6 and Ret 0 closes
                // the view.
                Assert.Equal(6, Await(ClientCmdDef.RELIVE, PlayerRelive.Parser).Type);
                GameHarness.Push(ServerCmdDef.RELIVE_ACK, new PlayerRelive { Ret = 0, ObjID = World.HeroId, Type = 6 });
                Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.ReliveView));
                // Cleanup: the monster disappears and the hero returns to 1001.
                GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = 601 });
                Arrive("1001", 0, 0); // 回城
            });
        }

        /// <summary>任务 11：锁定的目标是宠物（目标条只有玩家、怪、NPC 三种）：服务器报它的蓝量变化，属性照改，不出错。</summary>
        [Fact]
        public void LockedPetTakesItsPropertyChanges()
        {
            World.Enter();
            GameHarness.Clean(() =>
            {
                var appear = new ObjAppear { ObjID = 902, ObjType = (int)ObjType.Pet, X = 10000, Y = 10000 };
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Pet_Idx, IntValue = 101 });
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Appr, IntValue = 3101 });
                // Property code 11 holds the hero's id as the owner.
                appear.Objprops.Add(new PerProperty { ProperCode = 11, IntValue = World.HeroId }); // 主人
                GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
                Entity pet = CharManager.Instance.GetAgentByObjId(902);
                Singleton<AISearchTargetModel>.Instance.OnClickChar(pet);
                // A pet can be locked even though the target bar has only three kinds.
                Assert.Same(pet, Singleton<AISearchTargetModel>.Instance.GetLockTarget());
                GameHarness.Push(ServerCmdDef.HP_MP_CHANGE, new ObjHpMp { ObjID = 902, MpChange = -10, CurMP = 40, MaxMP = 50 });
                // The MP change lands in the pet's properties as 40 of 50.
                Assert.Equal(40, pet.GetComponent<ComProperty>().propertyData.GetIntValue(PropCode.Attr_CurMp));
                // The target is cleared before the pet disappears.
                Singleton<AISearchTargetModel>.Instance.ClearTarget();
                GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = 902 });
            });
        }

        /// <summary>任务 11 技能盘：进世界时服务器的技能方案把起始技能 10101 布在第一格；按下它向锁定的怪放这个技能（发出攻击）。</summary>
        [Fact]
        public void SkillPadButtonCastsItsDeployedSkill()
        {
            var main = new MidMainView(World.Enter().view);
            GameHarness.Clean(() =>
            {
                var appear = new ObjAppear { ObjID = 611, ObjType = (int)ObjType.Monster, X = 20000, Y = 20000 };
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_MonsterIdx, IntValue = 1203 });
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Appr, IntValue = 3001 });
                GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
                Assert.True(GameHarness.RunUntil(() => CharManager.Instance.GetAgentByObjId(611).isInitFinish && CharManager.Instance.GetHeroAgent().isInitFinish, 5));
                // The scheme puts 10101 in slot 1 of group 1, the current group. Both skills are
                // at level 1 in the scheme's upgrade map and in the skill list.
                var scheme = new OneSkillScheme { SchemeId = 1, FactionId = 1, CurSkillGroup = 1 };
                scheme.SkillDeploymentList.Add(new SkillDeploymentUnit { GroupId = 1, SkillId = 10101, SlotId = 1 });
                var skills = new AllSkillData();
                foreach (int skillId in new[] { 10011, 10101 })
                {
                    scheme.SkillUpgradeMap[skillId] = 1;
                    skills.Skills.Add(new OneSkillData { SkillId = skillId, SkillLevel = 1 });
                }
                var schemes = new AllSkillScheme { CurSchemeID = 1 };
                schemes.SchemeList.Add(scheme);
                // Scheme first, then the skill list, both before the target click.
                GameHarness.Push(ServerCmdDef.S_SKILL_SCHEME_ALL, schemes);
                GameHarness.Push(ServerCmdDef.S_SKILL_LIST, skills);
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_CurMp, 500)); // 技能耗魔 10
                // Drain follows the lock, so Await below reads only what comes after it.
                Assert.True(Stage.inst.SimulateClick(main.objSkillPad.GetChild("btnTarget")));
                GameHarness.Drain();

                Assert.True(Stage.inst.SimulateClick(main.objSkillPad.GetChild("btnSkill1")));
                var attack = Await(ClientCmdDef.ATTACK, ObjAttack.Parser);
                // The attack uses the deployed 10101 and targets the locked monster 611.
                Assert.Equal(10101, attack.SkillCode);
                Assert.Equal(611u, attack.TargetID);
                // Cleanup: the monster disappears.
                GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = 611 });
            });
        }

        /// <summary>任务 77 别的玩家：主城里出现每个职业、每个性别的玩家（默认外貌取自 AppearanceInitDB），逐个载完模型；之后出现的怪也载完。</summary>
        [Fact]
        public void PlayersOfEveryJobAndSexLoadAndSoDoesTheNextMonster()
        {
            World.Enter();
            var ids = new System.Collections.Generic.List<uint>();
            for (int job = 1; job <= 4; job++)
            {
                for (int sex = 1; sex <= 2; sex++)
                {
                    // ObjID = 620 + job * 2 + sex gives 623 for job 1 sex 1 up to 630 for job 4
                    // sex 2. All eight are distinct and below the monster's 640, and positions
                    // spread by job on x and by sex on y.
                    var appear = new ObjAppear { ObjID = (uint)(620 + job * 2 + sex), ObjType = (int)ObjType.Player, X = 10000 * job, Y = 10000 * sex };
                    appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Job, IntValue = job });
                    appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Sex, IntValue = sex });
                    // Display names such as p11 or p42, sent as string properties.
                    appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_DisplayName, ValType = 8, StrValue = Google.Protobuf.ByteString.CopyFromUtf8("p" + job + sex) });
                    GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
                    ids.Add(appear.ObjID);
                }
            }
            var monster = new ObjAppear { ObjID = 640, ObjType = (int)ObjType.Monster, X = 20000, Y = 20000 };
            monster.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_MonsterIdx, IntValue = 1203 });
            monster.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Appr, IntValue = 3001 });
            GameHarness.Push(ServerCmdDef.OBJ_APPEAR, monster);
            ids.Add(640);
            // All eight players and the monster must finish loading within 10 seconds.
            Assert.True(GameHarness.RunUntil(() => ids.TrueForAll(id => CharManager.Instance.GetAgentByObjId(id).isInitFinish), 10));

            // Cleanup for all nine ids.
            foreach (uint id in ids)
            {
                GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = id });
            }
        }

        /// <summary>任务 11 主城复活：主城（MapDB 1001 的复活方式 RELIVEMODE(3) 自动）里死了、服务器给了自动复活时间，开的是复活倒计时界面（ReliveAutoView）而不是野外的选择界面；服务器的复活应答关掉它。</summary>
        [Fact]
        public void DeathInTheCityShowsTheAutoReviveCountdown()
        {
            World.Enter();
            // Time 20 is the auto relive time, which the countdown bar shows as a max of 200.
            GameHarness.Push(ServerCmdDef.OBJ_DIE, new ObjDie { ObjID = World.HeroId, Time = 20 });
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ReliveAutoView), 10)); // 死亡动作是美术（没有），至多等 6 秒
            // The field's choice view is not shown in the city.
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.ReliveView));
            Assert.Equal(200, new MidReliveAutoView(UIMgr.Instance.GetPanel(UIDefine.ReliveAutoView.name).view).bar.max); // 十倍刻度
            // The relive reply with type 4 closes the countdown.
            GameHarness.Push(ServerCmdDef.RELIVE_ACK, new PlayerRelive { Ret = 0, ObjID = World.HeroId, Type = 4 });
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.ReliveAutoView));
        }

        /// <summary>任务 11 与 77：出现时已死的怪（Attr_Status 1）模型载完就摆出死的样子（不播死亡动作），界面收到它的死讯（OnCharDie）。</summary>
        [Fact]
        public void AMonsterThatAppearsDeadIsAnnouncedDead()
        {
            World.Enter();
            GameHarness.Clean(() =>
            {
                object dead = null;
                System.Action<object> onDie = id => dead = id;
                // The listener is added before the appearance, so an announcement sent as soon as
                // the model loads is caught.
                UIMgr.Instance.AddListener(UIEventType.OnCharDie, onDie);
                var appear = new ObjAppear { ObjID = 613, ObjType = (int)ObjType.Monster, X = 20000, Y = 20000 };
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_MonsterIdx, IntValue = 1203 });
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Appr, IntValue = 3001 });
                // Attr_Status 1 marks the monster dead on arrival.
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Status, IntValue = 1 });
                GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
                Assert.True(GameHarness.RunUntil(() => CharManager.Instance.GetAgentByObjId(613).isInitFinish, 5));
                UIMgr.Instance.RemoveListener(UIEventType.OnCharDie, onDie);
                GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = 613 });
                // Checked after the removal and the disappearance: the listener stored the boxed
                // id 613u while it was still registered.
                Assert.Equal(613u, dead);
            });
        }

        /// <summary>任务 9 与 77：换图时主角的模型还在载，服务器给它 buff（BuffDB 3001，剩 60 秒）又刷新成剩 30 秒；模型载完时结束时间仍是收到刷新时的 30 秒之后。</summary>
        [Fact]
        public void ABuffOnAHeroStillLoadingKeepsItsEndTime()
        {
            World.Enter();
            GameHarness.Clean(() =>
            {
                // SwitchMap takes the map property, an action run during the switch and a
                // condition to wait for; here the wait ends when the hero's model is loaded.
                World.SwitchMap(new AppearMapProperty { MapCode = "1002" }, () =>
                {
                    var hero = new ObjAppear { ObjID = World.HeroId, ObjType = 0 };
                    hero.Objprops.Add(World.Props(1));
                    // The appearance and the first buff go out through Send as raw game frames,
                    // and the refresh through Push.
                    GameHarness.Send(GameHarness.GameFrame((int)ServerCmdDef.OBJ_APPEAR, hero));
                    GameHarness.Send(GameHarness.GameFrame((int)ServerCmdDef.BODYSTATUS, new BuffOrStatus { AddOrDel = 1, BuffId = 3001, ObjID = World.HeroId, TimeRemain = 60000, BuffOverlapCount = 1 }));
                    GameHarness.Push(ServerCmdDef.BODYSTATUS, new BuffOrStatus { AddOrDel = 3, BuffId = 3001, ObjID = World.HeroId, TimeRemain = 30000, BuffOverlapCount = 1 });
                    // The hero is asserted to be still loading, which confirms both buff messages
                    // arrived before the model was ready.
                    Assert.False(CharManager.Instance.GetHeroAgent().isInitFinish);
                }, () => CharManager.Instance.GetHeroAgent().isInitFinish);
                BuffBase buff = CharManager.Instance.GetHeroAgent().GetComponent<ComBuff>().GetBuffList()[0];
                // End time minus add time is 30 to three decimals: the refresh's 30 seconds
                // replaced the 60 of the first message.
                Assert.Equal(buff.GetAddTime() + 30, buff.GetEndTime(), 3);
                // Cleanup: the buff is removed and the hero returns to 1001.
                GameHarness.Push(ServerCmdDef.BODYSTATUS, new BuffOrStatus { AddOrDel = 2, BuffId = 3001, ObjID = World.HeroId });
                Arrive("1001", 0, 0);
            });
        }

        /// <summary>任务 13、16 与 77：主城出现 NpcListDB 的杂货商人（头顶条）；点它（场景点选之后的 OnClickChar）发出点 NPC，服务器的 NPC 对话打开 DialogView 列出它的功能；点商店功能发出 NPC 命令。
        /// 接着的对话以任务动作开头（TaskActionDB 1，进行中的委托 10002）：它一句、主角一句，点遮罩翻过，最后列出动作的按钮，点了发出 NPC 命令。</summary>
        [Fact]
        public void NpcTapOpensDialogWhoseShopFunctionGoesToTheServer()
        {
            World.Enter();
            GameHarness.Clean(() =>
            {
                var tasks = new AllTask();
                // Task 10002 is pushed before the NPC appears; the action dialog below belongs to
                // it.
                tasks.Tasks.Add(World.Task(10002, 2, 0, 3));
                GameHarness.Push(ServerCmdDef.ALL_TASK, tasks);
                var appear = new ObjAppear { ObjID = 701, ObjType = (int)ObjType.NPC, X = 10000, Y = 10000 };
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_NpcId, ValType = 8, StrValue = Google.Protobuf.ByteString.CopyFromUtf8("20001") });
                GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
                Entity npc = CharManager.Instance.GetAgentByObjId(701);
                // The name comes from NpcListDB row 20001 and can be read right after the
                // appearance.
                Assert.Equal("杂货商人", npc.GetComponent<ComNpc>().GetName());
                Assert.True(GameHarness.RunUntil(() => npc.GetComponent<ComHeadBar>(false) != null && npc.GetComponent<ComNpcInteractive>(false) != null, 5));

                Singleton<AISearchTargetModel>.Instance.OnClickChar(npc);
                // The click sends CLICK_NPC with the NPC's object id 701.
                Assert.Equal(701u, Await(ClientCmdDef.CLICK_NPC, ClickNpc.Parser).ObjID);
                // Each @label:command line becomes a button whose click sends the command part,
                // here npcshop&1.
                GameHarness.Push(ServerCmdDef.NPC_TELL, new NpcCommand { ObjID = 701, StrCommand = "@商店:npcshop&1\n@离开:exit" });
                Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.DialogView), 5));
                var dialog = new MidDialogView(UIMgr.Instance.GetPanel(UIDefine.DialogView.name).view);
                Assert.True(GameHarness.RunUntil(() => dialog.listCmds.numItems == 1, 5)); // 最后的“离开”不成按钮
                Assert.Equal("商店", dialog.listCmds.GetChildAt(0).asButton.title.TrimEnd()); // 不是文本表的键，原样显示
                Assert.True(Stage.inst.SimulateClick(dialog.listCmds.GetChildAt(0)));
                Assert.Equal("npcshop&1", Await(ClientCmdDef.NPC_COMMAND, NpcCommand.Parser).StrCommand);

                // NPC_CLOSE has no body, so null is pushed, and the dialog is closed at once.
                GameHarness.Push(ServerCmdDef.NPC_CLOSE, null);
                Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.DialogView));

                // A line starting with $ names an action before the @ buttons. The dialog plays
                // that action's talk first and lists the button afterwards.
                GameHarness.Push(ServerCmdDef.NPC_TELL, new NpcCommand { ObjID = 701, StrCommand = "$委托:DoAction&1@接下:acceptaction&1\n@离开:exit" });
                Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.DialogView), 5));
                Assert.True(GameHarness.RunUntil(() => dialog.talkContent.text.StartsWith("城里的骷髅越来越多了"), 5));
                // Clicking the mask moves from the NPC's line to the hero's line.
                Assert.True(Stage.inst.SimulateClick(dialog.btnMask));
                Assert.StartsWith("交给我吧。", dialog.talkContent.text);
                Assert.Equal(1, dialog.listCmds.numItems);
                Assert.Equal("接下委托", dialog.listCmds.GetChildAt(0).asButton.title.TrimEnd());
                Assert.True(Stage.inst.SimulateClick(dialog.listCmds.GetChildAt(0)));
                Assert.Equal("acceptaction&1", Await(ClientCmdDef.NPC_COMMAND, NpcCommand.Parser).StrCommand);
                GameHarness.Push(ServerCmdDef.NPC_CLOSE, null);
                GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = 701 });
                // The task module is cleared so task 10002 does not carry into later tests.
                Singleton<TaskModule>.Instance.Clear();
            });
        }

        /// <summary>任务 13 与 16：NPC 头顶的任务状态特效跟着最新的状态：可接的特效还在载入时状态已没有特效（不可接），或已换成进行中，载完的可接特效不挂上；之后换成可交，挂上可交的特效。</summary>
        [Fact]
        public void NpcTaskStateEffectFollowsTheLatestState()
        {
            World.Enter();
            GameHarness.Clean(() =>
            {
                var appear = new ObjAppear { ObjID = 702, ObjType = (int)ObjType.NPC, X = 10000, Y = 10000 };
                appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_NpcId, ValType = 8, StrValue = Google.Protobuf.ByteString.CopyFromUtf8("20001") });
                GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
                Entity npc = CharManager.Instance.GetAgentByObjId(702);
                Assert.True(GameHarness.RunUntil(() => npc.GetComponent<ComNpcInteractive>(false) != null, 5));
                // Joins with commas the names of active children under tfAppr that start with
                // fx_Task, with "(Clone)" removed; returns an empty string when there are none.
                string Effects() => string.Join(",", Enumerable.Range(0, npc.tfAppr.childCount).Select(i => npc.tfAppr.GetChild(i))
                    .Where(t => t.gameObject.activeSelf && t.name.StartsWith("fx_Task")).Select(t => t.name.Replace("(Clone)", "")));

                // Accept then None with no frame in between: after five frames nothing is
                // attached, so the Accept effect that finished loading later was not added.
                Singleton<NpcModule>.Instance.UpdateNpcStateEff("20001", TaskState.Accept);
                Singleton<NpcModule>.Instance.UpdateNpcStateEff("20001", TaskState.None);
                GameHarness.RunFramesUntil(() => false, 5);
                Assert.Equal("", Effects());
                // Submit attaches fx_TaskSubmission within five frames.
                Singleton<NpcModule>.Instance.UpdateNpcStateEff("20001", TaskState.Submit);
                Assert.True(GameHarness.RunFramesUntil(() => Effects() == "fx_TaskSubmission", 5));

                // Accept then Unfinish leaves fx_TaskNotSubmission and no Accept effect.
                Singleton<NpcModule>.Instance.UpdateNpcStateEff("20001", TaskState.Accept);
                Singleton<NpcModule>.Instance.UpdateNpcStateEff("20001", TaskState.Unfinish);
                GameHarness.RunFramesUntil(() => false, 5);
                Assert.Equal("fx_TaskNotSubmission", Effects());
                // Cleanup: the NPC disappears.
                GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = 702 });
            });
        }

        /// <summary>进世界，点主界面的挂机，挂机条上的战斗设置打开 AutoAttackView。</summary>
        internal static MidAutoAttackView OpenAutoAttackView()
        {
            // Internal so other test classes can call it. It waits for textEff to show before
            // pressing that bar's settings button.
            var main = new MidMainView(World.Enter().view);
            Assert.True(Stage.inst.SimulateClick(main.objChat.GetChild("btnAuto")));
            Assert.True(GameHarness.RunUntil(() => main.textEff.visible, 5));
            Assert.True(Stage.inst.SimulateClick(main.textEff.GetChild("btnSet")));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.AutoAttackView), 5));
            var view = new MidAutoAttackView(UIMgr.Instance.GetPanel(UIDefine.AutoAttackView.name).view);
            return view;
        }

        /// <summary>任务 12：挂机时主界面的挂机条上的战斗设置打开 AutoAttackView；选“全地图”范围，设置存下，下次登录读回（AutoAttackModel.InitData，如 HERO_DATA_INFO 时）。</summary>
        [Fact]
        public void AutoAttackSettingsAreSaved()
        {
            var view = OpenAutoAttackView();
            // The current scope is saved so the last click can restore it.
            int before = Singleton<AutoAttackModel>.Instance.GetAttackScope;
            Assert.True(Stage.inst.SimulateClick(view.attackInfo.GetChild("btnMap")));
            // InitData reloads what was saved, and 2 is the whole-map scope.
            Singleton<AutoAttackModel>.Instance.InitData();
            Assert.Equal(2, Singleton<AutoAttackModel>.Instance.GetAttackScope);
            // Restores the saved scope: 2 → btnMap, 1 → btnNear, anything else → btnOri.
            Assert.True(Stage.inst.SimulateClick(view.attackInfo.GetChild(before == 2 ? "btnMap" : before == 1 ? "btnNear" : "btnOri")));
            UIMgr.Instance.HidePanel(UIDefine.AutoAttackView);
            MonoSingleton<AIManager>.Instance.StopAutoFight(); // 挂机停下，它走的路也停（如传送前那样）
            Singleton<AIFindPathModel>.Instance.StopFindPath();
        }

        /// <summary>任务 78：主界面的挂机按钮开始挂机，AIManager 的循环找到近处的怪发出普攻；它的掉落（归主角）出现，循环去拾取发出拾取。</summary>
        [Fact]
        public void AutoFightAttacksTheNearestMonsterAndPicksUpItsDrop()
        {
            var main = new MidMainView(World.Enter().view);
            var skills = new AllSkillData(); // 进世界时服务器发的技能（含普攻 10011）
            skills.Skills.Add(new OneSkillData { SkillId = 10011, SkillLevel = 1 });
            GameHarness.Push(ServerCmdDef.S_SKILL_LIST, skills);
            var appear = new ObjAppear { ObjID = 801, ObjType = (int)ObjType.Monster, X = 20000, Y = 20000 };
            appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_MonsterIdx, IntValue = 1203 });
            appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Appr, IntValue = 3001 });
            GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
            // Both the monster and the hero must be loaded before auto-fight starts.
            Assert.True(GameHarness.RunUntil(() => CharManager.Instance.GetAgentByObjId(801).isInitFinish && CharManager.Instance.GetHeroAgent().isInitFinish, 5));
            GameHarness.Drain();

            Assert.True(Stage.inst.SimulateClick(main.objChat.GetChild("btnAuto")));
            // The loop's first attack goes to 801.
            Assert.Equal(801u, Await(ClientCmdDef.ATTACK, ObjAttack.Parser).TargetID);
            var drop = new ObjAppear { ObjID = 802, ObjType = (int)ObjType.Item, X = 10000 };
            drop.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = 10001 });
            // The item's owner is a string property holding the hero's id as text.
            drop.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemOwner, ValType = 8, StrValue = Google.Protobuf.ByteString.CopyFromUtf8(World.HeroId.ToString()) });
            GameHarness.Push(ServerCmdDef.OBJ_APPEAR, drop);
            // The pick request lists exactly one object, 802.
            Assert.Equal(802u, Assert.Single(Await(ClientCmdDef.PICKUP, Pick.Parser).List).ObjID);

            // Auto-fight and auto-attack both stop before the objects disappear.
            MonoSingleton<AIManager>.Instance.StopAutoFight();
            MonoSingleton<AIManager>.Instance.StopAutoAttack();
            GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = 802 });
            GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = 801 });
        }

        /// <summary>任务 11 DPS：主界面的监狱菜单传送到监狱（MapDB 的 ActivityType 22）；那里的 DPS 按钮打开测试时长框，开始后主角打出的伤害记下，再点 DPS 按钮打开 SkillDpsView 列出普攻与总伤害。</summary>
        [Fact]
        public void AbattoirDpsMeterCountsTheHerosDamage()
        {
            MainView main = World.Enter();
            // The Abattoir menu entry starts the transfer to the prison.
            BagTests.OpenFromMenu(main, EnumFunctionId.Abattoir);
            Assert.Equal(0u, Await(ClientCmdDef.C_QUICK_TRANS, QuickTrans.Parser).TransID); // ECity.ROLL，传送条走完才发
            // The server's map switch to 1003.
            Arrive("1003", 0, 0);
            GObject btnDps = new MidMainView(main.view).objChat.GetChild("btnDps");
            // btnDps becomes visible on that map.
            Assert.True(GameHarness.RunUntil(() => btnDps.visible, 5));
            Assert.True(Stage.inst.SimulateClick(btnDps));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SkillDpsTipsView), 5));
            Assert.True(Stage.inst.SimulateClick(new MidSkillDpsTipsView(UIMgr.Instance.GetPanel(UIDefine.SkillDpsTipsView.name).view).btnStart));

            var hurt = new ObjHurtInfoList();
            // A hurt from the hero on object 901, -30 with skill 10011; it has no CurHP or
            // ServerTick.
            hurt.HurtList.Add(new ObjHurtInfo { HpMp = new ObjHpMp { ObjID = 901, AttackerID = World.HeroId, SkillID = 10011, AttackIndex = 1, HpChange = -30 } });
            GameHarness.Push(ServerCmdDef.S_OBJ_HURT, hurt);
            Assert.True(Stage.inst.SimulateClick(btnDps));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.SkillDpsView), 5));
            var dps = new MidSkillDpsView(UIMgr.Instance.GetPanel(UIDefine.SkillDpsView.name).view);
            // One row for the basic attack, and the total text contains 30.
            Assert.Equal(1, dps.list.numItems);
            Assert.Contains("30", dps.damage.text);

            UIMgr.Instance.HidePanel(UIDefine.SkillDpsView);
            // The meter's data is cleared before returning to 1001.
            Singleton<SkillDpsModel>.Instance.Clear();
            Arrive("1001", 0, 0);
        }

        /// <summary>任务 11 与 77 击杀文字：服务器报主角 5 连杀，主角头顶出现友方连杀数，播完接着出“势如破竹”的图字。</summary>
        [Fact]
        public void SerialKillShowsTheKillBannersOverTheHero()
        {
            World.Enter();
            GameHarness.Push(ServerCmdDef.S_TERRITORY_WAR_SERIAL_KILL_INFO, new TerritoryWarPlayerInfo { ObjId = World.HeroId, SerialKillNum = 5 });
            GComponent layer = UIMgr.Instance.GetLayerComponent(UILayerType.SceneTop);
            // The first visible label on SceneTop that has a ctKill controller, or null when there
            // is none.
            GLabel Banner() => Enumerable.Range(0, layer.numChildren).Select(i => layer.GetChildAt(i)).OfType<GLabel>().FirstOrDefault(l => l.visible && l.GetController("ctKill") != null);
            // Right after the push, the banner shows the friendly kill page with the count 5.
            Assert.Equal((int)EnumDisplayType.FriendSerialKil, Banner().GetController("ctKill").selectedIndex);
            Assert.Equal("5", Banner().GetChild("friendlyKill").text);
            // The ?. keeps the check from throwing in frames where no banner is visible.
            Assert.True(GameHarness.RunUntil(() => Banner()?.GetController("ctKill").selectedIndex == (int)EnumDisplayType.ShiRuPoZhu, 5));
            Assert.True(GameHarness.RunUntil(() => Banner() == null, 5));
        }

        /// <summary>任务 10 与 77：拿着战斧（20011，外观 1101 是斧）的主角站着，待一会儿播休闲动作；挂机中按住摇杆向右拖：挂机停下，主角转向右（相对镜头）开始摇杆移动，
        /// 每步贴着场景的地面（空场景的占位地面）迈出，发出移动；松开停下。日志里没有错误（模型没有的动作是美术）。</summary>
        [Fact]
        public void JoyStickDragTurnsTheHeroAndTakesOverFromAutoFight()
        {
            var main = new MidMainView(World.Enter(1, (PropCode.Attr_WeaponItemID, 20011)).view);
            GameHarness.Clean(() =>
            {
                Entity hero = CharManager.Instance.GetHeroAgent();
                Assert.True(GameHarness.RunUntil(() => hero.isInitFinish, 5));
                Assert.True(GameHarness.RunFramesUntil(() => hero.GetComponent<ComAction>().GetCurActionType() == EnumActionType.Play, 1000)); // 站 8 到 12 秒
                // The start position, for comparing x after the drag.
                UnityEngine.Vector3 start = hero.GetPos();
                // Auto-fight is on before the drag, and Drain follows so Await reads only requests
                // sent after it.
                MonoSingleton<AIManager>.Instance.StartAutoFight();
                GameHarness.Drain();
                GObject pad = main.objJoyStick.asCom.GetChild("graph_move");
                Assert.True(Stage.inst.SimulatePress(pad));
                // A point 60 pixels right of the pad's centre, in stage coordinates.
                UnityEngine.Vector2 at = pad.LocalToGlobal(new UnityEngine.Vector2(pad.width / 2 + 60, pad.height / 2));
                Stage.inst.SetCustomInput(new UnityEngine.Vector2(at.x, Stage.inst.height - at.y), true); // 屏幕坐标 y 朝上
                // Waits up to 50 frames without asserting; each assert after it then checks one
                // condition.
                GameHarness.RunFramesUntil(() => !MonoSingleton<AIManager>.Instance.IsAutoFighting() && hero.GetComponent<ComMove>().isEnable && hero.GetPos().x > start.x, 50);
                Assert.False(MonoSingleton<AIManager>.Instance.IsAutoFighting());
                Assert.True(hero.GetComponent<ComMove>().isEnable);
                Assert.Equal(EnumActionType.Run, hero.GetComponent<ComAction>().GetCurActionType());
                // The target angle is camera Y + 90, within 1 degree: to the right relative to the
                // camera.
                Assert.Equal(ComCameraFollow.cameraAngleY + 90, hero.GetComponent<ComTweenDir>().GetTargetAngle(), 1);
                Assert.True(hero.GetPos().x > start.x);
                Assert.Equal(SceneObjects.GroundHeight, hero.GetPos().y, 3); // 贴着地面
                var move = Await(ClientCmdDef.MOVE, ObjMove.Parser);
                if (move.MoveType == (int)EnumMoveType.STOP)
                {
                    move = Await(ClientCmdDef.MOVE, ObjMove.Parser); // 挂机已在走向怪物：先停下那次移动
                }
                Assert.Equal((int)EnumMoveType.START, move.MoveType);
                // NowH is the ground height times 10000 cast to int; a ground height of 0.25, for
                // example, would send 2500.
                Assert.Equal((int)(SceneObjects.GroundHeight * 10000), move.NowH);
                Stage.inst.SimulateRelease();
                // Two frames after release, movement is off.
                GameHarness.RunFramesUntil(() => false, 2);
                Assert.False(hero.GetComponent<ComMove>().isEnable);
            });
        }

        /// <summary>按住摇杆不拖过 1.5 秒：没有方向，不提示自动跑；松开后主角也不自己跑起来。</summary>
        [Fact]
        public void JoyStickHeldWithoutDragOffersNoAutoRun()
        {
            var main = new MidMainView(World.Enter(1).view);
            GameHarness.Clean(() =>
            {
                Entity hero = CharManager.Instance.GetHeroAgent();
                Assert.True(GameHarness.RunUntil(() => hero.isInitFinish, 5));
                GObject pad = main.objJoyStick.asCom.GetChild("graph_move");
                Assert.True(Stage.inst.SimulatePress(pad));
                GameHarness.RunFramesUntil(() => false, 120); // 2 秒
                // The tip text is not the auto-run prompt MainView_105.
                Assert.NotEqual(LanguageManager.Get("MainView_105"), main.objJoyStick.asCom.GetChild("txtTip").text);
                Stage.inst.SimulateRelease();
                GameHarness.RunFramesUntil(() => false, 30);
                // 30 frames after release the hero is still not moving.
                Assert.False(hero.GetComponent<ComMove>().isEnable);
            });
        }

        /// <summary>任务 10、33 与 77 骑乘：拿着战斧、有坐骑的主角点技能盘的骑乘，召唤条走完发出上马（默认坐骑）；服务器改主角的外观为坐骑号，
        /// 骑着站一会儿播休闲动作、摇杆走；再点则发出下马。日志里没有错误（模型没有的动作是美术）。</summary>
        [Fact]
        public void RideButtonMountsTheDefaultMountAndDismounts()
        {
            var main = new MidMainView(World.Enter(1, (PropCode.Attr_WeaponItemID, 20011)).view);
            GameHarness.Clean(() =>
            {
                var mounts = new RidingData { BookLevel = 1 };
                // Mount 2 is owned at level 1, the default mount for the ride button.
                mounts.RidingMap.Add(2, new OneRiding { Level = 1 });
                GameHarness.Push(ServerCmdDef.S_RIDING_ALL_DATA, mounts);
                Entity hero = CharManager.Instance.GetHeroAgent();
                Assert.True(GameHarness.RunUntil(() => hero.isInitFinish, 5));
                GObject ride = main.objSkillPad.GetChild("btnRide");
                Assert.True(Stage.inst.SimulateClick(ride));
                Assert.Equal(2, Await(ClientCmdDef.C_RIDING_RIDE, RidingOpt.Parser).Id); // 召唤条 3 秒走完才发
                GameHarness.Push(ServerCmdDef.S_RIDING_RIDE_ACK, new RidingOpt { Ret = 0, Id = 2 });
                // Attr_Appr set to the mount id 2 is what GetRidingId reads back.
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_Appr, 2));
                Assert.Equal(2, hero.GetComponent<ComPlayer>().GetRidingId());
                IdleAndWalk(main, hero);

                Assert.True(Stage.inst.SimulateClick(ride));
                // Dismounting needs no bar, so the request is read with Expect rather than Await.
                Assert.Equal(2, GameHarness.Expect(ClientCmdDef.C_RIDING_UNRIDE, RidingOpt.Parser).Id);
                // Appearance 0 means not riding, and GetRidingId reads 0.
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_Appr, 0));
                Assert.Equal(0, hero.GetComponent<ComPlayer>().GetRidingId());
            });
        }

        /// <summary>任务 10、32 与 77 滑翔：拿着战斧、穿着翅膀（常用翅膀，主角的 Attr_WingID）时技能盘的骑乘键改为起飞，起飞条走完发出起飞；服务器改主角的飞行状态，
        /// 飞着停一会儿播休闲动作、摇杆飞；再点发出降落。日志里没有错误（模型没有的动作是美术）。</summary>
        [Fact]
        public void RideButtonFliesWithTheWornWingAndLands()
        {
            var main = new MidMainView(World.Enter(1, (PropCode.Attr_WeaponItemID, 20011)).view);
            GameHarness.Clean(() =>
            {
                var wings = new WingData();
                wings.WingMap.Add(11, new OneWing { Level = 1 });
                // Wing 11 is marked frequently used and is worn, so the ride button becomes
                // take-off.
                wings.FrequentlyUsed.Add(11);
                GameHarness.Push(ServerCmdDef.S_WING_ALL_DATA, wings);
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_WingID, 11));
                Entity hero = CharManager.Instance.GetHeroAgent();
                Assert.True(GameHarness.RunUntil(() => hero.isInitFinish, 5));
                GObject ride = main.objSkillPad.GetChild("btnRide");
                Assert.True(Stage.inst.SimulateClick(ride));
                Await(ClientCmdDef.C_WING_FLY, INT.Parser); // 起飞条 3 秒走完才发
                // Reply 0 and then FlyStatus 1 put the hero in flight.
                GameHarness.Push(ServerCmdDef.S_WING_FLY_ACK, new INT { IntValue = 0 });
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_FlyStatus, 1));
                Assert.True(hero.GetComponent<ComPlayer>().IsGetFlying());
                IdleAndWalk(main, hero);

                Assert.True(Stage.inst.SimulateClick(ride));
                // The landing request has no body, so Sent checks only its id.
                Assert.True(Sent(ClientCmdDef.C_WING_LAND));
                // Cleanup: flight and wing are cleared and the wing data emptied.
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_FlyStatus, 0));
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_WingID, 0));
                GameHarness.Push(ServerCmdDef.S_WING_ALL_DATA, new WingData());
            });
        }

        /// <summary>任务 10 与 77 变龙：龙职业的主角骑上坐骑 1 又下来，坐骑模型回到对象池，旁边骑着坐骑的玩家（同模外观下别人都显示坐骑 1）用上池里这只；
        /// 主角之后变龙（龙盖住主角的所有部位），那个玩家的坐骑不被当成主角的坐骑挪到远处藏起。</summary>
        [Fact]
        public void MountGotOffAndRiddenByAnotherPlayerStaysShownWhenTheHeroTurnsIntoADragon()
        {
            // Job 2 is the hero's job for this test.
            World.Enter(1, (PropCode.Attr_Job, 2));
            Entity hero = CharManager.Instance.GetHeroAgent();
            // Appearance 1 rides mount 1; the wait ends when the riding appearance exists.
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_Appr, 1));
            Assert.True(GameHarness.RunUntil(() => hero.isInitFinish && hero.GetComponent<ComPlayer>().GetApprInfo(EnumApprType.Riding) != null, 5));
            // The mount object is kept so it can be compared after it goes back to the pool.
            UnityEngine.GameObject mount = hero.GetComponent<ComPlayer>().GetApprInfo(EnumApprType.Riding).gameObject;
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_Appr, 0));

            // Another player at 1000, 1000 with appearance 1, riding the same mount model.
            var appear = new ObjAppear { ObjID = 631, ObjType = (int)ObjType.Player, X = 1000, Y = 1000 };
            appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Job, IntValue = 1 });
            appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Sex, IntValue = 1 });
            appear.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Appr, IntValue = 1 });
            GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
            ComPlayer other = CharManager.Instance.GetAgentByObjId(631).GetComponent<ComPlayer>();
            Assert.True(GameHarness.RunUntil(() => other.GetApprInfo(EnumApprType.Riding) != null, 5));
            Assert.Same(mount, other.GetApprInfo(EnumApprType.Riding).gameObject); // 池里那只
            // The mount's position while the other player rides it.
            UnityEngine.Vector3 ridden = mount.transform.localPosition;

            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_Transformation, 1));
            // Waits until the hero's job reads ChangeToDragon.
            Assert.True(GameHarness.RunUntil(() => hero.GetComponent<ComPlayer>().GetJob(false) == EnumJob.ChangeToDragon, 5));
            // The mount has not been moved away.
            Assert.Equal(ridden, mount.transform.localPosition);
            // Cleanup: the other player disappears.
            GameHarness.Push(ServerCmdDef.OBJ_DISAPPEAR, new ObjDisappear { ObjID = 631 });
        }

        /// <summary>任务 78 自动吃药：挂机设置的药品页给第一格（血量 90% 以下）选上背包里的药水；主角掉血到一半，挂机循环用掉一瓶（USE_ITEM 那格药水）。</summary>
        [Fact]
        public void AutoPotionIsUsedWhenHpFallsBelowItsSetting()
        {
            // Enters with a 40-slot bag; bag object 820 holds five of item 10001.
            var main = new MidMainView(BagTests.HeroEnters((PropCode.Attr_MaxPackage, 40)).view);
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(820, 10001, 5));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.TipsItemView)); // 背包更新后的红点判断不弹“道具不足”
            Assert.True(Stage.inst.SimulateClick(main.objChat.GetChild("btnAuto")));
            Assert.True(GameHarness.RunUntil(() => main.textEff.visible, 5));
            Assert.True(Stage.inst.SimulateClick(main.textEff.GetChild("btnSet")));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.AutoAttackView), 5));
            var view = new MidAutoAttackView(UIMgr.Instance.GetPanel(UIDefine.AutoAttackView.name).view);
            Assert.True(Stage.inst.SimulateClick(view.tabItem)); // 药品页签
            // item0's selection button, then the first entry in the item tip's list.
            Assert.True(Stage.inst.SimulateClick(view.itemInfo.asCom.GetChild("item0").asCom.GetChild("itemSel")));
            Assert.True(Stage.inst.SimulateClick(view.itemInfo.asCom.GetChild("itemTip").asCom.GetChild("list").asList.GetChildAt(0)));
            Assert.Equal(10001, Singleton<AutoAttackModel>.Instance.GetItemSetting[0].itemId);

            // Drain comes before the HP changes, so the USE_ITEM read follows them.
            GameHarness.Drain();
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_HpMax, 1000)); // 血量百分比按的上限
            // 500 of 1000 is 50%, below slot 0's 90%, so the loop uses bag object 820.
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_CurHp, 500));
            Assert.Equal(820u, Await(ClientCmdDef.USE_ITEM, UseItem.Parser).ObjID);

            // Slot 0 is cleared and HP restored to 1000, so no potion is used in later tests.
            var empty = Singleton<AutoAttackModel>.Instance.GetItemSetting[0];
            empty.itemId = 0;
            Singleton<AutoAttackModel>.Instance.SetItemSettingByIdx(empty);
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, HeroProp(PropCode.Attr_CurHp, 1000));
            UIMgr.Instance.HidePanel(UIDefine.AutoAttackView);
            MonoSingleton<AIManager>.Instance.StopAutoFight();
            Singleton<AIFindPathModel>.Instance.StopFindPath();
        }

        /// <summary>任务 10：技能盘的跳跃让主角跳起（ComJump），发出跳跃的移动。</summary>
        [Fact]
        public void JumpButtonJumpsAndSendsTheJump()
        {
            var main = new MidMainView(World.Enter().view);
            Assert.True(GameHarness.RunUntil(() => CharManager.Instance.GetHeroAgent().isInitFinish, 5));
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(main.objSkillPad.GetChild("btnJump")));
            // The jump is sent as a MOVE of type JUMP, and ComJump turns off on landing.
            Assert.Equal((int)EnumMoveType.JUMP, Await(ClientCmdDef.MOVE, ObjMove.Parser).MoveType);
            Assert.True(GameHarness.RunUntil(() => !CharManager.Instance.GetHeroAgent().GetComponent<ComJump>().isEnable, 5)); // 落地
        }

        /// <summary>任务 15 换线：小地图的线路框向服务器要线路，服务器的线路列表填进下拉框，选 2 线发出换线（C_JUMPGS 的 0 起下标 1）。</summary>
        [Fact]
        public void LineSwitchListsTheServerLinesAndJumps()
        {
            var main = new MidMainView(World.Enter().view);
            GameHarness.Drain();
            var line = (GComboBox)main.objMiniMap.GetChild("btnChannel");
            Assert.True(Stage.inst.SimulateClick(line));
            // Clicking the box asks the server for line status.
            Assert.True(Sent(ClientCmdDef.C_GET_CHANNEL_STATUS));
            var lines = new AllGsStatus();
            // Two lines, index 0 and 1, fill two items.
            lines.AllGs.Add(new GsStatus { GsIdx = 0 });
            lines.AllGs.Add(new GsStatus { GsIdx = 1 });
            GameHarness.Push(ServerCmdDef.S_CHANNEL_STATUS_NTF, lines);
            Assert.Equal(2, line.items.Length);
            Assert.True(Stage.inst.SimulateClick(line.dropdown.GetChild("list").asList.GetChildAt(1)));
            // The second item sends DesGs 1.
            Assert.Equal(1u, Await(ClientCmdDef.C_JUMPGS, JumpGs.Parser).DesGs);

            // 服务器说断开的线（GsStatus.Status 1）在下拉框里选了也不发换线
            Assert.True(Stage.inst.SimulateClick(line));
            Assert.True(Sent(ClientCmdDef.C_GET_CHANNEL_STATUS));
            lines.AllGs[0].Status = (int)EnumGsState.Disconnect;
            GameHarness.Push(ServerCmdDef.S_CHANNEL_STATUS_NTF, lines);
            Assert.True(Stage.inst.SimulateClick(line.dropdown.GetChild("list").asList.GetChildAt(0)));
            Assert.False(Sent(ClientCmdDef.C_JUMPGS));
        }


        /// <summary>服务器换图：地图属性（载入场景、加载条）之后主角在 (x, y) 出现。</summary>
        private static void Arrive(string mapCode, int x, int y)
        {
            // The callback waits until scene loading ends on mapCode before pushing the hero's
            // appearance, so the hero appears in the new scene. SwitchMap then waits until the
            // hero agent exists.
            World.SwitchMap(new AppearMapProperty { MapCode = mapCode }, () =>
            {
                Assert.True(GameHarness.RunUntil(() => !LoadSceneManager.Instance.isLoading && LoadSceneManager.Instance.sceneId == mapCode));
                var hero = new ObjAppear { ObjID = World.HeroId, ObjType = 0, X = x, Y = y };
                hero.Objprops.Add(World.Props(1));
                GameHarness.Push(ServerCmdDef.OBJ_APPEAR, hero);
            }, () => CharManager.Instance.GetHeroAgent() != null);
            // The loading view is hidden and Drain is run, so the caller's next request reads
            // start after the switch.
            UIMgr.Instance.HidePanel(UIDefine.LoadingView);
            GameHarness.Drain();
        }

        /// <summary>主角站到播出休闲动作（站 8 到 12 秒），再按住摇杆向右拖几帧（跑），松开停下。</summary>
        private static void IdleAndWalk(MidMainView main, Entity hero)
        {
            ComAction action = hero.GetComponent<ComAction>();
            // Up to 1000 frames for the idle animation, which covers the 8 to 12 second stand.
            Assert.True(GameHarness.RunFramesUntil(() => action.GetCurActionType() == EnumActionType.Play, 1000));
            GObject pad = main.objJoyStick.asCom.GetChild("graph_move");
            Assert.True(Stage.inst.SimulatePress(pad));
            UnityEngine.Vector2 at = pad.LocalToGlobal(new UnityEngine.Vector2(pad.width / 2 + 60, pad.height / 2));
            Stage.inst.SetCustomInput(new UnityEngine.Vector2(at.x, Stage.inst.height - at.y), true); // 屏幕坐标 y 朝上
            // Run must start within 50 frames of the drag, and Idle within 50 frames of the
            // release.
            Assert.True(GameHarness.RunFramesUntil(() => action.GetCurActionType() == EnumActionType.Run, 50));
            Stage.inst.SimulateRelease();
            Assert.True(GameHarness.RunFramesUntil(() => action.GetCurActionType() == EnumActionType.Idle, 50));
        }

        /// <summary>服务器改主角的一个属性。</summary>
        private static ObjProperty HeroProp(PropCode code, long value)
        {
            // Builds integer properties only; string properties in this file are built inline with
            // ValType 8.
            var change = new ObjProperty { ObjID = World.HeroId };
            change.Objprops.Add(new PerProperty { ProperCode = (int)code, IntValue = value });
            return change;
        }

        /// <summary>跑帧（传送条、计时器走）直到客户端发出 id 这条请求。</summary>
        private static T Await<T>(ClientCmdDef id, Google.Protobuf.MessageParser<T> parser) where T : Google.Protobuf.IMessage<T>
        {
            // Up to 600 reads give timers such as transfer bars time to finish. Any other request
            // read along the way is discarded, so a caller cannot Expect it later.
            for (int i = 0; i < 600; i++)
            {
                var req = GameHarness.Next();
                if (req != null && req.Value.id == id)
                {
                    // Only the first matching request is parsed and returned.
                    return parser.ParseFrom(req.Value.body);
                }
            }
            // The failure names the request id that never arrived.
            throw new Xunit.Sdk.XunitException(id + " not sent");
        }

        /// <summary>客户端已发出（或几帧内发出）id 这条无包体的请求。</summary>
        private static bool Sent(ClientCmdDef id)
        {
            // 60 reads; the body is ignored, and requests with other ids read along the way are
            // dropped.
            for (int i = 0; i < 60; i++)
            {
                if (GameHarness.Next()?.id == id) return true;
            }
            return false;
        }

        /// <summary>场景层里一个头顶条的说话框显示着 text。</summary>
        private static bool Talks(string text)
        {
            GComponent layer = UIMgr.Instance.GetLayerComponent(UILayerType.Scene);
            // asCom is null for children that are not components, and GetChild returns null when
            // there is no talkCom, so both cases are filtered out before the visibility and text
            // checks.
            return Enumerable.Range(0, layer.numChildren).Select(i => layer.GetChildAt(i).asCom?.GetChild("talkCom")).Any(t => t != null && t.visible && t.asCom.GetChild("txtTalk").text == text);
        }

        /// <summary>场景上层显示着一个伤害飘字（飘完回到池里隐藏），font 字体（普通 com、暴击 critical）的文字含 value。</summary>
        private static bool HurtText(string value, string font = "com")
        {
            GComponent layer = UIMgr.Instance.GetLayerComponent(UILayerType.SceneTop);
            for (int i = 0; i < layer.numChildren; i++)
            {
                GObject o = layer.GetChildAt(i);
                // The match is a substring, so a value that is a prefix of another shown number
                // also matches; "-30" matches "-300".
                if (o is GLabel label && label.visible && label.GetChild("title") is GLabel text && text.GetChild(font).text.Contains(value)) return true;
            }
            return false;
        }
    }
}

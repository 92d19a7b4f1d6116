/*
 * Follows one dungeon run from the detail panel to the damage record. Server data first fills the
 * detail list. Entering without a team sends a team create, and the enter request is expected only
 * after the team update and create ack are pushed. The ready check, the enter ack, the map switch
 * and the settlement then follow in that order. HeroAppears rebuilds the hero on the new map and
 * is passed to World.SwitchMap. The class has no Dispose, so the world is left on the dungeon map
 * when the test ends.
 */
using FairyGUI;
using NetCmd;
using Proto;
using TALNEZOGame;
using Xunit;

namespace Game.Tests
{
    /// <summary>副本（任务 49）：详情界面按等级列出副本、显示服务器给的次数与最好时间，挑战券打开加次数界面；进入时没有队伍先建队，
    /// 建成后发进入请求，队伍的准备确认列出队员、点准备发出同意；服务器的进入回包关掉界面，出现地图（地图号_副本号）把人送进副本地图；结算显示伤害统计（DungeonRecordView）。</summary>
    public class DungeonTests
    {
        /// <summary>服务器在新地图上让主角出现（OBJ_APPEAR），如 World.Enter 那样。</summary>
        internal static void HeroAppears()
        {
            // ObjType 0 with level 30, job 1, sex 1 and full HP of 1000 out of 1000. Level 30
            // matches the World.Enter(level: 30) used by the test.
            var appear = new ObjAppear { ObjID = World.HeroId, ObjType = 0 };
            foreach (var (code, value) in new[] { (PropCode.Attr_ObjType, 0L), (PropCode.Attr_Level, 30L), (PropCode.Attr_Job, 1L), (PropCode.Attr_Sex, 1L), (PropCode.Attr_CurHp, 1000L), (PropCode.Attr_MaxHp, 1000L), (PropCode.Attr_SpeedRate, 100L) })
            {
                appear.Objprops.Add(new PerProperty { ProperCode = (int)code, IntValue = value });
            }
            GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
        }

        [Fact]
        public void DetailListsDungeonsEnterCreatesTeamAndSwitchesMap()
        {
            MainView main = World.Enter(level: 30);
            var dungeon = Singleton<DungeonModel>.Instance;
            var list = new DuplicationDateList();
            list.List.Add(new DuplicationDate { DmID = 101, CurTimes = 1, TatolTimes = 1, MinTime = 95400 });
            GameHarness.Push(ServerCmdDef.S_DUPLICATE_DATE_LIST, list);
            // MinTime 95400 comes back as a best time of 95. This is checked straight after the
            // push, before Drain.
            Assert.Equal(95, dungeon.GetBestTimeById(101));
            GameHarness.Drain();

            BagTests.OpenFromMenu(main, EnumFunctionId.Duplication); // 右侧菜单的副本（跳转 3320）
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.DungeonDetailView), 100, 1));
            var mid = new MidDungeonDetailView(UIMgr.Instance.GetPanel(UIDefine.DungeonDetailView.name).view);
            // Two dungeons are listed. Clicking row 0 selects it and fills in its name, one reward
            // and a best time other than the "--" placeholder.
            Assert.Equal(2, mid.listDungeon.numItems);
            Assert.True(Stage.inst.SimulateClick(mid.listDungeon.GetChildAt(0)));
            Assert.Equal("哥布林巢穴", mid.objDungeonName.title);
            Assert.Equal(1, mid.listReward.numItems);
            Assert.NotEqual("--", mid.txtBestTime.text);

            // 挑战券（ItemDB 里 TypeValue 为这个副本的 DUP_TICKET）打开加次数界面
            var btnAdd = mid.labRewardTimes.GetChild("btnAdd");
            Assert.True(btnAdd.visible);
            Assert.True(Stage.inst.SimulateClick(btnAdd));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.DungeonAddTimesView), 100, 1));
            UIMgr.Instance.HidePanel(UIDefine.DungeonAddTimesView);

            // 没有队伍：先按组队表建队，建成后发进入请求
            Assert.True(Stage.inst.SimulateClick(mid.btnEnter));
            NewTeamCreateReq create = GameHarness.Expect(ClientCmdDef.C_NEWTEAM_CREATE, NewTeamCreateReq.Parser);
            // The team is created with the dungeon id 101 as its target.
            Assert.Equal(101, create.TeamInfo.TeamTargetIdx);
            var ntf = new NewTeamAllMemberNtf { TeamInfo = new NewTeamInfo
            {
                Id = 12, TeamTargetIdx = 101, NeedLvl = 1, PrepareHandUpInfo = new NewTeamHandUpInfo(), CurHandUpInfo = new NewTeamHandUpInfo(),
            } };
            ntf.TeamInfo.MemberList.Add(new NewTeamMemberInfo
            {
                PlayerName = "me", PlayerId = World.HeroId.ToString(), Level = 30, Job = 1, Sex = 1, ObjPros = new ObjProperty { ObjID = World.HeroId }, CurHandUpInfo = new NewTeamHandUpInfo(),
            });
            ntf.TeamInfo.MemberList.Add(new NewTeamMemberInfo
            {
                PlayerName = "amy", PlayerId = "42", Level = 30, Job = 2, Sex = 1, ObjPros = new ObjProperty { ObjID = 42 }, CurHandUpInfo = new NewTeamHandUpInfo(),
            });
            // The full member update, holding the hero and player 42, is pushed before the create
            // ack.
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_UPDATE_NTF, ntf);
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_CREATE, new NewTeamCreateReq { Result = 0 });
            // The enter request follows the create ack: OptType 1 for dungeon 101.
            DuplicationOpt enter = GameHarness.Expect(ClientCmdDef.C_DUPLICATE_OPTREQ, DuplicationOpt.Parser);
            Assert.Equal(1, enter.OptType);
            Assert.Equal(101, enter.DmID);

            // 队伍的准备确认：服务器转来队友已准备，准备界面列出队员，点准备发出同意
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_AGREEDMREQ, new NewTeamAgreeDMReq { DmIdx = 101, Member = ntf.TeamInfo.MemberList[1] });
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.DungeonReadyView), 100, 1));
            var ready = new MidDungeonReadyView(UIMgr.Instance.GetPanel(UIDefine.DungeonReadyView.name).view);
            Assert.Equal(2, ready.listPlayer.numItems);
            Assert.True(ready.listPlayer.GetChildAt(1).asButton.selected); // 队友已准备
            Assert.True(Stage.inst.SimulateClick(ready.btnReady));
            NewTeamAgreeDMRes agree = GameHarness.Expect(ClientCmdDef.C_NEWTEAM_AGREEDM, NewTeamAgreeDMRes.Parser);
            // The agree request carries DmIdx 101 and IsAgree 1.
            Assert.Equal(101u, agree.DmIdx);
            Assert.Equal(1, agree.IsAgree);

            // 服务器：进入成功，副本地图 2001（地图号_副本号）
            GameHarness.Push(ServerCmdDef.S_DUPLICATE_OPTACK, new DuplicationOpt { OptType = 1, DmID = 101, Code = 0 });
            // The enter ack with Code 0 closes the detail panel at once, without a frame being
            // run.
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.DungeonDetailView));
            // SwitchMap receives the map code, HeroAppears to bring the hero in, and a check that
            // the loaded scene is 2001. Afterwards the dungeon id 101 and map code 2001 both come
            // from splitting "2001_101".
            World.SwitchMap(new AppearMapProperty { MapCode = "2001_101" }, HeroAppears, () => LoadSceneManager.Instance.sceneId == "2001");
            Assert.Equal(101, dungeon.curDungeonId);
            Assert.Equal("2001", Singleton<MapModel>.Instance.mapCode);

            // 副本里服务器推来副本信息，再推结算（胜利）：这个副本显示统计，DungeonRecordView 列出两名队员的伤害
            GameHarness.Push(ServerCmdDef.S_DUPLICATE_PLAN_INFO, new DuplicationInfo { DmID = 101 });
            var over = new DuplicationSettlement { OptType = (int)DuplicationSettlementType.Success, DmID = 101, Time = 95000 };
            over.HurtList.Add(new DuplicationHurt { PlayerId = World.HeroId, Hurt = 300 });
            over.HurtList.Add(new DuplicationHurt { PlayerId = 42, Hurt = 100 });
            GameHarness.Push(ServerCmdDef.S_DUPLICATE_SETTLEMENT, over);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.DungeonRecordView), 100, 1));
            var record = UIMgr.Instance.GetPanel(UIDefine.DungeonRecordView.name).view.GetChild("listRank").asList;
            Assert.Equal(2, record.numItems);
            Assert.Equal("300", record.GetChildAt(0).asCom.GetChild("txtHurt").text);
            // Worked numbers: total damage is 300 + 100 = 400. The teammate's 100 is 25.00% of
            // that, and the hero's 300 heads the list at row 0.
            Assert.Equal("25.00%", record.GetChildAt(1).asCom.GetChild("txtPercentHurt").text);
            UIMgr.Instance.HidePanel(UIDefine.DungeonRecordView);

            // 离队（留在副本地图：之后的世界测试从这里回主城）
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_LEAVE, new NewTeamLeave { Result = 0 });
            Assert.True(GameHarness.RunUntil(() => CharManager.Instance.GetHeroAgent()?.GetComponent<ComHero>().isInitFinish == true)); // 主角在副本地图建好
            UIMgr.Instance.HidePanel(UIDefine.LoadingView);
        }
    }
}

/*
 * Exercises teams end to end. TeamModule requests are read back from the harness, server notifies
 * are pushed into TeamModel, and FairyGUI panels are driven with simulated clicks. Most tests
 * enter at level 30 and drain queued packets, then alternate between pushing a server packet and
 * asserting what the client sent or shows. Dispose leaves the world, so any team or panel left
 * behind is torn down between tests.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>组队（任务 42）：建队请求带上目标与等级（高过自己等级的不发），队伍推送进 TeamModel，离队成功才清掉队伍。</summary>
    public class TeamTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void CreateTeamUpdateAndLeave()
        {
            // Level 30 is the hero level that SendCreateTeam's need-level check compares against.
            World.Enter(30);
            var team = Singleton<TeamModel>.Instance;
            GameHarness.Drain();

            bool created = false;
            // Need level 40 is above the hero's 30, so nothing is sent and Next returns null.
            Singleton<TeamModule>.Instance.SendCreateTeam(3, 40, isAuto: true);
            Assert.Null(GameHarness.Next());
            // Need level 20 is within the hero's level, so this request goes out. successCallBack
            // only runs once the create reply arrives.
            Singleton<TeamModule>.Instance.SendCreateTeam(3, 20, isAutoJoin: true, isAuto: true, successCallBack: () => created = true);
            NewTeamCreateReq req = GameHarness.Expect(ClientCmdDef.C_NEWTEAM_CREATE, NewTeamCreateReq.Parser);
            Assert.Equal(3, req.TeamInfo.TeamTargetIdx);
            Assert.Equal(20, req.TeamInfo.NeedLvl);
            // The isAutoJoin flag travels as the integer 1.
            Assert.Equal(1, req.TeamInfo.IsAutoJoin);

            // Builds a two-member team whose first member carries the hero's id, so the model sees
            // the hero inside it.
            var ntf = new NewTeamAllMemberNtf { TeamInfo = new NewTeamInfo
            {
                Id = 11, TeamTargetIdx = 3, NeedLvl = 20, PrepareHandUpInfo = new NewTeamHandUpInfo(), CurHandUpInfo = new NewTeamHandUpInfo(),
            } };
            foreach (var (name, id) in new[] { ("me", World.HeroId), ("amy", 42u) })
            {
                ntf.TeamInfo.MemberList.Add(new NewTeamMemberInfo
                {
                    PlayerName = name, PlayerId = id.ToString(), Level = 30, ObjPros = new ObjProperty { ObjID = id }, CurHandUpInfo = new NewTeamHandUpInfo(),
                });
            }
            // The membership notify goes first, then the create reply with Result 0, which is what
            // fires the callback.
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_UPDATE_NTF, ntf);
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_CREATE, new NewTeamCreateReq { Result = 0 });
            Assert.True(created);
            Assert.True(team.HasTeam());
            Assert.Equal(2, team.GetMemberCount());

            // Result 4 is a failed leave, so the team is kept. Only the Result 0 reply below
            // clears it.
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_LEAVE, new NewTeamLeave { Result = 4 });
            Assert.True(team.HasTeam());
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_LEAVE, new NewTeamLeave { Result = 0 });
            Assert.False(team.HasTeam());
        }

        /// <summary>
        /// Builds one team-list row with a single captain (IsCaption 1) and five slots. pwd is
        /// empty for teams joined without a password.
        /// </summary>
        private static NewTeamSampleInfo Sample(uint id, string captain, string pwd)
        {
            var team = new NewTeamSampleInfo { Id = id, TeamTargetIdx = 1, NeedLvl = 1, Pwd = pwd, MaxMember = 5 };
            team.Members.Add(new NewTeamSampleMemberInfo { Name = captain, IsCaption = 1, Level = 30, Job = 1, Sex = 1 });
            return team;
        }

        /// <summary>组队大厅的一类玩法（野外组队）按页取队伍：列表显示到第一页的末一支队时请求下一页。</summary>
        [Fact]
        public void JoinPanelRequestsNextPageAtListEnd()
        {
            World.Enter(30);
            GameHarness.Drain();
            // Showing the panel immediately requests page 1 of the team list.
            UIMgr.Instance.ShowPanel(UIDefine.TeamJoinPanel, 0, false, 1);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TeamJoinPanel)));
            var join = new MidTeamJoinPanel(UIMgr.Instance.GetPanel(UIDefine.TeamJoinPanel.name).view);
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_NEWTEAM_GET_TEAMLIST, GetNewTeamList.Parser).ReqPageIdx);

            // TotalTeamPage 2 leaves one more page to fetch. TargetIdx 1 is echoed back in the
            // next request.
            var page = new GetNewTeamList { ReqPageIdx = 1, TotalTeamPage = 2, TargetIdx = 1 };
            for (uint i = 0; i < 5; i++)
            {
                page.TeamInfo.Add(Sample(40 + i, "cap" + i, ""));
            }
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_GET_TEAMLIST, page);
            // Filling the list shows the fifth and last row of page 1, which queues the next-page
            // request. That is why it can be read right after the push.
            Assert.Equal(5, join.listTeams.numItems);
            GetNewTeamList next = GameHarness.Expect(ClientCmdDef.C_NEWTEAM_GET_TEAMLIST, GetNewTeamList.Parser);
            // The follow-up asks for page 2 and keeps play type 1.
            Assert.Equal((2, 1), (next.ReqPageIdx, next.TargetIdx));
            UIMgr.Instance.HidePanel(UIDefine.TeamJoinPanel);
        }

        /// <summary>队长在队伍界面点另一名队员：踢人按钮出现（ckick 1），点它发 C_NEWTEAM_KICK 踢这名队员；点自己的格子不出现。</summary>
        [Fact]
        public void LeaderKicksTappedMember()
        {
            World.Enter(30);
            GameHarness.Drain();
            // PlayerId 7001 is the hero's row (IsTeamLeader holds below). Captain 1 marks the
            // leader, and the second member has Captain 0.
            var ntf = new NewTeamAllMemberNtf { TeamInfo = new NewTeamInfo { Id = 13, TeamTargetIdx = 1, NeedLvl = 1, PrepareHandUpInfo = new NewTeamHandUpInfo(), CurHandUpInfo = new NewTeamHandUpInfo() } };
            foreach (var (name, id, captain) in new[] { ("me", "7001", 1), ("amy", "42", 0) })
            {
                ntf.TeamInfo.MemberList.Add(new NewTeamMemberInfo { Captain = captain, PlayerName = name, PlayerId = id, Level = 30, Job = 1, Sex = 1, ObjPros = new ObjProperty(), CurHandUpInfo = new NewTeamHandUpInfo() });
            }
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_UPDATE_NTF, ntf);
            // The update notify alone is enough to open the team panel.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TeamPanel)));
            var panel = new MidTeamPanel(UIMgr.Instance.GetPanel(UIDefine.TeamPanel.name).view);
            Assert.True(Singleton<TeamModel>.Instance.IsTeamLeader());

            // Tapping the hero's own row leaves ckick at 0. Tapping the other member sets it to 1
            // and makes that member the kick target.
            Assert.True(Stage.inst.SimulateClick(panel.listResult.GetChildAt(0)));
            Assert.Equal(0, panel.ckick.selectedIndex);
            Assert.True(Stage.inst.SimulateClick(panel.listResult.GetChildAt(1)));
            Assert.Equal(1, panel.ckick.selectedIndex);
            // Drains before kicking, so the Expect below reads the kick request and nothing older.
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(panel.btnKick));
            // Kicking asks for confirmation first. The packet is only sent on btnOk.
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView)));
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            // The kicked player id is the tapped row's, 42, not the hero's.
            Assert.Equal("42", GameHarness.Expect(ClientCmdDef.C_NEWTEAM_KICK, NewTeamKick.Parser).BeKicker.PlayerId);

            // A Result 0 leave reply closes the team panel.
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_LEAVE, new NewTeamLeave { Result = 0 });
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.TeamPanel));
        }

        /// <summary>主界面聊天条的附近按钮开 TeamNearView，查看开组队大厅：按 TeamDB 列玩法，队伍列表；申请无密码的队，有密码的经输入密码面板；建队后队伍界面显示，退出关掉。</summary>
        [Fact]
        public void JoinPanelListsTeamsAppliesCreatesAndLeaves()
        {
            MainView main = World.Enter(30);
            GameHarness.Drain();

            Assert.True(Stage.inst.SimulateClick(new MidMainView(main.view).objChat.GetChild("btnNear"))); // 聊天条的附近队伍（无队时显示）
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TeamNearView)));
            Assert.True(Stage.inst.SimulateClick(new MidTeamNearView(UIMgr.Instance.GetPanel(UIDefine.TeamNearView.name).view).btnCheck));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TeamJoinPanel)));
            var join = new MidTeamJoinPanel(UIMgr.Instance.GetPanel(UIDefine.TeamJoinPanel.name).view);
            // Opening the join panel first requests the target list. The ?. turns a missing packet
            // into a failed equality rather than a null exception.
            Assert.Equal(ClientCmdDef.C_NEWTEAM_GET_TARGETLIST, GameHarness.Next()?.id);
            // 玩法树：TeamDB 的每一类（全部、野外、副本 ...）一个组头
            var kinds = join.treeType.GetChildren().Cast<GComponent>().Select(c => c.GetChild("labTittleName").text).Distinct().ToList();
            Assert.Equal(DaoManager.Instance.QueryAll(DBName.TeamDB).Cast<TeamMeta>().Select(m => m.KindName).Distinct(), kinds);
            Assert.Equal("全部", kinds[0]);

            // Two teams: the first has no password, the second has 1234.
            var list = new GetNewTeamList { ReqPageIdx = 1, TotalTeamPage = 1 };
            list.TeamInfo.Add(Sample(31, "amy", ""));
            list.TeamInfo.Add(Sample(32, "bob", "1234"));
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_GET_TEAMLIST, list);
            Assert.Equal(2, join.listTeams.numItems);
            GameHarness.Drain();
            // Applying to the open team sends C_NEWTEAM_APPLY at once, carrying its id.
            Assert.True(Stage.inst.SimulateClick(join.listTeams.GetChildAt(0).asCom.GetChild("btnYes")));
            Assert.Equal(31u, GameHarness.Expect(ClientCmdDef.C_NEWTEAM_APPLY, NewTeamApplyReq.Parser).TeamInfo.Id);

            // The password team opens the password panel instead. The apply request only goes out
            // after the password is entered and confirmed, and it carries the password in Pwd.
            Assert.True(Stage.inst.SimulateClick(join.listTeams.GetChildAt(1).asCom.GetChild("btnYes")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TeamApplyEnterPanel)));
            var enter = new MidTeamApplyEnterPanel(UIMgr.Instance.GetPanel(UIDefine.TeamApplyEnterPanel.name).view);
            enter.inputPassward.SimulateInput("1234");
            Assert.True(Stage.inst.SimulateClick(enter.btnYes));
            NewTeamApplyReq apply = GameHarness.Expect(ClientCmdDef.C_NEWTEAM_APPLY, NewTeamApplyReq.Parser);
            Assert.Equal(32u, apply.TeamInfo.Id);
            Assert.Equal("1234", apply.TeamInfo.Pwd);
            Assert.True(Stage.inst.SimulateClick(enter.btnNo));

            Assert.True(Stage.inst.SimulateClick(join.btnCreate));
            // Creating from the join panel sends need level 1.
            Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_NEWTEAM_CREATE, NewTeamCreateReq.Parser).TeamInfo.NeedLvl);
            // A team with the hero alone as captain. This notify opens the team panel and closes
            // the join panel.
            var ntf = new NewTeamAllMemberNtf { TeamInfo = new NewTeamInfo { Id = 12, TeamTargetIdx = 0, NeedLvl = 1, PrepareHandUpInfo = new NewTeamHandUpInfo(), CurHandUpInfo = new NewTeamHandUpInfo() } };
            ntf.TeamInfo.MemberList.Add(new NewTeamMemberInfo { Captain = 1, PlayerName = "me", PlayerId = "7001", Level = 30, Job = 1, Sex = 1, ObjPros = new ObjProperty { ObjID = World.HeroId }, CurHandUpInfo = new NewTeamHandUpInfo() });
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_UPDATE_NTF, ntf);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TeamPanel)));
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.TeamJoinPanel));
            // 只有自己一人时问要不要设队伍目标（与之前留下的对话框）：都不要
            for (int i = 0; i < 10 && GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 20, 2); i++)
            {
                Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnCancel")));
            }

            // 空位的加号开邀请界面；点行会页签列出不在队里的行会成员（列表项是按钮，选中跟着点击）
            var guildMebs = new NewGuildMemeberList { StartIdx = 0, IsEnd = 1 };
            // The guild list holds the hero (7001) and one player outside the team. Only the
            // outsider can be invited, so the guild tab lists one row.
            guildMebs.Members.Add(new NewGuildMember { PlayerId = "7001", Property = "{\"duty\":1,\"name\":\"me\",\"lvl\":30,\"job\":1,\"sex\":1}" });
            guildMebs.Members.Add(new NewGuildMember { PlayerId = "42", Property = "{\"name\":\"amy\",\"lvl\":20,\"job\":1,\"sex\":1}" });
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MEMBERLIST_NTF, guildMebs);
            var teamPanel = new MidTeamPanel(UIMgr.Instance.GetPanel(UIDefine.TeamPanel.name).view);
            // With one member, row 1 of the team list is an empty slot, and its add button opens
            // the invitation panel.
            Assert.True(Stage.inst.SimulateClick(teamPanel.listResult.GetChildAt(1).asCom.GetChild("btnAdd")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TeamInvitationPanel)));
            var invite = new MidTeamInvitationPanel(UIMgr.Instance.GetPanel(UIDefine.TeamInvitationPanel.name).view);
            Assert.Equal(0, invite.listInfo.numItems); // 附近：没有别的玩家
            // listType entry 3 is the guild tab. Switching to it refills listInfo from the guild
            // members pushed above.
            Assert.True(Stage.inst.SimulateClick(invite.listType.GetChildAt(3)));
            Assert.Equal(1, invite.listInfo.numItems);
            Assert.False(invite.btnJoinGuild.visible);
            UIMgr.Instance.HidePanel(UIDefine.TeamInvitationPanel);

            // Drains so that the leave request is the next packet Expect reads.
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(new MidTeamPanel(UIMgr.Instance.GetPanel(UIDefine.TeamPanel.name).view).btnQuit));
            // 确认离队
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 2));
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            // Expect fails the test if no leave request was sent. Its parsed value is not needed.
            GameHarness.Expect(ClientCmdDef.C_NEWTEAM_LEAVE, NewTeamLeave.Parser);
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_LEAVE, new NewTeamLeave { Result = 0 });
            // The successful leave clears the model and closes the team panel.
            Assert.False(Singleton<TeamModel>.Instance.HasTeam());
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.TeamPanel));
        }
    }
}

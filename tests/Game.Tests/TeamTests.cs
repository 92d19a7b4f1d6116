using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>组队（任务 42）：建队请求带上目标与等级（高过自己等级的不发），队伍推送进 TeamModel，离队成功才清掉队伍。</summary>
    public class TeamTests
    {
        [Fact]
        public void CreateTeamUpdateAndLeave()
        {
            GameHarness.EnterGame();
            GameHarness.Hero(9001, (PropCode.Attr_PlayerID, "9001"), (PropCode.Attr_DisplayName, "me"), (PropCode.Attr_Level, 30));
            Singleton<TeamModule>.Instance.Startup();
            var team = Singleton<TeamModel>.Instance;
            GameHarness.Drain();

            bool created = false;
            Singleton<TeamModule>.Instance.SendCreateTeam(3, 40, isAuto: true);
            Assert.Null(GameHarness.Next());
            Singleton<TeamModule>.Instance.SendCreateTeam(3, 20, isAutoJoin: true, isAuto: true, successCallBack: () => created = true);
            NewTeamCreateReq req = GameHarness.Expect(ClientCmdDef.C_NEWTEAM_CREATE, NewTeamCreateReq.Parser);
            Assert.Equal(3, req.TeamInfo.TeamTargetIdx);
            Assert.Equal(20, req.TeamInfo.NeedLvl);
            Assert.Equal(1, req.TeamInfo.IsAutoJoin);

            var ntf = new NewTeamAllMemberNtf { TeamInfo = new NewTeamInfo
            {
                Id = 11, TeamTargetIdx = 3, NeedLvl = 20, PrepareHandUpInfo = new NewTeamHandUpInfo(), CurHandUpInfo = new NewTeamHandUpInfo(),
            } };
            foreach (var (name, id) in new[] { ("me", 9001u), ("amy", 42u) })
            {
                ntf.TeamInfo.MemberList.Add(new NewTeamMemberInfo
                {
                    PlayerName = name, PlayerId = id.ToString(), Level = 30, ObjPros = new ObjProperty { ObjID = id }, CurHandUpInfo = new NewTeamHandUpInfo(),
                });
            }
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_UPDATE_NTF, ntf);
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_CREATE, new NewTeamCreateReq { Result = 0 });
            Assert.True(created);
            Assert.True(team.HasTeam());
            Assert.Equal(2, team.GetMemberCount());

            GameHarness.Push(ServerCmdDef.S_NEWTEAM_LEAVE, new NewTeamLeave { Result = 4 });
            Assert.True(team.HasTeam());
            GameHarness.Push(ServerCmdDef.S_NEWTEAM_LEAVE, new NewTeamLeave { Result = 0 });
            Assert.False(team.HasTeam());
        }
    }
}

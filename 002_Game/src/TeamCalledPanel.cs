/*
 * Offers two ways for a team leader to broadcast a recruitment call, one to all players and one to
 * the guild, and then closes. Both handlers check leadership first and show a line tip instead of
 * sending when the check fails; the guild path also requires the player to be in a guild. After
 * the broadcast, a team that is not auto-join or that has a password is resent through
 * SendChangeTeam with its current target and level, fixed true and false flags, and an empty
 * string.
 */
using FairyGUI;

public class TeamCalledPanel : UIPanelBase {
    private MidTeamCalledPanel _uiMid;

    public override void OnInitUIMid() {
        _uiMid = new MidTeamCalledPanel(view);
    }

    public override void OnCreate(object obj = null) {
        _uiMid.maskBtn.onClick.Set(Hide);
        _uiMid.btnCallAll.onClick.Set(OnClickCallAll);
        _uiMid.btnCallGuild.onClick.Set(OnClickCallGuild);
    }

    private void OnClickCallGuild(EventContext context) {
        bool isLead = Singleton<TeamModel>.Instance.IsTeamLeader();
        if (!isLead) {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_36"));
            return;
        }
        bool hasGuild = Singleton<GuildModel>.Instance.HasGuild();
        if (!hasGuild) {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Guild_Ui_22"));
            return;
        }
        // Argument 1 selects the guild broadcast here; OnClickCallAll passes 0.
        Singleton<TeamModule>.Instance.SendBroInvite(1);
        TeamInfo teamInfo = Singleton<TeamModel>.Instance.GetTeamInfo();
        if(teamInfo !=null)
        {
            // Either condition triggers the resend, e.g. IsAutoJoin 1 with Pwd "abc" still
            // resends.
            if (teamInfo.IsAutoJoin == 0 || !string.IsNullOrEmpty(teamInfo.Pwd))
            {
                Singleton<TeamModule>.Instance.SendChangeTeam(teamInfo.TeamTargetIdx, teamInfo.NeedLevel, true, false, "");
            }
        }
        Hide();
    }

    private void OnClickCallAll(EventContext context) {
        bool isLead = Singleton<TeamModel>.Instance.IsTeamLeader();
        if(!isLead) {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_36"));
            return;
        }
        Singleton<TeamModule>.Instance.SendBroInvite(0);
        TeamInfo teamInfo = Singleton<TeamModel>.Instance.GetTeamInfo();
        if(teamInfo !=null)
        {
            if (teamInfo.IsAutoJoin == 0 || !string.IsNullOrEmpty(teamInfo.Pwd))
            {
                Singleton<TeamModule>.Instance.SendChangeTeam(teamInfo.TeamTargetIdx, teamInfo.NeedLevel, true, false, "");
            }
        }
        Hide();
    }
}

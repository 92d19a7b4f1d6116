/*
 * Shows a dialog for applying to one team with a password. OnShow takes the team passed in, shows
 * its name and clears the password field, and Yes sends the apply request with the typed text once
 * TeamModel allows a team action. The panel does not close after sending: it hides on No, on an
 * argument that is not a team, or when TeamDataChange is broadcast.
 */
using FairyGUI;
using Module.Team;

public class TeamApplyEnterPanel : UIPanelBase {
    private MidTeamApplyEnterPanel _midTeamApplyEnterPanel;
    private TeamSampleInfo _teamInfo;

    public override void OnInitUIMid() {
        _midTeamApplyEnterPanel = new MidTeamApplyEnterPanel(view);
    }

    public override void OnCreate(object obj = null) {
        InitBtnClose(_midTeamApplyEnterPanel.viewBg.GetChild("btnClose").asButton);
        InitMaskLayer();
        _midTeamApplyEnterPanel.btnNo.onClick.Set(OnNo);
        _midTeamApplyEnterPanel.btnYes.onClick.Set(OnYes);
    }

    /// <summary>
    /// Does nothing if OnShow has never received a team.
    /// </summary>
    private void OnYes(EventContext context) {
        if (null != _teamInfo) {
            bool isAllow = Singleton<TeamModel>.Instance.CheckTeamOptAllow(true);
            if (isAllow) {
                Singleton<TeamModel>.Instance.SendApplyTeam(_teamInfo.Id
                    , _midTeamApplyEnterPanel.inputPassward.text);
            }
        }
    }

    private void OnNo(EventContext context) {
        Hide();
    }

    public override void OnShow(int pageIdx, object obj = null) {
        var teamSample = obj as TeamSampleInfo;
        if (null != teamSample) {
            _teamInfo = teamSample;
            _midTeamApplyEnterPanel.labName.text = Singleton<TeamModel>.Instance.GetTeamNameByTeamInfo(_teamInfo);
            // Any other argument closes the dialog at once.
            _midTeamApplyEnterPanel.inputPassward.text = "";
        } else {
            Hide();
        }
    }
    public override void OnAddUIListener() {
        AddListener(UIEventType.TeamDataChange, OnTeamDataChange);
    }

    public override void OnRemoveUIListener() {
        RemoveListener(UIEventType.TeamDataChange, OnTeamDataChange);
    }
    private void OnTeamDataChange(object obj)
    {
        Hide();
    }
}

/*
 * Shows a popup with the number of nearby players and two choices: create a team and invite them
 * all, or open TeamJoinPanel. The nearby list is fetched from TeamModel on each show and cached in
 * _listNnearPlayer for the create handler.
 */
using System.Collections.Generic;
using FairyGUI;
using Module.Team;

public class TeamNearView : UIPanelBase
{
    private MidTeamNearView _uiMid;
    private List<TeamInvitationInfo> _listNnearPlayer;
    public override void OnInitUIMid()
    {
        _uiMid = new MidTeamNearView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitAlphaMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        _uiMid.btnCreate.onClick.Set(OnClickBtnCreate);
        _uiMid.btnCheck.onClick.Set(OnClickBtnCheck);
    }

    public override void OnClickMask()
    {
        Hide();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _listNnearPlayer = Singleton<TeamModel>.Instance.GetNearPlayer();
        _uiMid.txtInfo.text = string.Format("{0}:{1}", LanguageManager.Get("TeamUi_50"), _listNnearPlayer.Count);
    }

    private void OnClickBtnCreate(EventContext context)
    {
        // With no nearby players, shows a tip and keeps the popup open.
        if (_listNnearPlayer.Count == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_49"));
            return;
        }

        bool isAutoAccept = true;
        bool isStartMatch = false;
        string passwardCurr = "";

        if (Singleton<TeamModel>.Instance.CheckTeamOptAllow())
        {
            // Creates a type-1 team with value 1, auto accept and no password. Its callback opens
            // TeamInvitationPanel, whose own callback sends one invite for each cached player.
            Singleton<TeamModule>.Instance.SendCreateTeam(1, 1, isAutoAccept, isStartMatch, passwardCurr, false, () =>
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamInvitationPanel, 0, false, null, true, false, () =>
                {
                    for (int i = 0; i < _listNnearPlayer.Count; i++)
                    {
                        Singleton<TeamModule>.Instance.SendInviteTeamByName(_listNnearPlayer[i].PlayerName, _listNnearPlayer[i].PlayerId);
                    }
                });
            });
        }
        // Hides the popup whether or not the team operation was allowed.
        Hide();
    }

    private void OnClickBtnCheck(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamJoinPanel);
        Hide();
    }
}

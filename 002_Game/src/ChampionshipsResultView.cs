/*
 * Post-match result panel for a championship fight. Two lists show each side's players from the
 * model's two settlement team records: head, name, combat scoring, personal score and MVP page.
 * The panel also shows each team's name and score and a win or lose state. All data is read again
 * from the model on every show.
 */
using DG.Tweening;
using FairyGUI;
using NetCmd;

public class ChampionshipsResultView : UIPanelBase
{
    private MidChampionshipsResultView _uiMid;
    private ChampionshipSettlementTeamInfo _teamInfo1;
    private ChampionshipSettlementTeamInfo _teamInfo2;

    public override void OnInitUIMid()
    {
        _uiMid = new MidChampionshipsResultView(view);
    }

    public override void OnCreate(object obj = null)
    {
        // Renderers are bound before any list is sized, because sizing a list calls them.
        _uiMid.listTeam1.itemRenderer = OnTeamARender;
        _uiMid.listTeam2.itemRenderer = OnTeamBRender;
        InitMaskLayer();
        InitBackImg(_uiMid.imgBg, "UI/AABigPic/championRes_bg.png");
        _uiMid.btnTips.onClick.Set(() => { ToolManager.Instance.ShowInterfaceHelpById("Championship_tips5"); });
    }

    /// <summary>
    /// Tapping the mask closes the panel.
    /// </summary>
    public override void OnClickMask()
    {
        Hide();
    }

    private void OnTeamARender(int index, GObject item)
    {
        var teamItem = item.asCom;
        // Reads the field set in UpdateUI, so this list may only be sized after _teamInfo1 is
        // assigned.
        var playerInfo = _teamInfo1.playerInfos[index];
        var headCom = teamItem.GetChild("comHead").asCom as CommonPlayerHeadCom;
        headCom.SetData(playerInfo.job, playerInfo.sex, true);
        teamItem.GetChild("txtName").asTextField.text = playerInfo.playerName;
        teamItem.GetChild("txtCombat").asTextField.text = LanguageManager.GetFormat("ChallengerEquipUI_20", playerInfo.scoring);
        teamItem.GetChild("txtScore").asTextField.text = playerInfo.myScore.ToString();
        teamItem.GetChild("imgK").asImage.visible = false; //此数据服务端未返回，先屏蔽
        teamItem.GetChild("imgA").asImage.visible = false; //此数据服务端未返回，先屏蔽
        // The evaluation value is used directly as the ctMVP page index.
        teamItem.GetController("ctMVP").selectedIndex = (int)playerInfo.evaluation;
    }

    private void OnTeamBRender(int index, GObject item)
    {
        var teamItem = item.asCom;
        // Same layout as team A, but reads _teamInfo2.
        var playerInfo = _teamInfo2.playerInfos[index];
        var headCom = teamItem.GetChild("comHead").asCom as CommonPlayerHeadCom;
        headCom.SetData(playerInfo.job, playerInfo.sex, true);
        teamItem.GetChild("txtName").asTextField.text = playerInfo.playerName;
        teamItem.GetChild("txtCombat").asTextField.text = LanguageManager.GetFormat("ChallengerEquipUI_20", playerInfo.scoring);
        teamItem.GetChild("txtScore").asTextField.text = playerInfo.myScore.ToString();
        teamItem.GetChild("imgK").asImage.visible = false; //此数据服务端未返回，先屏蔽
        teamItem.GetChild("imgA").asImage.visible = false; //此数据服务端未返回，先屏蔽
        teamItem.GetController("ctMVP").selectedIndex = (int)playerInfo.evaluation;
    }

    public override void OnShow(object obj = null)
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        _teamInfo1 = ChampionshipsModel.Instance.GetSettlementTeamInfo1();
        _teamInfo2 = ChampionshipsModel.Instance.GetSettlementTeamInfo2();
        // A missing team or player list gives an empty list, the placeholder name and a score of
        // 0.
        if (_teamInfo1 == null || _teamInfo1.playerInfos == null)
        {
            _uiMid.listTeam1.numItems = 0;
            _uiMid.txtName1.text = LanguageManager.Get("Championships_8");
            _uiMid.txtScore1.text = "0";
        }
        else
        {
            // Sizing the list here draws each player row through OnTeamARender.
            _uiMid.listTeam1.numItems = _teamInfo1.playerInfos.Count;
            _uiMid.txtName1.text = ChampionshipsModel.Instance.FormatTeamName(_teamInfo1.teamName);
            _uiMid.txtScore1.text = _teamInfo1.teamScore.ToString();
        }

        if (_teamInfo2 == null || _teamInfo2.playerInfos == null)
        {
            _uiMid.listTeam2.numItems = 0;
            _uiMid.txtName2.text = LanguageManager.Get("Championships_8");
            _uiMid.txtScore2.text = "0";
        }
        else
        {
            _uiMid.listTeam2.numItems = _teamInfo2.playerInfos.Count;
            _uiMid.txtName2.text = ChampionshipsModel.Instance.FormatTeamName(_teamInfo2.teamName);
            _uiMid.txtScore2.text = _teamInfo2.teamScore.ToString();
        }

        // Page 0 when team 1 won; page 1 otherwise, including when team 1's record is missing.
        _uiMid.ctResult.selectedIndex = _teamInfo1 != null && _teamInfo1.isWin ? 0 : 1;
    }
}

/// <summary>
/// Renders one guild member row from a JSON Property object and, in job-setting mode, decides
/// whether its edit button is usable. OnCreate caches the widgets and wires up the edit button.
/// Each SetData call first resets per-row state through Init, fills the texts with defaults for
/// missing keys, then compares the member against the local player's id and duty. The index and
/// duty flags it stores are handed to the parent ChangeJobPage when the edit button is clicked. The
/// sort mode picks which stat column is highlighted.
/// </summary>
public class MemberListItem : UIViewBase {
    FairyGUI.GButton _btnEdit;
    FairyGUI.GTextField _nameText;
    FairyGUI.GTextField _levelText;
    FairyGUI.GTextField _battleMarkText;
    FairyGUI.GTextField _activationText;
    FairyGUI.GTextField _contributionText;
    FairyGUI.GTextField _onlineText;
    FairyGUI.GTextField _militaryText;
    CommonPlayerHeadCom _comPlayerHead;
    FairyGUI.Controller _bgColor;
    FairyGUI.Controller _sortBy;
    FairyGUI.Controller _button;
    FairyGUI.Controller _isSetJob;
    FairyGUI.Controller _ctOnline;
    FairyGUI.GLoader _job;
    int _index;
    int _onlineTime;
    /// <summary>
    /// Set when the member's duty value is not greater than the local player's, and passed to
    /// ChangeJobPage with the click.
    /// </summary>
    bool _isSameDuty;
    bool _isTemp;
    int _duty;
    bool _isCanEditJob;

    public string Name;
    public string PlayerId;
    public string Combat;
    public string Military;
    CommonScrollingTextCom _jobText;

    public override void OnCreate(object obj = null)
    {
        _btnEdit = view.GetChild("btnEdit").asButton;
        _btnEdit.onClick.Set(OnBtnEditClick);

        _nameText = view.GetChild("NameText").asTextField;
        _levelText = view.GetChild("LevelText").asTextField;
        _battleMarkText = view.GetChild("BattleMarkText").asTextField;
        _activationText = view.GetChild("ActivationText").asTextField;
        _contributionText = view.GetChild("ContributionText").asTextField;
        _onlineText = view.GetChild("OnlineText").asTextField;
        _militaryText = view.GetChild("MilitaryText").asTextField;
        _comPlayerHead = view.GetChild("HeadIcon").asCom as CommonPlayerHeadCom;
        _bgColor = view.GetController("bgColor");
        _sortBy = view.GetController("sortBy");
        _button = view.GetController("button");
        _isSetJob = view.GetController("isSetJob");
        _jobText = view.GetChild("JobText").asCom as CommonScrollingTextCom;
        _job = view.GetChild("job").asLoader;
        _ctOnline = view.GetController("ctOnline");
    }

    void OnBtnEditClick(FairyGUI.EventContext context)
    {
        context.StopPropagation();

        // Index 0 means the row is not in job-setting mode, so the click is ignored. A greyed
        // button is not checked here, so the page still receives the click along with the
        // _isSameDuty flag.
        if (_isSetJob.selectedIndex == 0)
        {
            return;
        }

        var page = parent as ChangeJobPage;
        if (page != null)
        {
            page.OnEditJobBtnClick(_index, _btnEdit, _isSameDuty, _isTemp);
        }
    }

    void Init()
    {
        _index = 0;
        _onlineTime = 0;
        _isSameDuty = false;
        _btnEdit.visible = true;
        _btnEdit.grayed = false;
        _isSetJob.selectedIndex = 0;
        _isSameDuty = false;
        _isTemp = false;
    }

    public override void OnHide()
    {
    }

    public void SetData(int index, GameData data, bool isSetJob, NowSortModType nowSortMod, bool isCanEditJob = false)
    {
        // Resets the index, flags and edit button state so nothing from an earlier SetData call
        // carries over.
        Init();
        if (data != null)
        {
            LitJson.JsonData pro = data["Property"] as LitJson.JsonData;
            if (pro != null)
            {
                _index = index;
                Name = pro["name"].ToString();
                _nameText.text = pro["name"].ToString();
                // Odd indexes pick background 0 and even ones pick 1, the reverse of the
                // application list rows.
                _bgColor.selectedIndex = _index % 2 != 0 ? 0 : 1;
                PlayerId = pro["id"].ToString();
                _job.icon = Constant.JobIconText[(EnumJob)(int)pro["job"]];
                // A missing or zero rebornlvl shows the plain level format; otherwise both
                // rebornlvl and lvl go into the Guild_Ui_16 format.
                if (!pro.ContainsKey("rebornlvl") || (int)pro["rebornlvl"] == 0)
                {
                    _levelText.text = LanguageManager.GetFormat("BagAttrSub_1", pro["lvl"]);
                }
                else
                {
                    _levelText.text = string.Format(LanguageManager.Get("Guild_Ui_16"), pro["rebornlvl"], pro["lvl"]);
                }
                // A missing duty is treated as 0, and that value also drives the edit-button
                // comparison further down.
                _duty = pro.ContainsKey("duty") ? (int)pro["duty"] : 0;
                _jobText.SetData(LanguageManager.Get(Constant.GuildEnumDutyString[(NewGuildDutyEnum)_duty]));

                // Optional stats default to the text 0 when their key is absent.
                Military = pro.ContainsKey("seasonpvpscore") ? pro["seasonpvpscore"].ToString() : "0";
                _militaryText.text = Military;
            
                Combat = pro.ContainsKey("combat") ? pro["combat"].ToString() : "0";
                _battleMarkText.text = Combat;
                _activationText.text = pro.ContainsKey("weeklyctb") ? pro["weeklyctb"].ToString() : "0";
                _contributionText.text = pro.ContainsKey("seasonscore") ? pro["seasonscore"].ToString() : "0";
                _comPlayerHead.SetData((EnumJob)(int)pro["job"], (EnumSex)(int)pro["sex"]);
                // A present, non-zero offt is shown greyed via GetLeaveTimeShort with ctOnline set
                // to 1. A missing or zero offt shows the Friend_Ui_3 text with ctOnline set to 0.
                LitJson.JsonData offt = pro.ContainsKey("offt") ? pro["offt"] : null;
                if(offt != null && (int)offt != 0)
                {
                    _onlineText.text = "[color=#a3a0a0]" + Singleton<TimeManager>.Instance.GetLeaveTimeShort((int)offt) + "[/color]";
                    _ctOnline.selectedIndex = 1;
                }
                else
                {
                    _onlineText.text = LanguageManager.Get("Friend_Ui_3");
                    _ctOnline.selectedIndex = 0;
                }
            }
            else
            {
                Logger.LogWarning("MemberListItem data is null. Check data input -> MemberListItem:38 func:SetData");
            }
        }
        else
        {
            Logger.LogWarning("MemberListItem data is null. Check data input -> MemberListItem:38 func:SetData");
        }

        // Set after Init so that OnBtnEditClick reads the current mode.
        _isSetJob.selectedIndex = isSetJob ? 1 : 0;

        
        string playerId = Singleton<HeroModel>.Instance.GetPlayerId();
        GuildEnumDuty myDuty = Singleton<GuildModel>.Instance.GetMyDuty();
        // The edit button is only adjusted in job-setting mode and when both ids are known. For
        // example, if the local duty value is 2, a member with duty 2 or lower gets a greyed
        // button and _isSameDuty, while a member with duty 3 keeps the button active.
        if (!string.IsNullOrEmpty(playerId) && PlayerId != null)
        {
            if (isSetJob)
            {
                // The local player's own row hides the button; without edit rights the button is
                // only greyed.
                if (PlayerId == playerId)
                {
                    _btnEdit.visible = false;
                }
                else if(!isCanEditJob)
                {
                    _btnEdit.grayed = true;
                }
                else
                {
                    if (_duty <= (int)myDuty)
                    {
                        _btnEdit.grayed = true;
                        _isSameDuty = true;
                    }
                }
                
            }
        }
        


        // Ascending and descending variants of a stat share one column index, and None and unknown
        // modes both select 0.
        switch (nowSortMod)
        {
            //排序
            case NowSortModType.None:
                _sortBy.selectedIndex = 0;
                break;
            case NowSortModType.CombatPointAscend:
            case NowSortModType.CombatPointDescend:
                _sortBy.selectedIndex = 1;
                break;
            case NowSortModType.WeekContributeAscend:
            case NowSortModType.WeekContributeDescend:
                _sortBy.selectedIndex = 2;
                break;
            case NowSortModType.HistoricalContributionAscend:
            case NowSortModType.HistoricalContributionDescend:
                _sortBy.selectedIndex = 3;
                break;
            case NowSortModType.DutyAscend:
            case NowSortModType.DutyDescend:
                _sortBy.selectedIndex = 4;
                break;
            case NowSortModType.MilitaryAscend:
            case NowSortModType.MilitaryDescend:
                _sortBy.selectedIndex = 5;
                break;
            default:
                _sortBy.selectedIndex = 0;
                break;
        }
    }


}

/*
 * Fills one team member slot from TeamModel by slot index. An empty slot switches cUi to page 0;
 * an occupied one switches to page 1 and shows the member's name, job icon, map name, score,
 * level, half-body job image and captain state. Offline members are greyed out, and IsMe and
 * HasMeb let callers query the slot after SetData. The add button opens the invitation panel, but
 * only for the team leader.
 */
using FairyGUI;
using Module.Team;

public class TeamMebItem : UIViewBase
{
    private Controller _cUi;
    private Controller _cTeam;
    private GLoader _imgLeader;
    private GLoader _imgJob;
    private GTextField _labName;
    private GTextField _labLevel;
    private GTextField _labMapName;
    private GTextField _labScoring;
    private GLoader _objRole;
    private GButton _btnAdd;

    private int _scaleXY;
    /// <summary>
    /// The slot index last passed to SetData.
    /// </summary>
    public int _data;
    private bool _isMe;

    public override void OnCreate(object obj = null)
    {
        _cUi = view.GetController("cUi");
        _cTeam = view.GetController("cTeam");
        _imgLeader = view.GetChild("imgLeader").asLoader;
        _imgJob = view.GetChild("imgJob").asLoader;
        _labName = view.GetChild("labName").asTextField;
        _labLevel = view.GetChild("labLevel").asTextField;
        _labMapName = view.GetChild("labMapName").asTextField;
        _labScoring = view.GetChild("labScoring").asTextField;
        _objRole = view.GetChild("objRole").asLoader;
        _btnAdd = view.GetChild("btnAdd").asButton;
        _btnAdd.onClick.Set(OnBtnAddClick);
        _scaleXY = 22;
    }

    private void OnBtnAddClick(EventContext context)
    {
        bool isLead = Singleton<TeamModel>.Instance.IsTeamLeader();
        // A non-leader gets no response to the click.
        if (isLead == true)
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TeamInvitationPanel, 0, false, null);
        }
    }

    public bool IsMe()
    {
        return _isMe;
    }

    public void SetData(int id)
    {
        _data = id;
        // A null member for this index marks the slot empty and clears the grey and IsMe state
        // left by a previous member.
        TeamMemberInfo meb = Singleton<TeamModel>.Instance.GetTeamMebInfoByIndex(_data);
        if (meb == null)
        {
            _cUi.selectedIndex = 0;
            view.grayed = false;
            DisposeModel();
            _isMe = false;
            return;
        }
        _cUi.selectedIndex = 1;
        // The Captain value is used directly as the cTeam page, so it must be a valid page index.
        _cTeam.selectedIndex = meb.Captain;
        _isMe = Singleton<HeroModel>.Instance.GetPlayerId() == meb.PlayerId;
        _labName.text = meb.PlayerName;
        _imgJob.url = Constant.JobIconText[meb.Job];
        MapDao playerMapDao = Singleton<DaoManager>.Instance.GetDao<MapDao>(DBName.MapDB);
        // If the map is not found, _labMapName keeps the text it showed before.
        if (playerMapDao?.QueryPlayerMap(meb.PlayerMap) != null)
        {
            var mapMeta = playerMapDao.QueryPlayerMap(meb.PlayerMap) as MapMeta;
            if (mapMeta != null) {
                _labMapName.text = mapMeta.MapName;
            }
        }
        _labScoring.text = meb.Scoring.ToString();
        _labLevel.text = LanguageManager.GetFormat("CommonLvShow",meb.Level);
        if (meb.IsOffline == 1)
        {
            view.grayed = true;
        }
        else
        {
            view.grayed = false;
        }
        //显示队员角色信息
        CharPropertyData charData = meb.CharData;
        // Writes the member's sex and job into its character data before the half-body image is
        // chosen from the same two values.
        charData.SetIntValue(PropCode.Attr_Sex, (int)meb.Sex);
        charData.SetIntValue(PropCode.Attr_Job, (int)meb.Job);
        _objRole.url = Singleton<ToolManager>.Instance.GetJobHalf(meb.Job, meb.Sex);
    }

    public bool HasMeb()
    {
        // Reads the page that SetData chose, so the result reflects the last SetData call.
        return _cUi.selectedIndex == 1;
    }

    private void DisposeModel()
    {
    }
    public override void OnHide()
    {
    }

    public override void OnEnable()
    {
    }

    public override void OnDisable()
    {
    }

    public override void OnAddUIListener()
    {
    }

    public override void OnRemoveUIListener()
    {
    }
}

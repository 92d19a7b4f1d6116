/*
 * Lets the player choose people to invite to the team, grouped under four tabs in listType; the
 * selected tab index decides which TeamModel list is used. UpdateView loads that list into
 * _curList and sets the size of the virtual listInfo from it, and the listInfo renderer reads
 * _curList by index, so both must see the same list. OnShow first asks FriendModel for its lists,
 * and the friend tab refreshes again when FriendBestFriendListChange arrives. TeamInviteListChange
 * updates the invite state of the rows currently on screen, and OnCharUpdate reruns UpdateView.
 */
using System.Collections.Generic;
using FairyGUI;
using Module.Team;

public class TeamInvitationPanel : UIPanelBase {
    private MidTeamInvitationPanel _midTeamInvitationPanel;
    private List<TeamInvitationInfo> _curList;
    private Dictionary<GComponent, TeamInvitationTitleItem> _listTypeItem;
    private Dictionary<GComponent, TeamInvitationItem> _listInfoItem;
    private List<string> _typeNames;
    private CommmonBgCom2 _commmonBgCom;
    
    /// <summary>
    /// Values are listType indexes, matched in UpdateView against the order of _typeNames.
    /// </summary>
    private enum TypeIndex {
        nearby = 0,
        friend = 1,
        lovers = 1002,
        lately = 2,
        guild = 3,
    }
    private GButton btnJoinGuild;
    public override void OnInitUIMid() {
        _midTeamInvitationPanel = new MidTeamInvitationPanel(view);
    }

    public override void OnCreate(object obj = null) {
        InitMaskLayer();
        _commmonBgCom = _midTeamInvitationPanel.bgView.asCom as CommmonBgCom2;
        _commmonBgCom.Init(this);
        _curList = new List<TeamInvitationInfo>();
        _listTypeItem = new Dictionary<GComponent, TeamInvitationTitleItem>();
        _listInfoItem = new Dictionary<GComponent, TeamInvitationItem>();
        // The order of these names sets tab indexes 0 to 3, which UpdateView reads as nearby,
        // friend, lately and guild.
        _typeNames = new List<string> {
            LanguageManager.Get("TeamUi_11"), LanguageManager.Get("TeamUi_12"),  LanguageManager.Get("TeamUi_14"), LanguageManager.Get("TeamUi_15")
        };
        _midTeamInvitationPanel.listType.itemRenderer = OnItemRender;
        _midTeamInvitationPanel.listType.onClickItem.Set(OnClickItem);
        // Tab 0 starts selected, so the first UpdateView loads the nearby list.
        _midTeamInvitationPanel.listType.numItems = _typeNames.Count;
        _midTeamInvitationPanel.listType.selectedIndex = 0;
        _midTeamInvitationPanel.listInfo.itemRenderer = OnItemRender2;
        _midTeamInvitationPanel.listInfo.SetVirtual();
        btnJoinGuild = view.GetChild("btnJoinGuild").asButton;
        btnJoinGuild.onClick.Set(OnClickJoinGuild);
    }

    private void OnClickJoinGuild(EventContext context)
    {
        Singleton<InterfaceJumpManager>.Instance.JumpInterface(47);
    }

    private void OnItemRender(int index, GObject item) {
        var itemView = item as GComponent;
        if(null!= itemView)
        {
            var name = _typeNames[index];
            // Tab wrappers are created, awakened and shown once per view; each render only sets
            // the tab index and name.
            if (!_listTypeItem.ContainsKey(itemView)) {
                _listTypeItem[itemView] = new TeamInvitationTitleItem();
                _listTypeItem[itemView].Awake(itemView,null);
                _listTypeItem[itemView].Show(0);
            }
            _listTypeItem[itemView].SetData(index,name);
        }
    }

    /// <summary>
    /// UpdateView reads listType.selectedIndex, so the rows follow the clicked tab.
    /// </summary>
    private void OnClickItem(EventContext context) {
        UpdateView();
    }

    private void OnItemRender2(int index, GObject item) {
        var itemView = item as GComponent;
        if(null!= itemView)
        {
            if (!_listInfoItem.ContainsKey(itemView)) {
                _listInfoItem[itemView] = new TeamInvitationItem();
                _listInfoItem[itemView].Awake(itemView,null);
                _listInfoItem[itemView].Show(0);
            }

            // _curList is the list UpdateView last loaded, so the index stays within the count it
            // set on listInfo.
            if (null != _curList) {
                _listInfoItem[itemView].SetData(_curList[index]);
            }
        }
    }

    public override void OnShow(int pageIdx, object obj = null) {
        // The friend tab drawn now shows what TeamModel already holds; UpdateFriend redraws it
        // when FriendBestFriendListChange is broadcast.
        Singleton<FriendModel>.Instance.SendAllListMsg(false);
        UpdateView();
    }

    private void UpdateView(object obj = null) {
        switch (_midTeamInvitationPanel.listType.selectedIndex) {
            case (int)TypeIndex.nearby:
                _curList = Singleton<TeamModel>.Instance.GetNearPlayer();
                break;
            case (int)TypeIndex.friend:
                _curList = Singleton<TeamModel>.Instance.GetFriendPlayer();
                break;
            case (int)TypeIndex.lovers:
                break;
            case (int)TypeIndex.lately:
                _curList = Singleton<TeamModel>.Instance.GetOldMebs();
                break;
            case (int)TypeIndex.guild:
                _curList = Singleton<TeamModel>.Instance.GetGuildMebs();
                break;
        }
        if (null != _curList) {
            _midTeamInvitationPanel.listInfo.numItems = _curList.Count;
        }
        // The join guild button appears only on the guild tab, and only while that tab has no
        // rows.
        btnJoinGuild.visible = _midTeamInvitationPanel.listType.selectedIndex == (int)TypeIndex.guild && _curList.Count == 0;
    }

    private void UpdateFriend(object obj = null) {
        // Other tabs are left alone, since their rows do not come from the friend list.
        if (_midTeamInvitationPanel.listType.selectedIndex != 1) {
            return;
        }
        var selectList = 0;
        _curList = Singleton<TeamModel>.Instance.GetFriendPlayer();
        if (null != _curList) {
            selectList = _curList.Count;
        }
        _midTeamInvitationPanel.listInfo.numItems = selectList;
    }

    private void UpdateInvitationList(object name = null) {
        // GetChildren on a virtual list returns only the item views currently created, so only
        // those rows receive the name.
        foreach (var childView in _midTeamInvitationPanel.listInfo.GetChildren()) {
            if(childView is GComponent c) {
                if (_listInfoItem.TryGetValue(c, out var itemView)) {
                    // The event payload is cast to string and passed unchanged to each matched
                    // row.
                    itemView.UpdataInvite((string)name);
                }
            }
        }
    }

    public override void OnHide() {
    }

    public override void OnEnable()
    {
        
    }

    public override void OnDisable()
    {
        
    }

    public override void OnAddUIListener() {
        AddListener(UIEventType.FriendBestFriendListChange, UpdateFriend);
        AddListener(UIEventType.TeamInviteListChange, UpdateInvitationList);
        AddListener(UIEventType.OnCharUpdate, UpdateView);
    }

    public override void OnRemoveUIListener() {
        RemoveListener(UIEventType.FriendBestFriendListChange, UpdateFriend);
        RemoveListener(UIEventType.TeamInviteListChange, UpdateInvitationList);
        RemoveListener(UIEventType.OnCharUpdate, UpdateView);
    }
}

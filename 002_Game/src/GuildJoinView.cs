/*
 * Lists guilds the player can join and shows the selected guild's details in a GuildInfoView. The
 * guild list is fetched from GuildModel and rendered into listInfo; the GuildListChange event
 * rebuilds it through UpdateList. A name search goes out through GuildModule, and its answer
 * arrives as GuildFindGuildChange. UpdateFind then switches the cUi controller to page 1 and
 * renders the single result into viewFind. Clearing the search returns cUi to _defaultCuiIndex.
 * Quick join first checks the quit-guild cooldown, then opens the comCheck overlay, and the
 * overlay's checkbox state is passed to GuildModel.QuickJoin.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using Module.Guild;

public class GuildJoinView : UISubViewBase
{
    MidGuildJoinView _midGuildJoinView;
    
    GuildInfoView _guildInfoView;
    
    List<BaseGuildInfo> _curList;

    /// <summary>
    /// Maps each list cell to one flag view, so a recycled cell reuses the flag view made on its
    /// first render instead of building a new one.
    /// </summary>
    Dictionary<GComponent,CommonGuildFlagView> _listItem;
    /// <summary>
    /// The cUi page restored when the search is cleared; UpdateList sets it to 0 when guilds exist
    /// and to 2 when the list is null or empty.
    /// </summary>
    private int _defaultCuiIndex = 0;
    /// <summary>
    /// These fields are children of the comCheck overlay used only by quick join; OnCreate looks
    /// them up once by name.
    /// </summary>
    private GGraph _mask;
    private GTextField _txtTitle;
    private GTextField _txtContent;
    private GButton _btnOk;
    private GButton _btnCancel;
    private GButton _btnCheck;

    public override void OnInitUIMid()
    {
        // OnCreate reads every control through this wrapper, so it must exist before OnCreate
        // runs.
        _midGuildJoinView = new MidGuildJoinView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _guildInfoView = new GuildInfoView();
        _guildInfoView.Awake(_midGuildJoinView.viewInfo);
        _listItem = new Dictionary<GComponent, CommonGuildFlagView>();
        _midGuildJoinView.inputGuildName.onChanged.Set(OnInputChanged);
        _midGuildJoinView.listInfo.itemRenderer = OnItemRender;
        _midGuildJoinView.listInfo.onClickItem.Set(OnClickItem);
        _midGuildJoinView.viewFind.onClick.Set(OnViewFindClick);
        _midGuildJoinView.checkFull.onClick.Set(OnCheckFullClick);
        _midGuildJoinView.btnFind.onClick.Set(OnClickFind);
        _midGuildJoinView.btnUpdate.onClick.Set(OnClickUpdate);
        _midGuildJoinView.btnQuickJoin.onClick.Set(OnClickQuickJoin);

        _mask = _midGuildJoinView.comCheck.GetChild("mask").asGraph;
        // Clicking the mask or cancel only hides the overlay; nothing is sent.
        _mask.onClick.Set(()=>
        {
            _midGuildJoinView.comCheck.visible = false;
        });
        _txtContent = _midGuildJoinView.comCheck.GetChild("txtContent").asTextField;
        _txtTitle = _midGuildJoinView.comCheck.GetChild("txtTitle").asTextField;
        _btnOk = _midGuildJoinView.comCheck.GetChild("btnOk").asButton;
        _btnOk.onClick.Set(OnCheckOk);
        _btnCancel = _midGuildJoinView.comCheck.GetChild("btnCancel").asButton;
        _btnCancel.onClick.Set(()=>
        {
            _midGuildJoinView.comCheck.visible = false;
        });
        _btnCheck = _midGuildJoinView.comCheck.GetChild("btnCheck").asButton;
    }
    void OnInputChanged(EventContext context)
    {
        // Only an emptied input resets the view; typing text does nothing until find is clicked.
        if (string.IsNullOrEmpty(_midGuildJoinView.inputGuildName.text))
        {
            _midGuildJoinView.cUi.selectedIndex = _defaultCuiIndex;
            Singleton<GuildModel>.Instance.ClearFindGuildData();
        }
    }
    
    void OnItemRender(int index,GObject item)
    {
        var gCom = item as GComponent;
        if(null == gCom)
            return;
        // index is in range only while numItems equals _curList.Count, which UpdateList and
        // UpdateListByEvent keep true.
        var data = _curList[index];
        ItemRender(gCom, data);
    }

    void ItemRender(GComponent gComponent, BaseGuildInfo data)
    {
        // The guild is stored on the cell so OnClickItem and OnViewFindClick can read it back. The
        // count shows members over the level's maximum from GuildHallDao, e.g. 12 members at a
        // level whose maximum is 30 gives "12/ 30".
        gComponent.data = data;
        BaseGuildData baseData = data.BaseData;
        long memberCount = baseData.GetIntValue("num");
        GuildHallDao dao = Singleton<DaoManager>.Instance.GetDao<GuildHallDao>(DBName.GuildHallDB);
        gComponent.GetChild("labGuildName").text = baseData.GetStrValue("name");
        gComponent.GetChild("labLevel").text = baseData.GetIntValue("lvl").ToString();
        gComponent.GetChild("labBuild").text = baseData.GetIntValue("degree").ToString();
        gComponent.GetChild("labCount").text = string.Format("{0}/ {1}",memberCount, 
            dao.GetMaximumByLevel((int)baseData.GetIntValue("lvl")));
        gComponent.GetChild("labActive").text = Singleton<GuildModel>.Instance
            .GetGuildActiveName((int) baseData.GetIntValue("active"));
        // The apply marker shows when GuildModel reports the player has already applied to this
        // guild id.
        gComponent.GetChild("imgApply").visible = Singleton<GuildModel>.Instance
            .IsApplyGuild((uint) baseData.GetIntValue("id"));
        if (!_listItem.ContainsKey(gComponent))
        {
            _listItem[gComponent] = new CommonGuildFlagView();
            _listItem[gComponent].Awake(gComponent.GetChild("viewFlag").asCom);
        }
        _listItem[gComponent].SetData((int) baseData.GetIntValue("flag"), (int) baseData.GetIntValue("flagc"));
        _listItem[gComponent].Show(0);
    }
    
    void OnClickItem(EventContext context)
    {
        var gCom = (context.data as GObject).asCom;
        
        _guildInfoView.SetData(gCom.data as BaseGuildInfo);
    }
    
    void OnCheckFullClick(EventContext context = null)
    {
        // With checkFull unchecked, bAll is true. The old list is cleared before the request, and
        // the reply comes back as GuildListChange.
        bool bAll = !_midGuildJoinView.checkFull.selected;
        Singleton<GuildModel>.Instance.ClearGuildListData();
        Singleton<GuildModel>.Instance.SendGetList(bAll);
    }

    void OnClickClearName(EventContext context = null)
    {
        _midGuildJoinView.inputGuildName.text = "";
        _midGuildJoinView.cUi.selectedIndex = _defaultCuiIndex;
        Singleton<GuildModel>.Instance.ClearFindGuildData();
    }
    
    void OnClickFind(EventContext context)
    {
        // The reply is raised as GuildFindGuildChange and handled by UpdateFind.
        Singleton<GuildModule>.Instance.SendGetGuildInfo(0, _midGuildJoinView.inputGuildName.text);
    }

    void OnClickUpdate(EventContext context)
    {
        // Clears the search first, then re-requests the list with the current checkFull state.
        OnClickClearName();
        OnCheckFullClick();
    }

    void OnClickQuickJoin(EventContext context)
    {
        var cdEndTime = Singleton<GuildModel>.Instance.GetQuitGuildCDEndTime();
        // While the cooldown is running, shows the remaining time and stops before the overlay
        // opens.
        if (Singleton<TimeManager>.Instance.ServerTimeSecInt < cdEndTime)
        {
            string time = Singleton<TimeManager>.Instance.GetCountdownTime((int)cdEndTime, false, false);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Guild_Tishi_46",time));
            return;
        }
        ShowCheck();
    }

    void ShowCheck()
    {
        // The checkbox is reset on every open, so QuickJoin gets true only if it is ticked this
        // time.
        _btnCheck.selected = false;
        _midGuildJoinView.comCheck.visible = true;
        _txtTitle.text = LanguageManager.Get("ToolManager_1");
        _txtContent.text = LanguageManager.Get("Guild_Tishi_48");
    }

    void OnCheckOk(EventContext context)
    {
        bool isSelect = _btnCheck.selected;
        Singleton<GuildModel>.Instance.QuickJoin(isSelect);
    }
    
    void UpdateList(object obj = null)
    {
        _curList = Singleton<GuildModel>.Instance.GetGuildList();
        // The page is chosen before a null list is replaced, so null counts as empty and selects
        // page 2.
        if (_curList != null && _curList.Count > 0)
        {
            _defaultCuiIndex = 0;
        }
        else
        {
            _defaultCuiIndex = 2;
        }
        if (null == _curList)
        {
            _curList = new List<BaseGuildInfo>();
        }
        _midGuildJoinView.listInfo.numItems = _curList.Count;
        // Auto-selects the first guild so the info panel is never left on a stale entry when
        // guilds exist.
        if (_midGuildJoinView.listInfo.numItems > 0)
        {
            _midGuildJoinView.listInfo.selectedIndex = 0;
            _guildInfoView.SetData(_curList[0]);
        }
        _midGuildJoinView.cUi.selectedIndex = _defaultCuiIndex;
    }
    
    void OnViewFindClick(EventContext context = null)
    {
        _midGuildJoinView.viewFind.selected = true;
        _guildInfoView.SetData(_midGuildJoinView.viewFind.data as BaseGuildInfo);
    }
    
    void UpdateFind(object obj = null)
    {
        // Page 1 shows the find result; viewFind is deselected until the user clicks it.
        _midGuildJoinView.cUi.selectedIndex = 1;
        _midGuildJoinView.viewFind.selected = false;
        var data = Singleton<GuildModel>.Instance.GetFindGuildData();
        ItemRender(_midGuildJoinView.viewFind, data);
    }
    
    void UpdateListByEvent(object obj = null)
    {
        // Setting numItems again re-runs the renderer, which refreshes the apply markers after the
        // apply state changes. _curList must already be set, which OnShow does through UpdateList.
        _midGuildJoinView.listInfo.numItems = _curList.Count;
        OnClickClearName();
    }
    public override void OnShow(int pageIdx, object obj = null)
    {
        // checkFull is reset before OnCheckFullClick so the request asks for all guilds.
        // UpdateList then renders the model's list as it stands, and GuildListChange refreshes it
        // when the reply comes.
        _midGuildJoinView.checkFull.selected = false;
        _guildInfoView.Show(0);
        OnCheckFullClick();
        _midGuildJoinView.cUi.selectedIndex = _defaultCuiIndex;
        _midGuildJoinView.inputGuildName.text = "";
        UpdateList();
    }

    public override void OnHide()
    {
        _guildInfoView.Hide();
    }

    public override void OnAddUIListener()
    {
        // Each listener here is removed in OnRemoveUIListener; the two methods must stay paired.
        AddListener(UIEventType.GuildFindGuildChange,UpdateFind);
        AddListener(UIEventType.GuildApplyChange,UpdateListByEvent);
        AddListener(UIEventType.GuildListChange,UpdateList);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuildFindGuildChange,UpdateFind);
        RemoveListener(UIEventType.GuildApplyChange,UpdateListByEvent);
        RemoveListener(UIEventType.GuildListChange,UpdateList);
    }
}

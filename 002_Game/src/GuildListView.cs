/*
 * Browse-only panel listing guilds with a name search, shown in a GuildInfoView. It follows the
 * same flow as the join sub-view: GuildModel supplies the list, the GuildListChange and
 * GuildFindGuildChange events drive UpdateList and UpdateFind, and cUi switches between the list
 * (0), find result (1) and empty (2) pages. It has no quick join and no apply markers. It closes
 * through the common background's close button.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using Module.Guild;

public class GuildListView : UIPanelBase
{
    MidGuildListView _uiMid;
    
    GuildInfoView _guildInfoView;
    
    List<BaseGuildInfo> _curList;

    /// <summary>
    /// Maps each list cell to one flag view, so a recycled cell keeps the flag view created on its
    /// first render.
    /// </summary>
    Dictionary<GComponent,CommonGuildFlagView> _listItem;
    /// <summary>
    /// The cUi page to return to when the search is cleared: 0 when guilds exist, 2 when the list
    /// is empty or null.
    /// </summary>
    private int _defaultCuiIndex = 0;
    private CommmonBgCom _comBg;

    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildListView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _comBg = _uiMid.comBg as CommmonBgCom;
        _comBg.SetBtnCloseFun(Hide);
        _guildInfoView = new GuildInfoView();
        _guildInfoView.Awake(_uiMid.viewInfo);
        _listItem = new Dictionary<GComponent, CommonGuildFlagView>();
        _uiMid.inputGuildName.onChanged.Set(OnInputChanged);
        _uiMid.listInfo.itemRenderer = OnItemRender;
        _uiMid.listInfo.onClickItem.Set(OnClickItem);
        _uiMid.viewFind.onClick.Set(OnViewFindClick);
        _uiMid.checkFull.onClick.Set(OnCheckFullClick);
        _uiMid.btnFind.onClick.Set(OnClickFind);
        _uiMid.btnUpdate.onClick.Set(OnClickUpdate);
    }
    void OnInputChanged(EventContext context)
    {
        if (string.IsNullOrEmpty(_uiMid.inputGuildName.text))
        {
            _uiMid.cUi.selectedIndex = _defaultCuiIndex;
            Singleton<GuildModel>.Instance.ClearFindGuildData();
        }
    }
    
    void OnItemRender(int index,GObject item)
    {
        var gCom = item as GComponent;
        if(null == gCom)
            return;
        var data = _curList[index];
        ItemRender(gCom, data);
    }

    void ItemRender(GComponent gComponent, BaseGuildInfo data)
    {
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
        // This panel never shows the apply marker, unlike the join sub-view.
        gComponent.GetChild("imgApply").visible = false;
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
        // An unchecked checkFull sends bAll as true. The list is cleared first so stale rows
        // vanish until the GuildListChange reply.
        bool bAll = !_uiMid.checkFull.selected;
        Singleton<GuildModel>.Instance.ClearGuildListData();
        Singleton<GuildModel>.Instance.SendGetList(bAll);
    }

    void OnClickClearName(EventContext context = null)
    {
        _uiMid.inputGuildName.text = "";
        _uiMid.cUi.selectedIndex = _defaultCuiIndex;
        Singleton<GuildModel>.Instance.ClearFindGuildData();
    }
    
    void OnClickFind(EventContext context)
    {
        // The result is delivered as GuildFindGuildChange to UpdateFind.
        Singleton<GuildModule>.Instance.SendGetGuildInfo(0, _uiMid.inputGuildName.text);
    }

    void OnClickUpdate(EventContext context)
    {
        OnClickClearName();
        OnCheckFullClick();
    }
    
    void UpdateList(object obj = null)
    {
        _curList = Singleton<GuildModel>.Instance.GetGuildList();
        // A null list counts as empty, so page 2 is chosen before the list is replaced by an empty
        // one.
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
        _uiMid.listInfo.numItems = _curList.Count;
        // With entries, the first is selected and shown so the info panel matches the list.
        if (_uiMid.listInfo.numItems > 0)
        {
            _uiMid.listInfo.selectedIndex = 0;
            _guildInfoView.SetData(_curList[0]);
        }
        _uiMid.cUi.selectedIndex = _defaultCuiIndex;
    }
    
    void OnViewFindClick(EventContext context = null)
    {
        _uiMid.viewFind.selected = true;
        _guildInfoView.SetData(_uiMid.viewFind.data as BaseGuildInfo);
    }
    
    void UpdateFind(object obj = null)
    {
        // Switches to the find page and renders whatever GetFindGuildData returns into viewFind.
        _uiMid.cUi.selectedIndex = 1;
        _uiMid.viewFind.selected = false;
        var data = Singleton<GuildModel>.Instance.GetFindGuildData();
        ItemRender(_uiMid.viewFind, data);
    }
    
    public override void OnShow(int pageIdx, object obj = null)
    {
        _uiMid.checkFull.selected = false;
        // Unlike the join sub-view, the info view is shown with a second argument of false.
        _guildInfoView.Show(0, false);
        OnCheckFullClick();
        _uiMid.cUi.selectedIndex = _defaultCuiIndex;
        _uiMid.inputGuildName.text = "";
        UpdateList();
    }

    public override void OnHide()
    {
        _guildInfoView.Hide();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.GuildFindGuildChange,UpdateFind);
        // Only list and find events are handled; apply changes are not listened for here.
        AddListener(UIEventType.GuildListChange,UpdateList);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuildFindGuildChange,UpdateFind);
        RemoveListener(UIEventType.GuildListChange,UpdateList);
    }
}

/*
 * Shows pending guild join requests in a virtual list. The user can accept several requests at
 * once, or refuse one from its row. ResetList turns the GuildModel apply map into
 * GuildMemberConformData entries, drops expired ones, and sets the row count; FairyGUI then calls
 * OnListRenderer for each visible row. Row clicks rebuild the selected player id list from the
 * wrappers stored per index in _itemList, and the confirm button sends that list to GuildModel.
 * ResetList runs on show and again whenever GuildMyGuildApplyChange is raised.
 */
using System.Collections.Generic;
using FairyGUI;
using LitJson;
using NetCmd;
using Module.Guild;

public class EnterConformPage : UIViewBase
{
    /// <summary>
    /// Holds only unexpired requests, in the order the apply map enumerates them; a row index
    /// equals its index in this list.
    /// </summary>
    private List<GuildMemberConformData> _applicationList;
    private List<string> _selectMembersList;
    /// <summary>
    /// Keeps the row wrapper last created for each rendered index; selection lookups go through it
    /// to get the player id.
    /// </summary>
    private Dictionary<int, EnterGuildListItem> _itemList;
    private GButton _btnConditionSet;
    private GButton _btnConform;
    private GList _playerList;

    /// <summary>
    /// 创建 实例化对象和赋值
    /// </summary>
    /// <param name="obj"></param>
    public override void OnCreate(object obj = null)
    {
        _applicationList = new List<GuildMemberConformData>();
        _selectMembersList = new List<string>();
        _itemList = new Dictionary<int, EnterGuildListItem>();

        _btnConditionSet = view.GetChild("btnConditionSet").asButton;
        _btnConform = view.GetChild("btnConform").asButton;
        _playerList = view.GetChild("PlayerList").asList;

        // itemRenderer is assigned before SetVirtual because FairyGUI's virtual mode needs a
        // renderer in place.
        _playerList.itemRenderer = OnListRenderer;
        _playerList.SetVirtual();
        _playerList.onClickItem.Set(OnPlayerListItemClick);
        _btnConform.onClick.Set(OnBtnConformClick);
        _btnConditionSet.onClick.Set(OnBtnConditionSetClick);
    }

    /// <summary>
    /// 设置特定条目
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    private void OnListRenderer(int index, GObject item)
    {
        GComponent component = item as GComponent;
        if (component != null)
        {
            // A virtual list reuses row objects, so a fresh wrapper is built on every render and
            // replaces the one stored for this index.
            EnterGuildListItem compItem = new EnterGuildListItem();
            compItem.Awake(component, this);
            _itemList[index] = compItem;
            compItem.SetData(index, _applicationList[index]);
            compItem.Show();
        }
    }

    /// <summary>
    /// 点击列表中某项
    /// </summary>
    /// <param name="context"></param>
    void OnPlayerListItemClick(EventContext context)
    {
        _selectMembersList.Clear();
        // The selection is rebuilt from scratch on every click, so deselecting a row also removes
        // its id; each selected index must have been rendered for the _itemList lookup to find it.
        foreach (int index in _playerList.GetSelection())
        {
            string playerId = _itemList[index].PlayerId;
            _selectMembersList.Add(playerId);
        }
    }

    /// <summary>
    /// 点击入驻按钮
    /// </summary>
    /// <param name="context"></param>
    void OnBtnConformClick(EventContext context)
    {
        // Passing true accepts every selected player in one call; with nothing selected, only a
        // tip is shown.
        if(_selectMembersList!=null && _selectMembersList.Count>0)
        {
            Singleton<GuildModel>.Instance.MemberApplicationHandle(_selectMembersList, true);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_30");
        }
        
    }

    /// <summary>
    /// 点击入驻条件按钮
    /// </summary>
    /// <param name="context"></param>
    void OnBtnConditionSetClick(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildSetApplicationConditionsPanel);
    }

    /// <summary>
    /// UI界面显示
    /// </summary>
    /// <param name="pageIdx"></param>
    /// <param name="obj"></param>
    public override void OnShow(int pageIdx, object obj = null)
    {
        ResetList();
    }

    /// <summary>
    /// 获取数据重新填写界面
    /// </summary>
    /// <param name="obj"></param>
    private void ResetList(object obj = null)
    {
        // The selection is cleared first because row indices are about to point at different
        // requests.
        _playerList.ClearSelection();
        _selectMembersList.Clear();
        Dictionary<string, JsonData> list = Singleton<GuildModel>.Instance.GetMyGuildApplyList();
        
        _applicationList.Clear();
        foreach (var value in list)
        {
            GuildMemberConformData conData = new GuildMemberConformData();
            conData.PlayerId = value.Key;
            // Each apply entry is a positional JSON array: 0 job, 1 level, 2 combat, 3 expire
            // time, 4 name, 5 sex, 6 hair.
            conData.Job = (int)value.Value[0];
            conData.Level = (int)value.Value[1];
            conData.Combat = (int)value.Value[2];
            conData.ExpireTime = (int)value.Value[3];
            conData.Name = value.Value[4].ToString();
            conData.Sex = (int)value.Value[5];
            conData.Hair = (int)value.Value[6];
            //对超时的申请进行查看
            if(conData.ExpireTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
            {
                // A request is kept only while its expiry is strictly after server time:
                // ExpireTime 1000 at server time 990 gives 10 and is listed, but at 1000 it gives
                // 0 and is dropped.
                _applicationList.Add(conData);
            }
        }

        SetEventListItemCountAndRefresh();
    }

    /// <summary>
    /// 传入maxRows则不让统计数初始为1
    /// </summary>
    /// <param name="maxRows">统计数</param>
    void SetEventListItemCountAndRefresh(int? maxRows = null)
    {
        // A non-null maxRows caps the row count. For example, 10 requests with maxRows 5 show 5 rows.
        if (maxRows != null)
        {
            //避免配置的统计量大于实际数据的统计量
            _playerList.numItems = _applicationList.Count > maxRows ? (int)maxRows : _applicationList.Count;
        }
        else
        {
            // ResetList passes no cap, so this branch sets the row count to every unexpired
            // request.
            _playerList.numItems = _applicationList ==null? 0:_applicationList.Count;
        }
    }

    /// <summary>
    /// 界面关闭清理
    /// </summary>
    public override void OnHide()
    {
        // Clearing _itemList drops wrappers tied to row objects; the next show rebuilds everything
        // through ResetList.
        _playerList.ClearSelection();
        _applicationList.Clear();
        _selectMembersList.Clear();
        _itemList.Clear();
    }

    public override void OnAddUIListener()
    {
        // Any change to the apply data rebuilds the whole list and resets the selection.
        AddListener(UIEventType.GuildMyGuildApplyChange, ResetList);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuildMyGuildApplyChange, ResetList);
    }

    /// <summary>
    /// 子Item上对某条玩家的拒绝申请
    /// </summary>
    /// <param name="playerId"></param>
    public void OnItemRefuseBtnClick(string playerId)
    {   
        // Refusal goes through the same handler as confirming, with false and a one-element list;
        // a null or empty id sends nothing.
        if (!string.IsNullOrEmpty(playerId))
        {
            List<string> list = new List<string>();
            list.Add(playerId);
            Singleton<GuildModel>.Instance.MemberApplicationHandle(list, false);
        }
    }
}

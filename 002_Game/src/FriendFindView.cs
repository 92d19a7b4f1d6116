/*
 * Panel with two pages switched by the cUi controller. Page 0 lists pending best-friend requests,
 * with accept-all and reject-all buttons, and page 1 searches for a player by name and lists the
 * results. Both lists are virtual: each render callback pairs a pooled GComponent with a wrapper
 * kept in a dictionary and refills it from the current data list by index. Data comes from
 * FriendModel and is re-read when FriendApplyListChange or FriendFindListChange is broadcast. Each
 * update method touches its list only while its own page is selected.
 */
using System.Collections.Generic;
using FairyGUI;
using SDK;
using LGame;
using Game;
using Module.Relation;

public class FriendFindView : UIPanelBase
{
    private MidFriendFindView _midFriendFindView;
    private List<RelationClassData> _findList;
    /// <summary>
    /// Maps each pooled request-row component to its wrapper, so a component is wrapped once and
    /// reused as the virtual list scrolls. _listItem2 does the same for search rows.
    /// </summary>
    private Dictionary<GComponent, FriendAddItem> _listItem1;
    private Dictionary<GComponent, FriendFindItem> _listItem2;
    private List<RelationClassData> _applyList;

    public override void OnInitUIMid()
    {
        _midFriendFindView = new MidFriendFindView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _findList = new List<RelationClassData>();
        _listItem1 = new Dictionary<GComponent, FriendAddItem>();
        _listItem2 = new Dictionary<GComponent, FriendFindItem>();
        _applyList = new List<RelationClassData>();
        InitBtnClose(_midFriendFindView.viewBg.GetChild("btnClose").asButton);

        InitMaskLayer();

        _midFriendFindView.btnAllYes.onClick.Set(OnBtnAllYesClick);
        _midFriendFindView.btnAllNo.onClick.Set(OnBtnAllNoClick);
        _midFriendFindView.btnBack.onClick.Set(OnBtnBackClick);
        _midFriendFindView.btnFind.onClick.Set(OnBtnFindClick);

        _midFriendFindView.listAdd.itemRenderer = OnListAddRender;
        _midFriendFindView.listAdd.SetVirtual();
        _midFriendFindView.listAdd.onClickItem.Set(OnListAddItemClick);


        _midFriendFindView.listFind.itemRenderer = OnListFindRender;
        _midFriendFindView.listFind.SetVirtual();
        _midFriendFindView.listFind.onClickItem.Set(OnListFindItemClick);
    }

    void OnBtnAllYesClick(EventContext context)
    {
        FriendModel.Instance.ApplyAllYes();
    }
    void OnBtnAllNoClick(EventContext context)
    {
        FriendModel.Instance.ApplyAllNo();
    }

    void OnBtnBackClick(EventContext context)
    {
        _midFriendFindView.cUi.selectedIndex = 0;
        UpdateApplyView();
    }


    void OnBtnFindClick(EventContext context)
    {
        // Switches to the search page first, because UpdateFindView does nothing unless page 1 is
        // selected. The model's old results are then cleared and shown as empty before the new
        // name is sent, so earlier results are not shown for the new query.
        _midFriendFindView.cUi.selectedIndex = 1;
        FriendModel.Instance.ClearFindList();
        UpdateFindView();
        FriendModule.Instance.SendFindPlayer(_midFriendFindView.inputFindName.text);
    }

    void OnListAddRender(int index, GObject item)
    {
        GComponent comItem = item as GComponent;
        if (comItem != null)
        {
            // A component seen for the first time gets a FriendAddItem wrapper and is passed to
            // Awake. Later renders reuse that wrapper and only call SetData and Show.
            if (!_listItem1.ContainsKey(comItem))
            {
                _listItem1.Add(comItem, new FriendAddItem());
                _listItem1[comItem].Awake(comItem, null, null);
            }
            // The index stays inside _applyList because numItems was set from its Count.
            _listItem1[comItem].SetData(_applyList[index]);
            _listItem1[comItem].Show();
        }
    }

    void OnListAddItemClick(EventContext context)
    {
    }

    void OnListFindRender(int index, GObject item)
    {
        GComponent comItem = item as GComponent;
        if (comItem != null)
        {
            if (!_listItem2.ContainsKey(comItem))
            {
                _listItem2.Add(comItem, new FriendFindItem());
                _listItem2[comItem].Awake(comItem, null, null);
            }
            _listItem2[comItem].SetData(_findList[index]);
            _listItem2[comItem].Show();

        }
    }

    void OnListFindItemClick(EventContext context)
    {
    }


    /// <summary>
    /// Called directly and as an event handler. Only while page 0 is selected does it re-fetch the
    /// request list and set numItems, which re-renders the rows.
    /// </summary>
    void UpdateApplyView(object obj = null)
    {
        if (_midFriendFindView.cUi.selectedIndex == 0)
        {
            _applyList = FriendModel.Instance.GetApplyList();
            if (_applyList != null)
            {
                _midFriendFindView.listAdd.numItems = _applyList.Count;
            }
        }
    }

    void UpdateFindView(object obj = null)
    {
        if (_midFriendFindView.cUi.selectedIndex == 1)
        {

            _findList = FriendModel.Instance.GetFindList();
            if (_findList != null)
            {
                _midFriendFindView.listFind.numItems = _findList.Count;
                // The empty-result tip shows only when the search returned zero players.
                _midFriendFindView.labTishi.visible = _findList.Count == 0;
            }
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Each time the panel opens, it returns to the request page with an empty search box.
        _midFriendFindView.cUi.selectedIndex = 0;
        _midFriendFindView.inputFindName.text = "";
        UpdateApplyView();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void OnAddUIListener()
    {
        // Each listener added here has a matching removal in OnRemoveUIListener.
        AddListener(UIEventType.FriendFindListChange, UpdateFindView);
        AddListener(UIEventType.FriendApplyListChange, UpdateApplyView);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.FriendFindListChange, UpdateFindView);
        RemoveListener(UIEventType.FriendApplyListChange, UpdateApplyView);
    }

}

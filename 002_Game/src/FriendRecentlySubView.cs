/*
 * Sub-page of the friend panel whose one virtual list shows either recent best friends (cUi page
 * 0) or strangers (page 1). It keeps a single highlighted row and sends that row's player out
 * through FriendSelectPlayer broadcasts. A player to focus can arrive through OnShow or
 * ShowSomeOne; best-friend status chooses the page, and the matching row is selected when it
 * renders. Highlight state lives in _oldItem, the component whose cSelect controller is at 1, and
 * in _curSelectName, which re-selects the same player after a refresh because virtual rows are
 * recycled.
 */
using System.Collections.Generic;
using FairyGUI;
using LGame;
using SDK;
using Game;
using Module.Relation;

//最近密友
public class FriendRecentlySubView : UISubViewBase
{
    private MidFriendRecentlySubView _midFriendRecentlySubView;
    List<RelationClassData> _curList = new List<RelationClassData>();
    /// <summary>
    /// Player to focus on the next render. It is cleared once its row is found, so its broadcast
    /// fires only once.
    /// </summary>
    private RelationClassData _relationClassData;
    private GComponent _oldItem;
    /// <summary>
    /// Name of the player to re-highlight whenever that player's row is rendered again.
    /// </summary>
    private string _curSelectName;
    /// <summary>
    /// Server time in seconds of the last stranger-info request. It limits that request to at most
    /// once per 60 seconds across shows.
    /// </summary>
    private int _lastReqTime;
    public override void OnInitUIMid()
    {
        _midFriendRecentlySubView = new MidFriendRecentlySubView(view);
    }
    public override void OnCreate(object obj = null)
    {
        _midFriendRecentlySubView.cUi.onChanged.Set(ChangePage);
        _midFriendRecentlySubView.btnAdd.onClick.Set(OnBtnAddClick);
        _midFriendRecentlySubView.listInfo.itemRenderer = OnItemRender;
        _midFriendRecentlySubView.listInfo.SetVirtual();
        _midFriendRecentlySubView.listInfo.onClickItem.Set(OnListInfoClick);

        if (MonoSingleton<SDKManager>.Instance.IsIOSAudit())
        {
            _midFriendRecentlySubView.cType.selectedIndex = 1;
        }
    }


    /// <summary>
    /// Moves the single highlight: the previous row's cSelect goes to 0 and the new row's to 1.
    /// Passing null only clears it.
    /// </summary>
    private void SetSelectTree(GComponent item)
    {
        if (_oldItem != null)
        {
            _oldItem.GetController("cSelect").selectedIndex = 0;
        }

        _oldItem = item;
        if (_oldItem != null)
        {
            _oldItem.GetController("cSelect").selectedIndex = 1;
        }
    }

    public override void OnShow(int pageType, object obj)
    {
        // Example: with the last request at 1000 s, a show at 1050 s gives 50, so no request is
        // sent. A show at 1061 s gives 61, so the request is sent and 1061 is stored.
        if(TimeManager.Instance.ServerTimeSecInt - _lastReqTime > 60)
        {
            FriendModule.Instance.ReqAllStrangersInfo();
            _lastReqTime = TimeManager.Instance.ServerTimeSecInt;
        }
        _relationClassData = null;
        _curSelectName = null;
        // A player passed in chooses the tab. A best friend, matched by id or by name, goes to
        // page 0, and anyone else goes to page 1. The row itself is highlighted later in
        // OnItemRender.
        if (obj != null)
        {
            RelationClassData relationData = obj as RelationClassData;
            if (FriendModel.Instance.IsBestFriendById(relationData.PlayerId) ||
                FriendModel.Instance.IsBestFriend(relationData.PlayerName))
            {
                _midFriendRecentlySubView.cUi.selectedIndex = 0;
            }
            else
            {
                _midFriendRecentlySubView.cUi.selectedIndex = 1;
            }

            _relationClassData = relationData;
        }

        // Clears any highlight left from the previous show before the list is rebuilt.
        SetSelectTree(null); //选择不可见的页签时处理
        UpdateView();
    }

    void OnItemRender(int index, GObject item)
    {
        GComponent comItem = item.asCom;
        // Stores the record on the component so the click, refresh and red-dot handlers can read
        // it back.
        comItem.data = _curList[index];
        // The pending focus player is matched by id, then highlighted and broadcast once. A match
        // by _curSelectName further down only restores the highlight, with no broadcast.
        if (_relationClassData != null && _relationClassData.PlayerId == _curList[index].PlayerId)
        {
            SetSelectTree(comItem);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendSelectPlayer, _relationClassData);
            _relationClassData = null;
        }

        FriendModel.Instance.SetItemRender(comItem, _curList[index]);

        if (_curList[index].PlayerName == _curSelectName)
        {
            SetSelectTree(comItem);
        }
    }

    void ChangePage()
    {
        UpdateView();
    }

    /// <summary>
    /// Reads the list for the current page. A null list shows zero rows.
    /// </summary>
    void UpdateView()
    {
        if (_midFriendRecentlySubView.cUi.selectedIndex == 0)
        {
            _curList = FriendModel.Instance.GetRecentlyList();
        }
        else if (_midFriendRecentlySubView.cUi.selectedIndex == 1)
        {
            _curList = FriendModel.Instance.GetStrangerList();
        }

        _midFriendRecentlySubView.listInfo.numItems = _curList?.Count ?? 0;
    }

    /// <summary>
    /// Runs on FriendRecentlyListChange while page 0 is shown. It reloads the list, then records
    /// the highlighted player's name so later renders of that player's row stay highlighted.
    /// </summary>
    void UpdateRecently(object obj = null)
    {
        if (_midFriendRecentlySubView.cUi.selectedIndex == 0)
        {
            _curList = FriendModel.Instance.GetRecentlyList();
            if (_curList != null)
            {
                _midFriendRecentlySubView.listInfo.numItems = _curList.Count;
            }
            if (_oldItem != null)
            {
                RelationClassData relationData = _oldItem.data as RelationClassData;
                if (relationData != null)
                {
                    _curSelectName = relationData.PlayerName;
                }
            }
        }
    }

    void UpdateStranger(object obj = null)
    {
        if (_midFriendRecentlySubView.cUi.selectedIndex == 1)
        {
            _curList = FriendModel.Instance.GetStrangerList();
            _midFriendRecentlySubView.listInfo.numItems = _curList?.Count ?? 0;
            if (_oldItem != null)
            {
                RelationClassData relationData = _oldItem.data as RelationClassData;
                if (relationData != null)
                {
                    _curSelectName = relationData.PlayerName;
                }
            }
            // Scans the new stranger list for the selected name. If the player is not found, or
            // the list is empty or null, FriendSelectPlayer is broadcast with null.
            bool needClear = true;
            if (_curList != null && _curList.Count > 0)
            {
                for (int i = 0; i < _curList.Count; i++)
                {
                    if (_curList[i].PlayerName == _curSelectName)
                    {
                        needClear = false;
                    }
                }
            }

            if (needClear)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendSelectPlayer, null);
            }
        }
    }

    void OnBtnAddClick(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FriendFindView);
    }

    /// <summary>
    /// The clicked row arrives in context.data. Its record, set in OnItemRender, is broadcast as
    /// the selected player.
    /// </summary>
    void OnListInfoClick(EventContext context)
    {
        GComponent item = context.data as GComponent;
        if (item != null)
        {
            SetSelectTree(item);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendSelectPlayer, item.data);
        }
    }

    /// <summary>
    /// Focuses a player while the page is already shown. Null resets to the recent tab. Otherwise
    /// the tab follows best-friend status, and both the pending focus and the name are set, so the
    /// row highlights and broadcasts when it renders.
    /// </summary>
    public void ShowSomeOne(RelationClassData relationData)
    {
        _relationClassData = relationData;
        if (relationData == null)
        {
            _midFriendRecentlySubView.cUi.selectedIndex = 0;
            UpdateView();
            return;
        }

        if (FriendModel.Instance.IsBestFriendById(relationData.PlayerId) ||
            FriendModel.Instance.IsBestFriend(relationData.PlayerName))
        {
            _midFriendRecentlySubView.cUi.selectedIndex = 0;
        }
        else
        {
            _midFriendRecentlySubView.cUi.selectedIndex = 1;
        }

        _curSelectName = relationData.PlayerName;
        UpdateView();
    }

    /// <summary>
    /// On FriendRedChange, only the highlighted row is re-rendered with its stored record.
    /// </summary>
    public void UpdateRed(object obj = null)
    {
        if (_oldItem != null)
        {
            RelationClassData relationData = _oldItem.data as RelationClassData;
            if (relationData != null)
            {
                FriendModel.Instance.SetItemRender(_oldItem, relationData);
            }
        }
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
        AddListener(UIEventType.FriendRecentlyListChange, UpdateRecently);
        AddListener(UIEventType.FriendStrangerListChange, UpdateStranger);
        AddListener(UIEventType.FriendRedChange, UpdateRed);
        // Binds red dots to the two tabs and the add button with the ids shown. The same three
        // widgets are unbound in OnRemoveUIListener.
        RedManager.Instance.AddObjectBind(_midFriendRecentlySubView.btnTab1, 14, 0, 0);
        RedManager.Instance.AddObjectBind(_midFriendRecentlySubView.btnTab2, 15, 0, 0);
        RedManager.Instance.AddObjectBind(_midFriendRecentlySubView.btnAdd, 16, 0, 0);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.FriendRecentlyListChange, UpdateRecently);
        RemoveListener(UIEventType.FriendStrangerListChange, UpdateStranger);
        RemoveListener(UIEventType.FriendRedChange, UpdateRed);
        RedManager.Instance.RemoveObjectBind(_midFriendRecentlySubView.btnTab1);
        RedManager.Instance.RemoveObjectBind(_midFriendRecentlySubView.btnTab2);
        RedManager.Instance.RemoveObjectBind(_midFriendRecentlySubView.btnAdd);
    }

}

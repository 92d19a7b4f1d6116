/*
 * Shows the best-friend page as a two-level tree, with one expandable header per friend group and
 * friend entries under it, and a separate virtual list for name search results. _selectTypes keeps
 * each group's expanded state between rebuilds, because UpdateView clears the tree and rebuilds it
 * from FriendModel whenever the friend or black lists change. The tree's renderer records which
 * node each reused component is showing in _dictTreeItem, and the click handler uses that map to
 * tell a group header from a friend. Selecting a friend, in the tree or in the search results,
 * broadcasts FriendSelectPlayer for other views to act on. The cUi controller switches between
 * tree mode (0) and search mode (1).
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using Game;
using Module.Relation;

public class FriendBestFriendSubView : UISubViewBase
{
    private MidFriendBestFriendSubView              _midFriendBestFriendSubView;
    /// <summary>
    /// Expanded flag per relation type. InitList reads it when it builds the group headers, and
    /// header clicks flip it, so a flipped flag takes effect at the next rebuild.
    /// </summary>
    private Dictionary<FriendRelationType, bool>    _selectTypes;
    private GComponent                              _oldItem;
    /// <summary>
    /// Tree items are pooled components, so this maps the component currently on screen to the node
    /// it was last rendered for, not to a fixed node.
    /// </summary>
    private Dictionary<GComponent, GTreeNode>       _dictTreeItem;
    private List<RelationClassData>                 _curFindList;
    /// <summary>
    /// List index of the last friend picked. A header click restores it so the header does not stay
    /// selected.
    /// </summary>
    private int                                     _oldSelectIdx;
    public override void OnInitUIMid()
    {
        _midFriendBestFriendSubView = new MidFriendBestFriendSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        // _selectTypes is built here and then replaced by InitSelect a few lines below.
        _dictTreeItem = new Dictionary<GComponent, GTreeNode>();
        _selectTypes = new Dictionary<FriendRelationType, bool>();
        _midFriendBestFriendSubView.btnFind.onClick.Set(OnClickFind);
        _midFriendBestFriendSubView.btnAdd.onClick.Set(OnClickAdd);
        _midFriendBestFriendSubView.inputName.onChanged.Set(OnNameChanged);
        _midFriendBestFriendSubView.listInfo.asTree.treeNodeRender = OnListInfoRender;
        _midFriendBestFriendSubView.listInfo.onClickItem.Set(OnClickListInfoItem);
        _midFriendBestFriendSubView.listInfoFind.itemRenderer =  OnListInfoFindRender;
        _midFriendBestFriendSubView.listInfoFind.SetVirtual();
        _midFriendBestFriendSubView.listInfoFind.onClickItem.Set(OnListInfoFindItemClick);
        InitSelect();
        InitList();
    }

    private void InitList()
    {
        // Adds only the group header nodes; UpdateView adds the friend child nodes afterwards.
        List<FriendGroupData> groups = Singleton<FriendModel>.Instance.GetFriendGroup();
        foreach (var group in groups)
        {
            GTreeNode treeNode = new GTreeNode(true);
            treeNode.data = group;
            if (_selectTypes.TryGetValue(group.Type,out var ret) && ret)
            {
                treeNode.expanded = true;   
            }
            else
            {
                treeNode.expanded = false;
            }
            _midFriendBestFriendSubView.listInfo.asTree.rootNode.AddChild(treeNode);
        }
    }

    private void ClearTree()
    {
        var groups = Singleton<FriendModel>.Instance.GetFriendGroup();
        foreach (var group in groups)
        {
            // Header nodes are assumed to sit in the same order as the groups returned by
            // FriendModel, so a group's list index is also its child index under the root.
            GTreeNode treeNode = _midFriendBestFriendSubView.listInfo.asTree.rootNode.GetChildAt(groups.IndexOf(group));
            int childCount = treeNode.numChildren;
            if (childCount > 0)
            {
                // RemoveChildren takes an inclusive start and end index, hence count - 1; a header
                // with no children is skipped.
                treeNode.RemoveChildren(0, childCount - 1);
            }
        }

        _midFriendBestFriendSubView.listInfo.asTree.rootNode.RemoveChildren(0,
            _midFriendBestFriendSubView.listInfo.asTree.rootNode.numChildren - 1);
    }

    private void OnClickListInfoItem(EventContext context)
    {
        var item = context.data as GComponent;
        if (item == null || !_dictTreeItem.ContainsKey(item))
        {
            return;
        }

        var treeNode = _dictTreeItem[item];
        // A header is recognised as FriendGroupData with IsParent set. Any other node data goes to
        // the friend branch and is broadcast as is.
        if (treeNode.data is FriendGroupData {IsParent: true} data)
        {
            // Only types already in _selectTypes are toggled. After InitSelect that is only
            // BestFriend, so clicks on other headers change no flag.
            if (_selectTypes.ContainsKey(data.Type))
            {
                if (_selectTypes[data.Type])
                {
                    _selectTypes[data.Type] = false;
                }
                else
                {
                    _selectTypes[data.Type] = true;
                }
            }
            _midFriendBestFriendSubView.listInfo.selectedIndex = _oldSelectIdx;
        }
        else
        {
            // The index is read before SetSelectTree so that a later header click can restore this
            // friend as the selection.
            _oldSelectIdx = _midFriendBestFriendSubView.listInfo.selectedIndex;
            SetSelectTree(item);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendSelectPlayer, treeNode.data);
        }
    }

    private void OnListInfoFindRender(int index, GObject item)
    {
        var com = item as GComponent;
        if (com != null)
        {
            // Each search row's data is set to its RelationClassData, and the click handler below
            // broadcasts that value.
            var data = _curFindList[index];
            com.data = data;
            Singleton<FriendModel>.Instance.SetItemRender(com, data);
        }
    }

    private void OnListInfoFindItemClick(EventContext context)
    {
        var item = context.data as GComponent;
        if (item != null)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FriendSelectPlayer, item.data);
        }
    }

    private void InitSelect()
    {
        // Resets expansion so that only the BestFriend group starts open; OnShow calls this each
        // time the page is shown.
        _selectTypes = new Dictionary<FriendRelationType, bool>
        {  
            {FriendRelationType.BestFriend,true}
        };
    }
    private void SetSelectTree(GComponent item)
    {
        // Turns the old item's cSelect controller back to 0 before turning the new one to 1, so at
        // most one highlighted item is tracked. Passing null only clears it.
        if (_oldItem != null)
        {
            var co = _oldItem.GetController("cSelect");
            co.selectedIndex = 0;
        }
        _oldItem = item;
        
        if(_oldItem != null)
        {
            var co = _oldItem.GetController("cSelect");
            co.selectedIndex = 1;
        }
        
    }
    /// <summary>
    /// Full rebuild: clear the tree, add headers, then add friends. The friend lists are indexed by
    /// group position, so GetFriendList must return one list per group in the same order.
    /// </summary>
    private void UpdateView()
    {
        ClearTree();
        InitList();
        var groups = Singleton<FriendModel>.Instance.GetFriendGroup();
        var ret = Singleton<FriendModel>.Instance.GetFriendList();
        foreach (var group in groups)
        {
            int idx = groups.IndexOf(group);
            GTreeNode treeNode = _midFriendBestFriendSubView.listInfo.asTree.rootNode.GetChildAt(groups.IndexOf(group));
            var re = ret[idx];
            foreach (var d in re)
            {
                GTreeNode childNode = new GTreeNode(false);
                childNode.data = d;
                treeNode.AddChild(childNode);
            }
        }
    }
    private void OnListInfoRender(GTreeNode node, GComponent obj)
    {
        // The same component can be rendered for different nodes as the tree scrolls or expands,
        // so the map entry is overwritten rather than added twice.
        if (_dictTreeItem.ContainsKey(obj))
        {
            _dictTreeItem[obj] = node;
        }
        else
        {
            _dictTreeItem.Add(obj,node);
        }
        if (node.data is FriendGroupData data)
        {
            if (data.IsParent)
            {
                
                obj.GetController("cUi").selectedIndex = 0;
                obj.GetChild("labListTitle").text = data.Name;
                // Header count reads current/max for the group's type, for example 12/50.
                obj.GetChild("labListCount").text =
                    $"{Singleton<FriendModel>.Instance.GetCount(data.Type)}/{Singleton<FriendModel>.Instance.GetMaxCount(data.Type)}";   
                // Headers and friend rows have different heights (86 and 136), set per render
                // because the components are reused across both kinds.
                obj.height = 86;
                return;
            }
        }

        // Any node that is not a parent group header falls through to the friend row layout.
        obj.GetController("cUi").selectedIndex = 1;
        obj.data = node.data;
        
        if (node.data is RelationClassData relation)
        {
           Singleton<FriendModel>.Instance.SetItemRender(obj, relation);
        }
        obj.height = 136;
    }

    private void OnNameChanged(EventContext context)
    {
        var name = _midFriendBestFriendSubView.inputName.text;
        // Non-empty text fills the search list from the client-side lookup and switches to search
        // mode. Clearing the text empties the list and goes back to the tree.
        if (!string.IsNullOrEmpty(name))
        {
            _curFindList = Singleton<FriendModel>.Instance.GetClientFindList(name);
            _midFriendBestFriendSubView.listInfoFind.numItems = _curFindList.Count;
            _midFriendBestFriendSubView.cUi.selectedIndex = 1;
        }
        else
        {
            _midFriendBestFriendSubView.listInfoFind.numItems = 0;
            _midFriendBestFriendSubView.cUi.selectedIndex = 0;
        }
    }

    private void OnClickAdd(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FriendFindView);
    }
    
    /// <summary>
    /// The find button is hooked up, but this handler does nothing.
    /// </summary>
    private void OnClickFind(EventContext context)
    {
        
    }

    private void UpdateRed(object obj = null)
    {
        // Re-renders only the currently selected friend row, so its red-dot state updates without
        // a full rebuild.
        if (_oldItem != null)
        {
            var dt = _oldItem.data as RelationClassData;
            if (dt != null)
            {
                Singleton<FriendModel>.Instance.SetItemRender(_oldItem, dt);
            }
        }
    }
    /// <summary>
    /// Each show resets expansion and selection and then rebuilds the tree from current model data.
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        InitSelect();
        SetSelectTree(null);
        UpdateView();
    }

    private void UpdateTree(object obj = null)
    {
        // List changes rebuild the tree only in tree mode; during a search the tree is not
        // refreshed until the next OnShow or list event.
        if (_midFriendBestFriendSubView.cUi.selectedIndex == 0)
        {
            UpdateView();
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
        AddListener(UIEventType.FriendBestFriendListChange, UpdateTree);
        AddListener(UIEventType.FriendBlackListChange, UpdateTree);
        AddListener(UIEventType.FriendRedChange, UpdateRed);
        // Binds the add button to the friend-add red-dot trigger; the binding is removed in
        // OnRemoveUIListener.
        Singleton<RedManager>.Instance.AddObjectBind(_midFriendBestFriendSubView.btnAdd, RedTrigger.Friend_Add_Red);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.FriendBestFriendListChange, UpdateTree);
        RemoveListener(UIEventType.FriendBlackListChange, UpdateTree);
        RemoveListener(UIEventType.FriendRedChange, UpdateRed);
        Singleton<RedManager>.Instance.RemoveObjectBind(_midFriendBestFriendSubView.btnAdd);
    }
}

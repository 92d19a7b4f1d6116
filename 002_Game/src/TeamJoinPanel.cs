/*
 * Runs a panel for browsing and creating teams. A left tree lists play types grouped by kind, and
 * a right virtual list shows the teams of the selected type. OnCreate wires the handlers and
 * builds the top-level kind nodes once through InitList. OnShow takes an optional int type index,
 * requests fresh lists and redraws through UpdateView; UpdateView and UpdateTeamList run again on
 * the TeamAllListChange and TeamOneListChange events. _targetIdx is the shared state: tree clicks
 * change it, and every request, label, level lookup and list render reads it.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Module.Team;

public class TeamJoinPanel : UIPanelBase
{
    private MidTeamJoinPanel _uiMid;

    private int _targetIdx; // 选中菜单的玩法类型

    /// <summary>
    /// Maps each rendered tree component to the node it currently shows. Components are reused, so
    /// OnTreeTypeRender overwrites entries, and onTreeTypeItemClick reads this map to find the
    /// clicked node's TeamMeta.
    /// </summary>
    private Dictionary<GComponent, GTreeNode> _listTreeItem;
    /// <summary>
    /// Holds one TeamJoinItem wrapper per pooled list component, created on first render and reused
    /// for later rows.
    /// </summary>
    private Dictionary<GComponent, TeamJoinItem> _listTeamItem;

    private GComponent _oldItem; // 选中菜单玩法类型的组件

    private CommmonBgCom _commmonBgCom;
    private GTextInput _inputNum;

    /// <summary>
    /// Tree selectedIndex of the last leaf clicked, used to restore the selection when a kind
    /// (parent) node is clicked.
    /// </summary>
    private int _oldSelectIdx;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTeamJoinPanel(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commmonBgCom = _uiMid.bgView.asCom as CommmonBgCom;
        _commmonBgCom.Init(this, "");

        _inputNum = _uiMid.numControlCom.GetChild("inputNum").asTextInput;

        _uiMid.btnUpdate.onClick.Set(OnBtnUpdateClick);
        _uiMid.btnCreate.onClick.Set(OnBtnCreateClick);
        _uiMid.numControlCom.GetChild("btnSub").asButton.onClick.Add(OnBtnSubClick);
        _uiMid.numControlCom.GetChild("btnAdd").asButton.onClick.Add(OnBtnAddClick);

        _uiMid.numControlCom.GetChild("inputNum").asTextInput.onFocusOut.Add(OnFocusOutInputNum);

        // The sub, add and focus-out handlers and OnBtnCreateClick all parse this text with
        // int.Parse.
        _inputNum.text = "1";


        _uiMid.treeType.treeNodeRender = OnTreeTypeRender;
        _uiMid.treeType.onClickItem.Set(onTreeTypeItemClick);

        _uiMid.listTeams.itemRenderer = OnListTeamsRender;
        // In virtual mode only visible rows get components, so OnListTeamsRender runs per visible
        // index on reused components.
        _uiMid.listTeams.SetVirtual();

        _listTreeItem = new Dictionary<GComponent, GTreeNode>();
        _listTeamItem = new Dictionary<GComponent, TeamJoinItem>();

        InitList();

        // Type 0 is the default; OnShow replaces it only when given an int.
        _targetIdx = 0; // 重置为显示全部类型
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // A null or non-int argument keeps the previous _targetIdx.
        if (obj != null && obj is int)
        {
            int idx = (int)obj;
            _targetIdx = idx;
        }
        // Requests the target list and the first page of teams, then redraws from what the model
        // holds now; the event listeners redraw again when the lists change.
        OnBtnUpdateClick(null);
        UpdateView(null);
    }

    private void OnBtnUpdateClick(EventContext context)
    {
        Singleton<TeamModel>.Instance.SendGetTargetList();
        // Passes true here, where the load-more request in OnListTeamsRender passes false.
        Singleton<TeamModel>.Instance.SendGetTeamList(_targetIdx, true);
    }
    private void OnBtnCreateClick(EventContext context)
    {
        // Creation stops here if TeamModel disallows a team operation.
        if (!Singleton<TeamModel>.Instance.CheckTeamOptAllow())
        {
            return;
        }
        int isAutoApply = 1; // 0 需要确认  1 自动
        if (_uiMid.checkAutoAgree.GetController("button").selectedIndex == 0) // 0-2，这里0是on，1是off
        {
            isAutoApply = 0;
        }
        // Stays false in this panel.
        bool isStartMatch = false;

        // 先设置默认需要密码开关
        string passward = _uiMid.inputPassward.text;
        if (_uiMid.checkPassward.GetController("button").selectedIndex == 0) // 0-2，这里0是on，1是off
        {
            passward = ""; // 置空，不需要密码进入
        }

        // The auto-accept flag is sent as a bool, and the input text is parsed as the int
        // argument.
        Singleton<TeamModule>.Instance.SendCreateTeam(_targetIdx, int.Parse(_inputNum.text), isAutoApply == 1, isStartMatch, passward);
    }
    private void OnBtnSubClick(EventContext context)
    {
        // Clamps at 1: "1" becomes 0, then Mathf.Max gives 1.
        int memberCount = int.Parse(_inputNum.text) - 1;
        memberCount = Mathf.Max(1, memberCount); // 创建队伍默认入队人数,注意不要设置为null，不然进队后拿数据显示null报错
        _inputNum.text = memberCount.ToString();
    }
    private void OnBtnAddClick(EventContext context)
    {
        // Has no upper bound.
        _inputNum.text = (int.Parse(_inputNum.text) + 1).ToString();
    }
    private void OnFocusOutInputNum(EventContext context)
    {

        int cfgLevel;
        // Enforces a minimum from config for the current type. For the tower type it is the
        // LimitLevel of the current season stage's BloodDupId duplicate; otherwise it is
        // task.Level. Example: Level 30 turns "25" into "30" and leaves "40" as it is.
        TeamMeta task = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, _targetIdx) as TeamMeta;
        if (task.DungeonValue == EnumTeamType.DungeonTower)  // 猎场
        {
            int curDupId = Singleton<SeasonModel>.Instance.GetCurStageMeta().BloodDupId;
            DuplicateMeta dupCfg = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, curDupId) as DuplicateMeta;
            cfgLevel = dupCfg.LimitLevel;
        }
        else
        {
            cfgLevel = task.Level;
        }
        _inputNum.text = Mathf.Max(cfgLevel, int.Parse(_inputNum.text)).ToString();
    }

    // left：菜单
    private void OnTreeTypeRender(GTreeNode node, GComponent obj)
    {
        // TryAdd fails when a reused component is rendered for a different node, so the entry is
        // overwritten.
        if (!_listTreeItem.TryAdd(obj, node))
        {
            _listTreeItem[obj] = node;
        }

        TeamMeta task = node.data as TeamMeta;
        if (task != null)
        {
            // Kind rows use cUi 0. Leaf rows use cUi 1 and also get a selection highlight.
            if (task.IsParent == true)
            {
                obj.GetController("cUi").selectedIndex = 0;
            }
            else
            {
                obj.GetController("cUi").selectedIndex = 1;

                if (task.Idx == _targetIdx)
                {
                    obj.GetController("cSelect").selectedIndex = 1;
                    // After opening, _oldItem is null (OnHide clears it), so the first render of
                    // the selected leaf records it as the highlighted item.
                    if (_oldItem == null)
                    {
                        SetSelectTree(obj);
                    }
                }
                else
                {
                    obj.GetController("cSelect").selectedIndex = 0;
                }
            }
            // Computes the level with the same rule as OnFocusOutInputNum.
            int cfgLevel;
            if (task.DungeonValue == EnumTeamType.DungeonTower)  // 猎场
            {
                int curDupId = Singleton<SeasonModel>.Instance.GetCurStageMeta().BloodDupId;
                DuplicateMeta dupCfg = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, curDupId) as DuplicateMeta;
                cfgLevel = dupCfg.LimitLevel;
            }
            else
            {
                cfgLevel = task.Level;
            }

            obj.GetChild("labTittleName").text = task.KindName;
            obj.GetChild("labName").text = task.TypeName;
            obj.GetChild("labLevel").text = "Lv." + cfgLevel.ToString();

            int teamCount = Singleton<TeamModel>.Instance.GetTeamCount(task.Idx);
            obj.GetChild("labCount").text = LanguageManager.GetFormat("TeamUi_20", teamCount.ToString());
        }
    }

    /// <summary>
    /// Moves the highlight: clears cSelect on the previous item and sets it on the new one. Passing
    /// null only clears it.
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

    private void onTreeTypeItemClick(EventContext context)
    {
        GComponent obj = context.data as GComponent;

        if (obj != null && _listTreeItem.TryGetValue(obj, out GTreeNode node))
        {
            TeamMeta task = node.data as TeamMeta;
            if (task != null)
            {
                // Clicks on kind nodes revert the tree selection and change nothing else.
                if (task.IsParent == true)
                {
                    _uiMid.treeType.selectedIndex = _oldSelectIdx;
                    return;
                }

                _oldSelectIdx = _uiMid.treeType.selectedIndex;

                _targetIdx = task.Idx;

                // Resets the number input to the type's level, using the same tower/non-tower
                // rule.
                if (task.DungeonValue == EnumTeamType.DungeonTower)  // 猎场
                {
                    int curDupId = Singleton<SeasonModel>.Instance.GetCurStageMeta().BloodDupId;
                    DuplicateMeta dupCfg = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, curDupId) as DuplicateMeta;
                    _inputNum.text = dupCfg.LimitLevel.ToString();
                }
                else
                {
                    _inputNum.text = task.Level.ToString();
                }

                SetSelectTree(obj);
                Singleton<TeamModel>.Instance.SendGetTeamList(_targetIdx, true);
                // Redraws the right side at once from current model data; TeamOneListChange
                // refreshes it again later.
                UpdateTeamList();
            }
        }
    }

    private void UpdateTeamList(object obj = null) // right：队伍列表
    {
        _uiMid.labTitle.text = Singleton<TeamModel>.Instance.GetCfgName(_targetIdx);
        // 队伍
        _uiMid.labNameLevel.text = LanguageManager.GetFormat("TeamUi_21", Singleton<TeamModel>.Instance.GetCfgLevel(_targetIdx), Singleton<TeamModel>.Instance.GetTeamCount(_targetIdx).ToString());

        // The row count is taken from this dictionary, and OnListTeamsRender looks rows up by list
        // index, so keys are read as 0..Count-1. A null result shows an empty list.
        Dictionary<int, TeamSampleInfo> teams = Singleton<TeamModel>.Instance.GetSomeTypeTeams();
        if (teams != null)
        {
            _uiMid.listTeams.numItems = teams.Count;
        }
        else
        {
            _uiMid.listTeams.numItems = 0;
        }
    }

    private void OnListTeamsRender(int index, GObject item)
    {
        GComponent com = item as GComponent;
        if (com != null)
        {
            if (!_listTeamItem.ContainsKey(com))
            {
                TeamJoinItem hlItem = new TeamJoinItem();
                hlItem.Awake(com);

                _listTeamItem.Add(com, hlItem);
            }

            // For type 0 the row is read with teams[index] directly. Other types use TryGetValue
            // and leave the row unset when the index is missing.
            if (_targetIdx == 0) 
            {
                Dictionary<int, TeamSampleInfo> teams = Singleton<TeamModel>.Instance.GetSomeTypeTeams();

                _listTeamItem[com].SetData(teams[index]);
                _listTeamItem[com].Show();
                return;
            }

            Dictionary<int, TeamSampleInfo> typeTeams = Singleton<TeamModel>.Instance.GetSomeTypeTeams();
            if (typeTeams != null && typeTeams.TryGetValue(index, out TeamSampleInfo teamSampleInfo))
            {
                _listTeamItem[com].SetData(teamSampleInfo);
                _listTeamItem[com].Show();
            }

            if (typeTeams != null)
            {
                // Rendering the last row asks for the next page with the false flag. For example,
                // with Count 10, index 9 triggers it.
                if (index >= typeTeams.Count - 1)
                {
                    Singleton<TeamModel>.Instance.SendGetTeamList(_targetIdx, false); // 下拉刷新
                }
            }
        }
    }

    private void InitList()
    {
        // Builds only the top-level kind nodes as folders; UpdateView adds their children on each
        // refresh.
        _uiMid.treeType.rootNode.RemoveChildren();
        Singleton<TeamModel>.Instance.GetTitleCfg(out List<TeamMeta> teams, out Dictionary<string, List<TeamMeta>> teamKind);
        for (int j = 0; j < teams.Count; j++)
        {
            GTreeNode kindNode = new GTreeNode(true);
            kindNode.data = teams[j];
            _uiMid.treeType.rootNode.AddChild(kindNode);
        }
    }

    private void UpdateView(object obj = null)
    {
        // Updates the right side first, then rebuilds the leaves of the tree.
        UpdateTeamList(); // right 队伍列表

        // 刷新菜单，菜单项目和队伍数量可能发生改变
        ClearTree(); // left 菜单

        Singleton<TeamModel>.Instance.GetTitleCfg(out List<TeamMeta> teams, out Dictionary<string, List<TeamMeta>> teamKind);
        for (int j = 0; j < teams.Count; j++)
        {
            // Relies on root child j matching teams[j], the order in which InitList added them.
            GTreeNode kindNode = _uiMid.treeType.rootNode.GetChildAt(j);
            string kindName = teams[j].KindName;
            // Kinds with an empty name get no children.
            if (!string.IsNullOrEmpty(kindName))
            {
                if (teamKind.TryGetValue(kindName, out List<TeamMeta> teamMetas))
                {
                    for (int i = 0; i < teamMetas.Count; i++)
                    {
                        TeamMeta cfg = teamMetas[i];
                        GTreeNode node = new GTreeNode(true);
                        node.data = cfg;
                        kindNode.AddChild(node);
                    }
                }
            }
        }
    }

    private void ClearTree()
    {
        Singleton<TeamModel>.Instance.GetTitleCfg(out List<TeamMeta> teams, out Dictionary<string, List<TeamMeta>> teamKind);
        for (int j = 0; j < teams.Count; j++)
        {
            GTreeNode kindNode = _uiMid.treeType.rootNode.GetChildAt(j);
            int childCount = kindNode.numChildren;
            if (childCount > 0)
            {
                // RemoveChildren(0, childCount - 1) removes every child of the kind node, keeping
                // the kind nodes themselves.
                kindNode.RemoveChildren(0, childCount - 1);
            }
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        // Clearing the selection lets the next show pick the highlight again in OnTreeTypeRender.
        SetSelectTree(null);
    }
    
    public override void OnEnable()
    {
    }

    public override void OnDisable()
    {

    }
    public override void OnAddUIListener()
    {
        // A full list change rebuilds the tree and the list; a single-type change refreshes only
        // the right side.
        AddListener(UIEventType.TeamAllListChange, UpdateView);
        AddListener(UIEventType.TeamOneListChange, UpdateTeamList);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.TeamAllListChange, UpdateView);
        RemoveListener(UIEventType.TeamOneListChange, UpdateTeamList);
    }
}

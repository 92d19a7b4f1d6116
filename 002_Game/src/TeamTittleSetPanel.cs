/*
 * Dialog for choosing the team's target and its settings: a tree of targets from
 * TeamModel.GetTitleCfg, a level input with +/- buttons, password and auto-agree options, and a
 * confirm button that sends SendChangeTeam. InitList adds the parent nodes once in OnCreate.
 * UpdateView runs on show and on TeamAllListChange; it strips and rebuilds each parent's children,
 * matching parents by position. _targetIdx holds the chosen TeamDB row. Tree clicks, UpdateSetting
 * and the confirm check take the minimum level from it: the current season stage dungeon's
 * LimitLevel for tower rows, the row's Level otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
public class TeamTittleSetPanel : UIPanelBase
{
    private MidTeamTittleSetPanel _midTeamTittleSetPanel;
    /// <summary>
    /// Maps each rendered cell to its current tree node; overwritten on every render, so clicks
    /// resolve to the node the cell now shows.
    /// </summary>
    private Dictionary<GComponent, GTreeNode> _listTreeItem;
    /// <summary>
    /// Highlighted child cell; null until set by render or click, and cleared on hide.
    /// </summary>
    private GComponent _oldItem;
    private GButton _btnAdd;
    private GButton _btnSub;
    private GTextInput _inputNum;
    /// <summary>
    /// Tree selectedIndex of the last child clicked; put back when a parent is clicked so parents
    /// never keep the selection.
    /// </summary>
    private int _oldSelectIdx;
    private int _targetIdx;

    public override void OnInitUIMid()
    {
        _midTeamTittleSetPanel = new MidTeamTittleSetPanel(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitMaskOnClickClose();

        _listTreeItem = new Dictionary<GComponent, GTreeNode>();
        _midTeamTittleSetPanel.viewBg.GetChild("btnClose").visible = false;
        _btnSub = _midTeamTittleSetPanel.numControlCom.GetChild("btnSub").asButton;
        _btnAdd = _midTeamTittleSetPanel.numControlCom.GetChild("btnAdd").asButton;
        _inputNum = _midTeamTittleSetPanel.numControlCom.GetChild("inputNum").asTextInput;
        _midTeamTittleSetPanel.btnUpdate.onClick.Set(OnBtnListUpdateClick);
        _midTeamTittleSetPanel.btnYes.onClick.Set(OnBtnYesClick);
        _btnSub.onClick.Set(OnBtnSubClick);
        _btnAdd.onClick.Set(OnBtnAddClick);
        _inputNum.onFocusOut.Add(OnFocusOutInputNum);
        _midTeamTittleSetPanel.treeType.asTree.treeNodeRender = OnTreeRender;
        _midTeamTittleSetPanel.treeType.onClickItem.Set(OnTreeTypeClick);
        InitList();
        _targetIdx = 1;
    }

    void OnFocusOutInputNum(EventContext context)
    {
        int value;
        // A non-number leaves value at 0, so both bad text and numbers below 1 become "1".
        int.TryParse(_inputNum.text, out value);
        _inputNum.text = Mathf.Max(1, value).ToString();
    }

    private void InitList()
    {
        // Builds only the parent level; children are added later by UpdateView.
        _midTeamTittleSetPanel.treeType.asTree.rootNode.RemoveChildren();
        List<TeamMeta> parentMetaList;
        Dictionary<string, List<TeamMeta>> childMetaList;
        Singleton<TeamModel>.Instance.GetTitleCfg(out parentMetaList, out childMetaList);
        foreach (var meta in parentMetaList)
        {
            GTreeNode node = new GTreeNode(true);
            node.data = meta;
            _midTeamTittleSetPanel.treeType.asTree.rootNode.AddChild(node);
        }
    }

    void ClearTree()
    {
        List<TeamMeta> parentMetaList;
        Dictionary<string, List<TeamMeta>> childMetaList;
        Singleton<TeamModel>.Instance.GetTitleCfg(out parentMetaList, out childMetaList);
        // Root child i is taken to match parentMetaList[i], so GetTitleCfg must return the same
        // parents in the same order as InitList. RemoveChildren(0, count-1) removes every child of
        // that parent.
        for (int i = 0; i < parentMetaList.Count; i++)
        {
            GTreeNode subNode = _midTeamTittleSetPanel.treeType.asTree.rootNode.GetChildAt(i);
            int childCount = subNode.numChildren;
            if (childCount > 0)
                subNode.RemoveChildren(0, childCount - 1);
        }
    }

    private void UpdateView(object obj = null)
    {
        ClearTree();
        List<TeamMeta> parentMetaList;
        Dictionary<string, List<TeamMeta>> childMetaList;
        Singleton<TeamModel>.Instance.GetTitleCfg(out parentMetaList, out childMetaList);
        for (int i = 0; i < parentMetaList.Count; i++)
        {
            GTreeNode subNode = _midTeamTittleSetPanel.treeType.asTree.rootNode.GetChildAt(i);
            List<TeamMeta> subList;
            // Children are grouped under their parent by KindName; a parent with no entry stays
            // empty.
            if (childMetaList.TryGetValue(parentMetaList[i].KindName, out subList))
            {
                foreach (var subMeta in subList)
                {
                    GTreeNode node = new GTreeNode(false);
                    node.data = subMeta;

                    subNode.AddChild(node);
                }
            }
        }
    }

    void UpdateSetting()
    {
        // With no team info nothing changes, so the input keeps the "1" set in OnShow. If the team
        // already targets _targetIdx, its current NeedLevel is shown; otherwise the target's
        // minimum level is shown. The password and both checkboxes are then copied from the team.
        TeamInfo info = Singleton<TeamModel>.Instance.GetTeamInfo();
        if (info == null)
            return;
        if (info.TeamTargetIdx == _targetIdx)
            _inputNum.text = info.NeedLevel.ToString();
        else
        {
            TeamMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, _targetIdx) as TeamMeta;
            if (meta.DungeonValue == EnumTeamType.DungeonTower)
            {
                int curStage = Singleton<SeasonModel>.Instance.GetCurStageMeta().BloodDupId;
                DuplicateMeta dungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, curStage) as DuplicateMeta;
                _inputNum.text = dungeonMeta.LimitLevel.ToString();
            }
            else
            {
                _inputNum.text = meta.Level.ToString();
            }
        }

        _midTeamTittleSetPanel.inputPassward.text = info.Pwd;
        _midTeamTittleSetPanel.checkAutoAgree.selected = info.IsAutoJoin == 1;
        if (string.IsNullOrEmpty(info.Pwd))
            _midTeamTittleSetPanel.checkPassward.selected = false;
        else
            _midTeamTittleSetPanel.checkPassward.selected = true;
    }

    void OnBtnListUpdateClick(EventContext context)
    {
        Singleton<TeamModel>.Instance.SendGetTargetList();
    }

    void OnBtnYesClick(EventContext context)
    {
        int isAutoAgree = 1;
        // Index 0 of each checkbox's "button" controller is read as unchecked: auto-agree then
        // sends false, and the password is sent as empty.
        if (_midTeamTittleSetPanel.checkAutoAgree.GetController("button").selectedIndex == 0)
        {
            isAutoAgree = 0;
        }
        string passVal = _midTeamTittleSetPanel.inputPassward.text;
        if (_midTeamTittleSetPanel.checkPassward.GetController("button").selectedIndex == 0)
        {
            passVal = "";
        }

        int targetId = _targetIdx;
        int levelMin = 1;
        TeamMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TeamDB, _targetIdx) as TeamMeta;
        if (meta.DungeonValue == EnumTeamType.DungeonTower)
        {
            int curStage = Singleton<SeasonModel>.Instance.GetCurStageMeta().BloodDupId;
            DuplicateMeta dungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, curStage) as DuplicateMeta;
            levelMin = dungeonMeta.LimitLevel;
        }
        else
        {
            levelMin = meta.Level;
        }
        // Rejects a level below the target's minimum and keeps the dialog open. For example,
        // LimitLevel 40 with input 35 shows the tip, while 45 is sent and the dialog hides. The
        // guild flag is always sent as false.
        if (levelMin > int.Parse(_inputNum.text))
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TeamUi_30"));
            return;
        }
        Singleton<TeamModule>.Instance.SendChangeTeam(targetId, int.Parse(_inputNum.text), isAutoAgree == 1, false, passVal);
        Hide();
    }

    void OnBtnSubClick(EventContext context)
    {
        int val = int.Parse(_inputNum.text) - 1;
        // Decrement stops at 1; the add button below has no upper limit.
        val = Mathf.Max(1, val);
        _inputNum.text = val.ToString();
    }

    void OnBtnAddClick(EventContext context)
    {
        int val = int.Parse(_inputNum.text) + 1;
        _inputNum.text = val.ToString();
    }

    void OnTreeRender(GTreeNode node, GComponent obj)
    {
        // Refreshes the cell-to-node map so OnTreeTypeClick sees this node.
        if (_listTreeItem.ContainsKey(obj) == false)
            _listTreeItem.Add(obj, node);
        else
            _listTreeItem[obj] = node;

        TeamMeta meta = node.data as TeamMeta;
        if (meta != null)
        {
            // Parent rows use cUi 0. Child rows use cUi 1, and the child matching _targetIdx is
            // marked selected. If nothing is highlighted yet, that cell becomes the highlight,
            // which is how the first render after showing marks the current target.
            if (meta.IsParent)
            {
                obj.GetController("cUi").selectedIndex = 0;
            }
            else
            {
                obj.GetController("cUi").selectedIndex = 1;
                if (meta.Idx == _targetIdx)
                {
                    obj.GetController("cSelect").selectedIndex = 1;
                    if (_oldItem == null)
                        SetSelectTree(obj);
                }
                else
                {
                    obj.GetController("cSelect").selectedIndex = 0;
                }
            }
            obj.GetChild("labTittleName").text = meta.KindName;
            obj.GetChild("labName").text = meta.TypeName;
            // Level label follows the same minimum rule as the confirm check; for example, a tower
            // row with LimitLevel 40 reads "Lv.40".
            if (meta.DungeonValue == EnumTeamType.DungeonTower)
            {
                int curStage = Singleton<SeasonModel>.Instance.GetCurStageMeta().BloodDupId;
                DuplicateMeta dungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, curStage) as DuplicateMeta;
                obj.GetChild("labLevel").text = "Lv." + dungeonMeta.LimitLevel.ToString();
            }
            else
            {
                obj.GetChild("labLevel").text = "Lv." + meta.Level.ToString();
            }
            int count = Singleton<TeamModel>.Instance.GetTeamCount(meta.Idx);
            obj.GetChild("labCount").text = LanguageManager.GetFormat("TeamUi_20", count.ToString());
        }
    }

    void SetSelectTree(GComponent item)
    {
        // Moves the highlight from the previous cell to this one; passing null only clears it.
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

    void OnTreeTypeClick(EventContext context)
    {
        GComponent com = context.data as GComponent;
        GTreeNode node;
        if (com != null && _listTreeItem.TryGetValue(com, out node))
        {
            TeamMeta meta = node.data as TeamMeta;
            if (meta != null)
            {
                if (meta.IsParent)
                {
                    // Clicking a parent row undoes the selection change by putting back the last
                    // child's index.
                    _midTeamTittleSetPanel.treeType.selectedIndex = _oldSelectIdx;
                }
                else
                {
                    // A child click records its index and target, then fills the level input with
                    // the same rules as UpdateSetting, before moving the highlight.
                    _oldSelectIdx = _midTeamTittleSetPanel.treeType.selectedIndex;
                    _targetIdx = meta.Idx;
                    TeamInfo info = Singleton<TeamModel>.Instance.GetTeamInfo();
                    if (info != null && info.TeamTargetIdx == _targetIdx)
                        _inputNum.text = info.NeedLevel.ToString();
                    else
                    {
                        if (meta.DungeonValue == EnumTeamType.DungeonTower)
                        {
                            int curStage = Singleton<SeasonModel>.Instance.GetCurStageMeta().BloodDupId;
                            DuplicateMeta dungeonMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, curStage) as DuplicateMeta;
                            _inputNum.text = dungeonMeta.LimitLevel.ToString();
                        }
                        else
                        {
                            _inputNum.text = meta.Level.ToString();
                        }
                    }

                    SetSelectTree(com);
                }
            }
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Order matters: the target comes from the model, the level resets to "1", and a fresh
        // list is requested. UpdateSetting and UpdateView then draw local data at once, and the
        // server's reply redraws the tree again through TeamAllListChange.
        _targetIdx = Singleton<TeamModel>.Instance.GetTargetIdx();
        _inputNum.text = "1";
        OnBtnListUpdateClick(null);
        UpdateSetting();
        UpdateView();
    }

    public override void OnHide()
    {
        // Clearing the highlight lets the next show's first render highlight the current target.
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
        AddListener(UIEventType.TeamAllListChange, UpdateView);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.TeamAllListChange, UpdateView);
    }
}

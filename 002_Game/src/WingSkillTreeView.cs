/*
 * Shows the wing skill page: a list of main wing skills, and for the selected one a virtual
 * three-column grid of its skill tree, plus a detail panel (_msgCom) and a skill-point money bar.
 * OnShow and the OnWingSkillChange event both run UpdataSkillDatas, which rebuilds the list, keeps
 * the current selection and calls SetTree. Clicking a list entry also calls SetTree. SetTree sizes
 * the grid from WingModel.dicWingSkillTree, and the grid renderer draws each cell from that same
 * dictionary entry for selMainSkillId, so selMainSkillId must be set before the grid is sized. The
 * reset button asks for confirmation and sends a reset request only when the player holds the cost
 * item.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

public class WingSkillTreeView : UISubViewBase
{
    private MidWingSkillTreeView _uiMid;
    private WingSkillMsgCom _msgCom;
    /// <summary>
    /// Skill id of the main skill whose tree is shown. SetTree and every grid cell render read it,
    /// and it is compared with a new choice to decide whether the tree scrolls back to the top.
    /// </summary>
    private int selMainSkillId;
    private Dictionary<GObject, WingSkillGridItemCom> _dictGridItem = new Dictionary<GObject, WingSkillGridItemCom>();
    /// <summary>
    /// Caches one list item wrapper per list GObject, so each rendered object is wrapped only once.
    /// </summary>
    private Dictionary<GObject, WingSkillPackgeObjCom.WingSkillListItem> _dictListItem = new Dictionary<GObject, WingSkillPackgeObjCom.WingSkillListItem>();

    private List<SkillPlayerMeta> skillMetas;
    private CommonMoneyBarCom _comMoneyBar;
    public override void OnInitUIMid()
    {
        _uiMid = new MidWingSkillTreeView(view);
        _comMoneyBar = new CommonMoneyBarCom(_uiMid.moneyBar);
        _comMoneyBar.SetMoneyTypes(Constant.MoneyType.WingSkillPoints);
        _msgCom = _uiMid.msgCom as WingSkillMsgCom;
        _uiMid.skillList.itemRenderer = OnSkillListItemRenderer;
        _uiMid.skillTree.itemRenderer = OnSkillTreeItemRenderer;
        // The grid is virtual, so OnSkillTreeItemRenderer runs only for cells in view and can run
        // again for the same index after scrolling; each call must fully set up its cell.
        _uiMid.skillTree.SetVirtual();
        _uiMid.btnReset.onClick.Add(OnClickReset);
    }

    public override void OnShow(object obj = null) 
    {
        UpdataSkillDatas();
    }
    private void UpdataSkillDatas()
    {
        skillMetas = Singleton<SkillModule>.Instance.GetMainWingSkillMetas();
        _uiMid.skillList.numItems = skillMetas.Count;
        // Keeps the current list selection across refreshes and falls back to the first entry when
        // nothing is selected; skillMetas must hold at least one entry because index 0 is read.
        int index = _uiMid.skillList.selectedIndex == -1 ? 0 : _uiMid.skillList.selectedIndex;
        int newId = skillMetas[index].SkillID;
        // True only when the selected main skill differs from the one last shown, for example on
        // the first show. A refresh for the same skill leaves the grid scroll alone.
        bool isToTop = selMainSkillId != newId;

        _uiMid.skillList.AddSelection(index, false);
        selMainSkillId = skillMetas[index].SkillID;
        SetTree(isToTop);

    }

    private void OnSkillListItemRenderer(int index, GObject item)
    {
        if (!_dictListItem.TryGetValue(item, out var itemComp))
        {
            itemComp = new WingSkillPackgeObjCom.WingSkillListItem(item.asCom);
            _dictListItem.Add(item, itemComp);
        }
        var skillMeta = skillMetas[index];
        int level = Singleton<SkillModule>.Instance.GetSkillDataLevel(skillMeta.SkillID);
        itemComp.name.text = skillMeta.Name;

        itemComp.level.text = LanguageManager.GetFormat("Guild_Ui_9", level);
        itemComp.objSkillBtn.icon.icon = Singleton<SkillModule>.Instance.GetSkillIconPath(skillMeta.Icon);
        // OnItemClick reads this skill id back to switch trees.
        item.data = skillMeta.SkillID;
        item.onClick.Add(OnItemClick);
    }

    private void OnItemClick(EventContext context)
    {
        int newId = (int)(context.sender as GObject).data;
        bool isToTop = selMainSkillId != newId;
        selMainSkillId = newId;
        SetTree(isToTop);
    }
    private void SetTree(bool moveToTop = false)
    {
        // require maps tree position keys to skill ids, and its keys decide how many grid lines
        // are needed.
        if (Singleton<WingModel>.Instance.dicWingSkillTree.TryGetValue(selMainSkillId, out var require))
        {
            int maxLine = 1;
            foreach (var pair in require)
            {
                // The tens digit of a key is its line. Keys 11, 12 and 31 give 31 / 10 + 1 = 4
                // lines, which is 12 cells.
                maxLine = Math.Max(maxLine, pair.Key / 10 + 1);
            }

            _uiMid.skillTree.numItems = maxLine * 3;
            if (moveToTop)
            {
                _msgCom.SetData(selMainSkillId);
                _uiMid.skillTree.AddSelection(1, true);
            }
            else
            {
                // Same main skill: the grid selection and scroll position are left as they are, so
                // a skill change event does not jump back to the main skill.
                _msgCom.ReSetData();
            }
           
        }
        else
        {
            // No tree entry: the grid has one line of three cells, and the renderer draws only the
            // middle one.
            _uiMid.skillTree.numItems = 3;
            _msgCom.SetData(selMainSkillId);
            _uiMid.skillTree.AddSelection(1, true);
        }
    }

    private void OnSkillTreeItemRenderer(int index, GObject item)
    {
        var itemCom = item as WingSkillGridItemCom;
        int line = index / 3;
        int col = index % 3 + 1;
        if (!Singleton<WingModel>.Instance.dicWingSkillTree.TryGetValue(selMainSkillId, out var dicId2Skill))
        {
            // A main skill with no tree entry shows only itself, in the middle of the first line.
            if (line == 0 && col == 2)
            {
                itemCom.SetMain();
                itemCom.SetData(selMainSkillId);
                itemCom.onClickAction = () =>
                {
                    _msgCom.SetData(selMainSkillId);
                };
            }
            else
            {
                itemCom.SetNull();
            }
            return;
        }
        if (line == 0)
        {
            if (col == 2)
            {
                itemCom.SetMain();
                bool leftDown = Singleton<SkillModule>.Instance.GetSkillDataLevel(selMainSkillId) == 0;
                bool DownDown = Singleton<SkillModule>.Instance.GetSkillDataLevel(dicId2Skill[Singleton<WingModel>.Instance.ConvertWingSkillTreeId(1,1)]) == 0;
                bool rightDown = Singleton<SkillModule>.Instance.GetSkillDataLevel(dicId2Skill[Singleton<WingModel>.Instance.ConvertWingSkillTreeId(1,2)]) == 0;
                bool rightRightDown = Singleton<SkillModule>.Instance.GetSkillDataLevel(dicId2Skill[Singleton<WingModel>.Instance.ConvertWingSkillTreeId(1,3)]) == 0;
                itemCom.SetLDown((leftDown || DownDown) ? 1 : 2);
                itemCom.SetDown((leftDown ||  rightDown) ? 1 : 2);
                itemCom.SetRDown((leftDown || rightRightDown )? 1 : 2);
                itemCom.SetData(selMainSkillId);
                itemCom.onClickAction = () =>
                {
                    _msgCom.SetData(selMainSkillId);
                };
            }
            else
            {
                itemCom.SetNull();
            }
        }
        else
        {
            int upID = 0;
            int downId = 0;
            int unlockSkillId;
            // An entry found here can map to 0, which marks a connector cell with no skill of its
            // own.
            int skillId = Singleton<WingModel>.Instance.ConvertWingSkillTreeId(line, col);
            if (dicId2Skill.TryGetValue(skillId, out unlockSkillId))
            {

                // Finds the nearest lower line in the same column that has an entry. If none is
                // found, downId stays 0, because a failed TryGetValue writes 0.
                for (int downLine = line+1; downLine < _uiMid.skillTree.numItems / 3; downLine++)
                {
                    var down = Singleton<WingModel>.Instance.ConvertWingSkillTreeId(downLine, col);
                    if (down !=0 && dicId2Skill.TryGetValue(down, out downId))
                    {
                        break;
                    }
                }
                if (unlockSkillId == 0)
                {
                    itemCom.SetNull();
                    for (int upLine = line - 1; upLine > 0; upLine--)
                    {
                        var up = Singleton<WingModel>.Instance.ConvertWingSkillTreeId(upLine, col);
                        if (up !=0 && dicId2Skill.TryGetValue(up, out upID))
                        {
                            break;
                        }
                    }
                    bool upDown = (upID !=0 && Singleton<SkillModule>.Instance.GetSkillDataLevel(upID) == 0);
                    bool downDown = (downId !=0  && Singleton<SkillModule>.Instance.GetSkillDataLevel(downId) == 0);
                    // The connector passes through this empty cell and shows state 1 when either
                    // neighbouring skill is still at level 0.
                    itemCom.SetDown((upDown || downDown) ? 1 : 2);
                }
                else
                {
                    itemCom.SetBase();
                    // A skill with no entry below it gets no downward connector state.
                    if (downId !=0)
                    {
                        bool selfDown = Singleton<SkillModule>.Instance.GetSkillDataLevel(unlockSkillId) == 0;
                        bool downDown = Singleton<SkillModule>.Instance.GetSkillDataLevel(downId) == 0;
                        itemCom.SetDown((selfDown || downDown) ? 1 : 2);
                    }
                    itemCom.SetData(unlockSkillId);
                    itemCom.onClickAction = () =>
                    {
                        _msgCom.SetData(unlockSkillId);
                    };
                }
            }
            else
            {
                itemCom.SetNull();
            }
        }
    }


    private void OnSkillChange(object obj)
    {
        UpdataSkillDatas();
    }

    private void OnClickReset(EventContext context)
    {
        // The reset cost is the SkyFightItem of global row 0, and its item meta supplies the icon
        // for the confirmation text.
        GlobalMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        ItemInfo resetItem = meta.SkyFightItem;
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, resetItem.itemId) as ItemMeta;
        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("WingText_32", itemMeta.IconId, resetItem.itemCount), () =>
        {
            // The item count is checked only after confirmation; if the player is short, nothing
            // is sent.
            if (Singleton<ItemModel>.Instance.CheckItemCount(resetItem.itemId, resetItem.itemCount))
                Singleton<WingModule>.Instance.SendWingSkillReset();
        });
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnWingSkillChange, OnSkillChange);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnWingSkillChange, OnSkillChange);
    }
}

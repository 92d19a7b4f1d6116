/*
 * Runs the rune compounding panel. The player picks a rune level from a tab list, places three
 * rune items of that level into material slots 1 to 3, optionally sets how many additive items to
 * use (shown in slot 4), and sends the request through RuneModule. _dicMaterialItemInfo is the
 * shared state: each add, remove, one-click fill and tab switch writes it, then UpdateMaterials
 * redraws the slots and resetting listItem.numItems re-renders the item list so its placed counts
 * follow. Probability runs on a 0 to 10000 scale, shown divided by 100, and the additive range
 * comes from that cap and the owned stock. Result and lock events rebuild the lists from model
 * data.
 */
using FairyGUI;
using LGame;
using Proto;
using System;
using System.Collections.Generic;

public class RuneCompoundView : UIPanelBase
{
    /// <summary>
    /// View wrapper built in OnInitUIMid; all widget access goes through it.
    /// </summary>
    private MidRuneCompoundView _uiMid;
    /// <summary>
    /// Slots 1 to 3 hold compound materials and remove them on click; slot 4 only displays the
    /// additive item and its chosen count.
    /// </summary>
    private CommonItemCom _comItem_1, _comItem_2, _comItem_3, _comItem_4;
    private CommonNumberControlCom _comNumControl;
    /// <summary>
    /// Additive item of the current meta, taken from AddId. Null makes UpdateInfo blank the
    /// description and UpdateAdditive do nothing.
    /// </summary>
    private ItemInfo itemInfoAdditiv;

    private RuneCompositeMeta _curRuneCompositeMeta;
    /// <summary>
    /// Maps slot keys 1 to 3 to their widgets; enumerating it is how the routines visit the slots
    /// in turn.
    /// </summary>
    private Dictionary<int,CommonItemCom> _dicMaterialCom;
    /// <summary>
    /// Placed materials by slot key. A missing key and a null value both count as an empty slot, so
    /// the readers check for both.
    /// </summary>
    private Dictionary<int, ItemInfo> _dicMaterialItemInfo;

    /// <summary>
    /// Tab entries, one per composite level, in the order the model returns them; tab index i
    /// renders entry i.
    /// </summary>
    private List<RuneCompositeMeta> _listRuneCompositeMetas;
    /// <summary>
    /// Raw property entries for the current level, from which UpdateItems builds _listItemInfo.
    /// </summary>
    private List<ItemPropertyData> _listItemPropertyDatas;
    /// <summary>
    /// Candidate materials for the current level, one per item id, sorted. listItem index i renders
    /// entry i, and the entries double as click data.
    /// </summary>
    private List<ItemInfo> _listItemInfo;

    /// <summary>
    /// SortPropId values moved to the front of the list when the hero's job is Elementalist.
    /// </summary>
    private readonly HashSet<int> MagicJobPriorityCost = new HashSet<int>() { 517, 539 };
    /// <summary>
    /// SortPropId values moved to the front of the list for Berserker, Dragon and Valkyrie.
    /// </summary>
    private readonly HashSet<int> PhysicsJobPriorityCost = new HashSet<int>() { 520, 540 };

    /// <summary>
    /// Wires widgets and handlers. Only slots 1 to 3 get click handlers; slot 4 gets its tip
    /// behaviour later from InitAdditive.
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidRuneCompoundView(view);

        CommmonBgCom comBg = _uiMid.comBg as CommmonBgCom;
        comBg.Init(this, "");
        comBg.InitBtnClose();

        InitMaskLayer();
        _comItem_1 = _uiMid.itemCom_1 as CommonItemCom;
        _comItem_2 = _uiMid.itemCom_2 as CommonItemCom;
        _comItem_3 = _uiMid.itemCom_3 as CommonItemCom;
        _comItem_4 = _uiMid.itemCom_4 as CommonItemCom;
        _uiMid.itemCom_1.onClick.Set(() =>
        {
            OnClickMaterial(1);
        });
        _uiMid.itemCom_2.onClick.Set(() =>
        {
            OnClickMaterial(2);
        });
        _uiMid.itemCom_3.onClick.Set(() =>
        {
            OnClickMaterial(3);
        });

        //数量
        _comNumControl = new CommonNumberControlCom(_uiMid.comNum, OnNumComChange, true);
        // Default range until InitAdditive recalculates it from the current meta and stock.
        _comNumControl.SetRange(99, 0, 0);

        //list
        _uiMid.listTab.itemRenderer = OnListTabRenderer;
        // Tab clicks pass a same-level check and, when materials are placed, a confirmation before
        // the level changes.
        _uiMid.listTab.onClickItem.Set(OnClickListTabItem);

        //listItem
        _uiMid.listItem.itemRenderer = OnListItemRenderer;
        // A candidate click reads the ItemInfo that OnListItemRenderer stored in the cell's data.
        _uiMid.listItem.onClickItem.Set(OnClickListItem);
        _uiMid.btnTip.onClick.Set(OnClickBtnTip);
        _uiMid.btnCraft.onClick.Set(OnClickBtnCraft);
        _uiMid.btnOneClickAdd.onClick.Set(OnClickbtnOneClickAdd);
        _uiMid.btnTips.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Rune_Tips1");
        });
        //跳转到道具界面
        _uiMid.btnBag.onClick.Set(OnClickGoToBag);
    }

    public RuneCompoundView()
    {
        _listItemInfo = new List<ItemInfo>();
    }


    /// <summary>
    /// Builds the slot map from the _comItem fields, so it relies on OnInitUIMid having assigned
    /// them, or the map holds null widgets. Slot 4 is not in the map, so material loops never touch
    /// the additive widget.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _dicMaterialCom = new Dictionary<int, CommonItemCom>()
        {
            {1,_comItem_1 },
            {2,_comItem_2 },
            {3,_comItem_3 },
        };
        _dicMaterialItemInfo = new Dictionary<int, ItemInfo>();
    }

    /// <summary>
    /// Clears every slot widget and the placed materials before rebuilding, so a reopened panel
    /// starts empty.
    /// </summary>
    public override void OnShow(object obj = null)
    {
        _comItem_1.Clear();
        _comItem_2.Clear();
        _comItem_3.Clear();
        _comItem_4.Clear();
        _dicMaterialItemInfo.Clear();

        InitView();
    }

    void InitView()
    {
        UpdateView();
    }

    /// <summary>
    /// Resets to tab 0, then runs the same refresh chain as a tab switch. The meta list needs at
    /// least one entry, since element 0 is read directly. InitAdditive must run before UpdateInfo,
    /// which reads itemInfoAdditiv and the control range it sets.
    /// </summary>
    void UpdateView()
    {
        _dicMaterialItemInfo.Clear();

        _listRuneCompositeMetas = Singleton<RuneModel>.Instance.GetFragmentCompositeMetas(true);
        _uiMid.listTab.numItems = _listRuneCompositeMetas.Count;
        _uiMid.listTab.selectedIndex = 0;
        int index = _uiMid.listTab.selectedIndex;
        _curRuneCompositeMeta = _listRuneCompositeMetas[index];
        UpdataTextItemName();
        UpdateItems();
        UpdateMaterials();
        InitAdditive();
        UpdateInfo();
    }

    /// <summary>
    /// Shows base probability and additive bonus as whole numbers after integer division by 100.
    /// With Pro 7000, AddPro 500 and a control value of 3, it shows 70 and 15. It reads the
    /// control's value, not the clamped count UpdateAdditive puts in slot 4.
    /// </summary>
    private void UpdateInfo()
    {
        if (itemInfoAdditiv != null && _curRuneCompositeMeta != null)
        {
            int prob = _curRuneCompositeMeta.Pro;
            int addProb = _curRuneCompositeMeta.AddPro;
            int count = _comNumControl.value;
            _uiMid.textDes.text = LanguageManager.GetFormat("Rune_UI_30", prob / 100, addProb * count / 100);
        }
        else
        {
            _uiMid.textDes.text = "";
        }
    }

    /// <summary>
    /// Clears each of slots 1 to 3. It then shows either the placed rune, at the current meta level
    /// and with its lock state, or the add marker when the slot is empty.
    /// </summary>
    void UpdateMaterials()
    {
        foreach (var comItem in _dicMaterialCom)
        {
            comItem.Value.Clear();
            if (_dicMaterialItemInfo.TryGetValue(comItem.Key, out ItemInfo itemInfo))
            {
                comItem.Value.SetAdd(false);
                comItem.Value.SetData(itemInfo.itemId, itemInfo.itemCount);
                comItem.Value.SetRuneLevel(_curRuneCompositeMeta.Level);
                comItem.Value.UpdateItemLock();
            }
            else
            {
                comItem.Value.SetAdd(true);
            }
        }
    }

    /// <summary>
    /// With no meta, resets slot 4 and the count control and drops the additive. Otherwise it shows
    /// the additive with count 0 until the control changes.
    /// </summary>
    void InitAdditive()
    {
        if (_curRuneCompositeMeta == null)
        {
            _comItem_4.Clear();
            _comNumControl.SetRange(99, 0, 0);
            _comNumControl.value = 0;
            itemInfoAdditiv = null;
            return;
        }
        itemInfoAdditiv = _curRuneCompositeMeta.AddId;
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfoAdditiv.itemId) as ItemMeta;
        _comItem_4.SetData(itemMeta, 0);
        _comItem_4.AddClickShowTip();
        // maxCout is how many additives fit before probability reaches 10000. With Pro 7000 and
        // AddPro 500 it is 3000 / 500 = 6; owning 4 makes the first range argument 4. AddPro must
        // be nonzero, since integer division by zero throws.
        int maxProb = 10000;
        int prob = _curRuneCompositeMeta.Pro;
        int addProb = _curRuneCompositeMeta.AddPro;
        int maxCout = (int)MathF.Floor((maxProb - prob) / addProb);
        int hasCount = (int)Singleton<ItemModel>.Instance.GetItemCount(itemInfoAdditiv.itemId);
        _comNumControl.SetRange(Math.Min(hasCount, maxCout), 0, 0);
    }

    private void OnNumComChange(int count)
    {
        UpdateAdditive(count);
    }

    /// <summary>
    /// Clamps the requested count twice: first so Pro + AddPro * count stays within 10000, then to
    /// the owned stock. With Pro 7000, AddPro 500 and a request of 8, the total is 11000, so the
    /// count drops to 6; owning 4 leaves 4 shown in slot 4.
    /// </summary>
    void UpdateAdditive(int useCount)
    {
        if (itemInfoAdditiv != null && _curRuneCompositeMeta != null)
        {
            int maxProb = 10000;
            int prob = _curRuneCompositeMeta.Pro;
            int addProb = _curRuneCompositeMeta.AddPro;
            if (addProb * useCount + prob > maxProb)
            {
                useCount = (maxProb - prob) / addProb;
                useCount = (int)MathF.Floor(useCount);
            }
            useCount = Math.Min((int)Singleton<ItemModel>.Instance.GetItemCount(itemInfoAdditiv.itemId), useCount);
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfoAdditiv.itemId) as ItemMeta;
            _comItem_4.SetData(itemMeta, useCount);
            UpdateInfo();
        }
    }


    /// <summary>
    /// Reselecting a tab with the same level does nothing. Otherwise, if any slot holds a material,
    /// the switch waits for confirmation because it clears placements. On cancel, the tab selection
    /// returns to the first entry matching the current meta's level, or to index 0 if none matches.
    /// </summary>
    void OnClickListTabItem(EventContext context)
    {
        int selectIndex = _uiMid.listTab.selectedIndex;
        RuneCompositeMeta tempFragmentCompositeMeta = _listRuneCompositeMetas[selectIndex];
        if (_curRuneCompositeMeta != null)
        {
            if (tempFragmentCompositeMeta.Level == _curRuneCompositeMeta.Level)
            {
                return;
            }
        }
        bool hasUseMaterial = false;

        foreach (var comItem in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(comItem.Key, out ItemInfo itemInfo))
            {
                if (itemInfo != null)
                {
                    hasUseMaterial = true;
                    break;
                }
            }
        }

        if (hasUseMaterial)
        {
            string title = LanguageManager.Get("ToolManager_1");
            string content = LanguageManager.Get("Rune_UI_36");
            Singleton<ToolManager>.Instance.ShowCheck(title, content,
                funcOk: () =>
                {
                    _curRuneCompositeMeta = tempFragmentCompositeMeta;
                    _dicMaterialItemInfo.Clear();
                    UpdataTextItemName();
                    UpdateItems();
                    UpdateMaterials();
                    InitAdditive();
                    UpdateInfo();
                },
                funcCancel: () =>
                {
                    int tabIndex = 0;
                    for (int i = 0; i < _listRuneCompositeMetas.Count; i++)
                    {
                        if (_listRuneCompositeMetas[i].Level == _curRuneCompositeMeta.Level)
                        {
                            tabIndex = i;
                            break;
                        }
                    }
                    _uiMid.listTab.selectedIndex = tabIndex;
                });
            return;
        }
        // Placements are cleared before UpdateItems so the list it re-renders shows zero placed
        // counts.
        _curRuneCompositeMeta = tempFragmentCompositeMeta;
        _dicMaterialItemInfo.Clear();
        UpdataTextItemName();
        UpdateItems();
        UpdateMaterials();
        InitAdditive();
        UpdateInfo();
    }

    void OnClickListItem(EventContext context)
    {
        // context.data is the clicked cell. Its data is the ItemInfo set by OnListItemRenderer,
        // already stamped with the current level.
        ItemInfo itemInfo = (ItemInfo)(context.data as GComponent).data;
        //检查那材料栏是否空的并且将itemInfo.Id插入
        DoAddMaterials(itemInfo);
    }

    /// <summary>
    /// Clicking an empty slot only shows a tip; a filled slot is emptied.
    /// </summary>
    void OnClickMaterial(int index)
    {
        ItemInfo itemInfo = null;

        if (_dicMaterialItemInfo.TryGetValue(index, out ItemInfo info))
        {
            itemInfo = info;
        }

        if (itemInfo == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Rune_UI_27"));
            return;
        }
        DoRemoveMaterials(index);
    }

    /// <summary>
    /// Finds the first slot, in _dicMaterialCom's enumeration order, whose key is missing or holds
    /// null. isEmpty stays true only when no such slot exists, meaning all three are filled.
    /// </summary>
    void DoAddMaterials(ItemInfo itemInfo)
    {
        bool isEmpty = true;
        int fistEmptyIndex = 0;

        foreach (var slot in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(slot.Key, out ItemInfo info))
            {
                if (info != null)
                {
                    continue;
                }
                fistEmptyIndex = slot.Key;
                isEmpty = false;
                break;
            }
            fistEmptyIndex = slot.Key;
            isEmpty = false;
            break;
        }

        //如果3个都不为空
        if (isEmpty)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Rune_UI_29"));
            return;
        }

        // Counts slots already holding the same item id at the same rune level; one more is added
        // for this placement. If fewer are owned at that level, the add is refused: owning 2 with
        // 2 already placed gives 3 > 2 and shows the tip.
        int count = 0;
        foreach (var item in _dicMaterialItemInfo)
        {
            if (item.Value != null && item.Value.itemId == itemInfo.itemId && item.Value.runeLevel == itemInfo.runeLevel)
            {
                count++;
            }
        }

        //不能输入太多的，要计算现剩余道具
        count++;
        if (Singleton<RuneModel>.Instance.GetRuneCountWithLevel(itemInfo.itemId, itemInfo.runeLevel) < count)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Rune_UI_28"));
            return;
        }

        // Slot keys start at 1, so a nonzero fistEmptyIndex means an empty slot was found.
        if (fistEmptyIndex != 0)
        {
            if (_dicMaterialItemInfo.TryGetValue(fistEmptyIndex, out ItemInfo info))
            {
                if (info == null)
                {
                    _dicMaterialItemInfo[fistEmptyIndex] = itemInfo;
                    isEmpty = false;
                }
            }
            else
            {
                _dicMaterialItemInfo.Add(fistEmptyIndex, itemInfo);
                isEmpty = false;
            }
        }

        UpdateMaterials();
        // Resetting numItems re-renders the list so each cell's placed count includes the new
        // material.
        _uiMid.listItem.numItems = _listItemInfo.Count;
        UpdateInfo();
        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfo.itemId) as ItemMeta;
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Rune_UI_37", 1, itemMeta.Name));
    }

    /// <summary>
    /// Fills as many empty slots as stock allows, all with one shared ItemInfo for itemId. count
    /// starts at the number of slots already holding that id, at any level; each empty slot raises
    /// it by one before CheckItemCount runs, and the first failed check stops filling. For example,
    /// with one slot already holding the item and stock covering 2, the next slot is checked at 2
    /// and filled, and the one after fails at 3.
    /// </summary>
    private void DoAddMaterialsAll(int itemId)
    {
        ItemInfo itemInfo = new ItemInfo(itemId, 1);
        List<int> listEmpty = new List<int>();
        foreach (var slot in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(slot.Key, out ItemInfo info))
            {
                if (info == null)
                {
                    listEmpty.Add(slot.Key);
                }
            }
            else
            {
                listEmpty.Add(slot.Key);
            }
        }

        //如果3个都不为空
        if (listEmpty.Count == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Rune_UI_29"));
            return;
        }

        //不能输入太多的，要计算现剩余道具
        int count = 0;
        foreach (var item in _dicMaterialItemInfo)
        {
            if (item.Value.itemId == itemInfo.itemId)
            {
                count++;
            }
        }
        int index = 0;
        for (int i = 0; i < listEmpty.Count; i++)
        {
            int emptySlot = listEmpty[i];
            count++;
            if (!Singleton<FragmentInlayModel>.Instance.CheckItemCount(itemId, count))
            {
                break;
            }
            if (_dicMaterialItemInfo.TryGetValue(emptySlot, out ItemInfo info))
            {
                if (info == null)
                {
                    _dicMaterialItemInfo[emptySlot] = itemInfo;
                }
            }
            else
            {
                _dicMaterialItemInfo.Add(emptySlot, itemInfo);
            }
            index++;
        }

        UpdateMaterials();
        _uiMid.listItem.numItems = _listItemInfo.Count;
        UpdateInfo();
        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfo.itemId) as ItemMeta;
        // index is the number of slots filled; zero shows the not-enough tip instead.
        if (index > 0)
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Rune_UI_37", index, itemMeta.Name));
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Rune_UI_28"));
        }
    }

    /// <summary>
    /// Removing a key that is absent changes nothing, but the slots, list and text are still
    /// redrawn.
    /// </summary>
    void DoRemoveMaterials(int index)
    {
        if (_dicMaterialItemInfo.ContainsKey(index))
        {
            _dicMaterialItemInfo.Remove(index);
        }

        UpdateMaterials();
        _uiMid.listItem.numItems = _listItemInfo.Count;
        UpdateInfo();
    }

    private void OnListTabRenderer(int index, GObject item)
    {
        RuneCompositeMeta fragmentCompositeMeta = _listRuneCompositeMetas[index];
        GComponent com = item as GComponent;
        GTextField titleText = com.GetChild("title").asTextField;
        GTextField titleDownText = com.GetChild("titleDown").asTextField;
        // Both text fields of the tab get the same level label.
        titleText.text = LanguageManager.GetFormat("Guild_Ui_9", fragmentCompositeMeta.Level);
        titleDownText.text = LanguageManager.GetFormat("Guild_Ui_9", fragmentCompositeMeta.Level);
    }

    /// <summary>
    /// Stamps the current level on the list entry and stores it as the cell's data, so a click
    /// hands DoAddMaterials an item at the right level. The count passed to SetData is the number
    /// of slots holding this item id, alongside the owned count at the current level.
    /// </summary>
    void OnListItemRenderer(int index, GObject item)
    {
        GComponent com = item as GComponent;
        CommonItemCom comItem = com.GetChild("itemCom") as CommonItemCom;
        GTextField textDes = com.GetChild("textDes").asTextField;
        GTextField textName = com.GetChild("textName").asTextField;
        //更新数据
        var itemInfo = _listItemInfo[index];
        itemInfo.runeLevel = _curRuneCompositeMeta.Level;
        item.data = itemInfo;
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfo.itemId) as ItemMeta;

        int count = 0;
        foreach (var entry in _dicMaterialItemInfo)
        {
            if (entry.Value.itemId == itemInfo.itemId)
            {
                count++;
            }
        }

        comItem.SetData(itemMeta, count, false, true, true, Singleton<RuneModel>.Instance.GetRuneCountWithLevel(itemInfo.itemId, _curRuneCompositeMeta.Level));
        comItem.SetRuneLevel(_curRuneCompositeMeta.Level);
        comItem.UpdateItemLock();
        textName.text = itemMeta.Name;
    }

    void OnClickBtnTip(EventContext context)
    {
        if (_curRuneCompositeMeta == null)
        {
            return;
        }
        // Opens the detail panel with the current meta as its argument; without a meta nothing
        // opens.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.RuneCompoundInfoView, 0, false, _curRuneCompositeMeta);
    }

    /// <summary>
    /// All three slots must be filled; the loop stops at the first empty one. itemIdxMap counts
    /// placements per item id: one rune in slots 1 and 2 and another in slot 3 gives 2 and 1. Only
    /// the first locked material found is kept for the tip, and any locked material blocks the
    /// request.
    /// </summary>
    void OnClickBtnCraft(EventContext context)
    {
        if (_curRuneCompositeMeta == null)
        {
            return;
        }
        int level = _curRuneCompositeMeta.Level;
        Dictionary<int, int> itemIdxMap = new Dictionary<int, int>();
        bool hasItem = true;
        bool isLock = false;
        ItemInfo lockItemInfo = null;
        foreach (var item in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(item.Key, out ItemInfo info))
            {
                if (info == null)
                {
                    hasItem = false;
                    break;
                }

                if (itemIdxMap.TryGetValue(info.itemId, out var count))
                {
                    itemIdxMap[info.itemId] = itemIdxMap[info.itemId] + 1;
                }
                else
                {
                    itemIdxMap.Add(info.itemId, 1);
                }

                if (!isLock || lockItemInfo == null)
                {
                    if (Singleton<ItemModel>.Instance.IsLockItem(info.itemId))
                    {
                        lockItemInfo = info;
                        isLock = true;
                    }
                }

            }
            else
            {
                hasItem = false;
                break;
            }
        }

        if (!hasItem)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Rune_UI_31"));
            return;
        }

        if (isLock)
        {
            if (lockItemInfo != null)
            {
                var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, lockItemInfo.itemId) as ItemMeta;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Rune_UI_40", itemMeta.Name));
                return;
            }
        }

        int probaItemCount = 0;
        probaItemCount = _comNumControl.value;

        // With additives selected but too few owned, the method returns without sending.
        if (probaItemCount > 0 && !Singleton<ItemModel>.Instance.CheckItemCount(itemInfoAdditiv.itemId, probaItemCount))
        {
            var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfoAdditiv.itemId) as ItemMeta;
            var str = LanguageManager.GetFormat("Rune_UI_32", itemMeta.Name);
            return;
        }

        // With zero additives, the request is sent only after confirmation; the lambda sends the
        // level, map and count as they were at click time.
        if (probaItemCount <= 0)
        {
            string title = LanguageManager.Get("ToolManager_1");
            string content = LanguageManager.Get("Rune_UI_42");
            Singleton<ToolManager>.Instance.ShowCheck(title, content,
                funcOk: () =>
                {
                    Singleton<RuneModule>.Instance.SendRuneComposite(level, itemIdxMap, probaItemCount);
                },
                funcCancel: () =>
                {
                },
                cType:UIParamTipCheck.CtType.OK_NO_CHECK,checkboxkey:"FragmentInlayCompositeProbaTip");
            return;
        }
        Singleton<RuneModule>.Instance.SendRuneComposite(level, itemIdxMap, probaItemCount);
    }

    /// <summary>
    /// Tallies placed materials per item id, then for each empty slot walks the sorted candidates,
    /// skipping locked items. It takes the first candidate whose tally is below the owned count at
    /// the current level. The tally rises after each placement, so later slots see earlier picks.
    /// </summary>
    private void OnClickbtnOneClickAdd(EventContext context)
    {
        Dictionary<int, int> uniqueItemWithNum = new Dictionary<int, int>();
        foreach (var slot in _dicMaterialItemInfo)
        {
            if (slot.Value != null)
            {
                if (uniqueItemWithNum.TryGetValue(slot.Value.itemId, out var count))
                {
                    uniqueItemWithNum[slot.Value.itemId] = uniqueItemWithNum[slot.Value.itemId] + 1;
                }
                else
                {
                    uniqueItemWithNum.Add(slot.Value.itemId, 1);
                }
            }
        }

        var listEmpty = new List<int>();
        foreach (var slot in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(slot.Key, out ItemInfo info))
            {
                if (info == null)
                {
                    listEmpty.Add(slot.Key);
                }
            }
            else
            {
                listEmpty.Add(slot.Key);
            }
        }

        // Example: slot 1 holds A, the player owns one A and three B, and slots 2 and 3 are empty.
        // A is used up, so both get B, each with its own tip. A slot with no fitting candidate
        // stays empty without a tip.
        for (int i = 0; i < listEmpty.Count; i++)
        {
            int key = listEmpty[i];
            for (int j = 0; j < _listItemInfo.Count; j++)
            {
                ItemInfo item = _listItemInfo[j];
                if (Singleton<ItemModel>.Instance.IsLockItem(item.itemId))
                {
                    continue;
                }
                int runeCount = Singleton<RuneModel>.Instance.GetRuneCountWithLevel(item.itemId, _curRuneCompositeMeta.Level);
                //计算原本的

                int usedCount = 0;
                if (uniqueItemWithNum.TryGetValue(item.itemId, out var value))
                {
                    usedCount = value;
                }
                if (usedCount < runeCount)
                {
                    if (_dicMaterialItemInfo.TryGetValue(key, out ItemInfo info))
                    {
                        if (info == null)
                        {
                            // A fresh ItemInfo with runeLevel set, the same level the renderer
                            // stamps on list entries.
                            _dicMaterialItemInfo[key] = new ItemInfo(item.itemId, 1) { runeLevel = _curRuneCompositeMeta.Level };
                        }
                    }
                    else
                    {
                        _dicMaterialItemInfo.Add(key, new ItemInfo(item.itemId, 1) { runeLevel = _curRuneCompositeMeta.Level });
                    }
                    if (uniqueItemWithNum.TryGetValue(item.itemId, out var count))
                    {
                        uniqueItemWithNum[item.itemId] = uniqueItemWithNum[item.itemId] + 1;
                    }
                    else
                    {
                        uniqueItemWithNum.Add(item.itemId, 1);
                    }
                    var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, item.itemId) as ItemMeta;
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Rune_UI_37", 1, itemMeta.Name));
                    break;
                }
            }
        }

        UpdateMaterials();
        _uiMid.listItem.numItems = _listItemInfo.Count;
        UpdateInfo();
    }

    /// <summary>
    /// Builds one ItemInfo per item id from the level's property data; an entry that repeats an id
    /// adds the level count again to the same ItemInfo. With no candidates, it hides the list,
    /// shows the no-items text and skips sorting.
    /// </summary>
    void UpdateItems()
    {
        int level = _curRuneCompositeMeta.Level;
        //计算这种类型的列表
        _listItemPropertyDatas = (Singleton<RuneModel>.Instance).GetItemPropertyDatas(level);
        Dictionary<int, ItemInfo> dicItemCount = new Dictionary<int, ItemInfo>();
        for (int i = 0; i < _listItemPropertyDatas.Count; i++)
        {
            var propertyData = _listItemPropertyDatas[i];
            int itemId = propertyData.GetItemId();
            int count = Singleton<RuneModel>.Instance.GetRuneCountWithLevel(itemId, level);
            if (dicItemCount.TryGetValue(itemId, out ItemInfo info))
            {
                info.itemCount += count;
            }
            else
            {
                dicItemCount.Add(itemId, new ItemInfo(itemId, count));
            }
        }

        _listItemInfo.Clear();
        foreach (var item in dicItemCount)
        {
            _listItemInfo.Add(item.Value);
        }
        if (_listItemInfo.Count == 0)
        {
            _uiMid.listItem.numItems = 0;
            _uiMid.listItem.visible = false;
            _uiMid.textNoItems.visible = true;
            return;
        }
        //进行排序
        var selfJob = Singleton<HeroModel>.Instance.GetJob();
        // Sort key is the SortPropId of the rune's level meta. For Berserker, Dragon and Valkyrie,
        // ids in PhysicsJobPriorityCost become -100 and all others 0; Elementalist uses
        // MagicJobPriorityCost the same way; other jobs compare the raw SortPropId. Ties fall back
        // to item id, so for a Berserker a rune with 520 sorts ahead of one with 517.
        _listItemInfo.Sort((a, b) =>
        {
            var x = Singleton<RuneModel>.Instance.GetRuneUpLvMeta(a.itemId, _curRuneCompositeMeta.Level).SortPropId;
            var y = Singleton<RuneModel>.Instance.GetRuneUpLvMeta(b.itemId, _curRuneCompositeMeta.Level).SortPropId;
            if (selfJob == EnumJob.Berserker || selfJob == EnumJob.Dragon || selfJob == EnumJob.Valkyrie)
            {
                x = PhysicsJobPriorityCost.Contains(x) ? -100 : 0;
                y = PhysicsJobPriorityCost.Contains(y) ? -100 : 0;
            }
            else if (selfJob == EnumJob.Elementalist)
            {
                x = MagicJobPriorityCost.Contains(x) ? -100 : 0;
                y = MagicJobPriorityCost.Contains(y) ? -100 : 0;
            }
            if (x == y)
            {
                return a.itemId.CompareTo(b.itemId);
            }
            return x.CompareTo(y);
        });
        _uiMid.listItem.numItems = _listItemInfo.Count;
        _uiMid.listItem.visible = true;
        // Scrolls back to the first row, since the list content may have changed completely.
        _uiMid.listItem.ScrollToView(0);
        _uiMid.textNoItems.visible = false;
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnRuneCompositeSucess, OnFragmentCompositeSucess);
        AddListener(UIEventType.OnRuneCompositeFailure, OnFragmentCompositeFailure);
        AddListener(UIEventType.OnItemLock, OnItemLock);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnRuneCompositeSucess, OnFragmentCompositeSucess);
        RemoveListener(UIEventType.OnRuneCompositeFailure, OnFragmentCompositeFailure);
        RemoveListener(UIEventType.OnItemLock, OnItemLock);
    }

    /// <summary>
    /// After a result, materials are cleared and the lists rebuilt from fresh stock. The additive
    /// range is recomputed as in InitAdditive, but the previous count is read first and passed as
    /// the second SetRange argument, capped by the stock now owned: a previous 3 with 2 left gives
    /// 2.
    /// </summary>
    void OnFragmentCompositeSucess(object obj)
    {
        _dicMaterialItemInfo.Clear();
        UpdateItems();
        UpdateMaterials();
        var preSelectCount = _comNumControl.value;
        itemInfoAdditiv = _curRuneCompositeMeta.AddId;
        Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfoAdditiv.itemId);
        int maxProb = 10000;
        int prob = _curRuneCompositeMeta.Pro;
        int addProb = _curRuneCompositeMeta.AddPro;
        int maxCout = (int)MathF.Floor((maxProb - prob) / addProb);
        int hasCount = (int)Singleton<ItemModel>.Instance.GetItemCount(itemInfoAdditiv.itemId);
        _comNumControl.SetRange(Math.Min(hasCount, maxCout), Math.Min(hasCount, preSelectCount), 0);
        UpdateInfo();
    }

    /// <summary>
    /// Same handling as success, so either outcome leaves the panel ready for another attempt at
    /// the same level.
    /// </summary>
    void OnFragmentCompositeFailure(object obj)
    {
        _dicMaterialItemInfo.Clear();
        UpdateItems();
        UpdateMaterials();
        var preSelectCount = _comNumControl.value;
        itemInfoAdditiv = _curRuneCompositeMeta.AddId;

        Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfoAdditiv.itemId);
        int maxProb = 10000;
        int prob = _curRuneCompositeMeta.Pro;
        int addProb = _curRuneCompositeMeta.AddPro;
        int maxCout = (int)MathF.Floor((maxProb - prob) / addProb);
        int hasCount = (int)Singleton<ItemModel>.Instance.GetItemCount(itemInfoAdditiv.itemId);
        _comNumControl.SetRange(Math.Min(hasCount, maxCout), Math.Min(hasCount, preSelectCount), 0);
        UpdateInfo();
    }

    /// <summary>
    /// Lock changes alter the lock marks in the list and slots and which items one-click add skips,
    /// so both are redrawn.
    /// </summary>
    void OnItemLock(object obj)
    {
        UpdateItems();
        UpdateMaterials();
    }

    void UpdataTextItemName()
    {
        // Folds CompositeLevel into 1 to 10: 1 gives 1, 10 gives 10, 11 gives 1, 23 gives 3.
        int compositeLevel = (_curRuneCompositeMeta.CompositeLevel - 1) % 10 + 1;
        _uiMid.textItemName.text = LanguageManager.GetFormat("Rune_UI_43", compositeLevel);
    }

    void OnClickGoToBag(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BagView, 0, true);
    }
}

/*
 * Drives the fragment compositing panel. The player picks a composite level tab, fills three
 * material slots from a sorted list of owned fragments, and optionally adds a bonus item to raise
 * the shown success rate before a composite request is sent. All handlers share the slot map
 * _dicMaterialItemInfo, the current level meta and the current position type. OnShow and
 * OnCtrlTypeChanged rebuild the view through UpdateView, which runs UpdateItems, UpdateMaterials,
 * InitAdditive and UpdateInfo in that order. Compositing results and put-on, take-off and lock
 * events come back as UI events and re-run the same refresh steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;

/// <summary>
/// Sub-view for compositing. OnCreate reads the _comItem fields assigned in OnInitUIMid, so
/// OnInitUIMid must run before OnCreate.
/// </summary>
public class FragmentInlaySynSubView : UISubViewBase
{
    /// <summary>
    /// Generated wrapper that exposes the panel's children: tabs, lists, buttons, item slots and
    /// the number control.
    /// </summary>
    MidFragmentInlaySynSubView _uiMid;
    CommonItemCom _comItem_1;
    CommonItemCom _comItem_2;
    CommonItemCom _comItem_3;
    /// <summary>
    /// Slot for the bonus item, not a material slot. It is left out of _dicMaterialCom and has no
    /// click handler bound here.
    /// </summary>
    CommonItemCom _comItem_4;



    /// <summary>
    /// Maps slot keys 1..3 to the three material slot components. Its enumeration order decides
    /// which empty slot is filled first.
    /// </summary>
    Dictionary<int, CommonItemCom> _dicMaterialCom;
    //列表的数据
    private List<FragmentCompositeMeta> _listFragmentCompositeMetas;
    //当前选中的数据
    private FragmentCompositeMeta _curFragmentCompositeMeta;


    //左侧list中所有道具信息
    private List<ItemPropertyData> _listItemPropertyDatas;
    /// <summary>
    /// Owned fragments for the current level and position type, merged to one entry per item id and
    /// sorted for display. OnListItemRenderer indexes into it by row.
    /// </summary>
    private List<ItemInfo> _listItemInfo;
    //材料
    private Dictionary<int, ItemInfo> _dicMaterialItemInfo;

    /// <summary>
    /// Bonus item parsed from the current meta's AddId. When it is null, UpdateInfo shows empty
    /// text and UpdateAdditive does nothing.
    /// </summary>
    private ItemInfo itemInfoAdditiv { get; set; }
    /// <summary>
    /// Chooses how many bonus items to use. Its value is read by UpdateInfo, OnClickBtnCraft and
    /// the composite result handlers.
    /// </summary>
    private CommonNumberControlCom _comNumControl { get; set; }
    //当前镶嵌类型
    private FragmentInlayModel.PosType _curPosType { get; set; }

    /// <summary>
    /// Binds the UI once: tab labels, slot components, the number control, list renderers and the
    /// click handlers.
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidFragmentInlaySynSubView(this.view);
        _uiMid.btnEquipPosType_1.GetChild("title").asTextField.text = LanguageManager.Get("equip_tips_1");
        _uiMid.btnEquipPosType_1.GetChild("titleDown").asTextField.text = LanguageManager.Get("equip_tips_1");
        _uiMid.btnEquipPosType_2.GetChild("title").asTextField.text = LanguageManager.Get("FragmentInlayText_43");
        _uiMid.btnEquipPosType_2.GetChild("titleDown").asTextField.text = LanguageManager.Get("FragmentInlayText_43");
        _comItem_1 = _uiMid.itemCom_1 as CommonItemCom;
        _comItem_2 = _uiMid.itemCom_2 as CommonItemCom;
        _comItem_3 = _uiMid.itemCom_3 as CommonItemCom;
        _comItem_4 = _uiMid.itemCom_4 as CommonItemCom;
        // OnNumComChange is the change callback, so each count change runs UpdateAdditive.
        _comNumControl = new CommonNumberControlCom(_uiMid.comNum, OnNumComChange, true, true, true);
        _comNumControl.SetRange(99, 0);

        _uiMid.listTab.itemRenderer = OnListTabRenderer;
        _uiMid.listTab.onClickItem.Set(OnClickListTabItem);
        _uiMid.listItem.itemRenderer = OnListItemRenderer;
        _uiMid.listItem.onClickItem.Set(OnClickListItem);
        // Only slots 1 to 3 get click handlers. A click removes the material in that slot.
        _uiMid.itemCom_1.onClick.Set(() => { OnClickMaterial(1); });
        _uiMid.itemCom_2.onClick.Set(() => { OnClickMaterial(2); });
        _uiMid.itemCom_3.onClick.Set(() => { OnClickMaterial(3); });
        _uiMid.btnTip.onClick.Set(OnClickBtnTip);
        _uiMid.btnCraft.onClick.Set(OnClickBtnCraft);
        _uiMid.btnOneClickAdd.onClick.Set(OnClickbtnOneClickAdd);
        // The index is set before the onChanged handler is attached. The SetSelectedIndex call
        // below runs after it is attached.
        _uiMid.ctrlType.selectedIndex = 0;
        _uiMid.ctrlType.onChanged.Set(OnCtrlTypeChanged);
        _uiMid.ctrlType.SetSelectedIndex(1);
        _curPosType = FragmentInlayModel.PosType.Equip;
    }

    /// <summary>
    /// Builds the slot map from the components assigned in OnInitUIMid, plus an empty selection
    /// map.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _dicMaterialCom = new Dictionary<int, CommonItemCom>()
        {
            {1, _comItem_1 },
            {2, _comItem_2 },
            {3, _comItem_3 },
        };
        _dicMaterialItemInfo = new Dictionary<int, ItemInfo>();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnFragmentCompositeSucess, OnFragmentCompositeSucess);
        AddListener(UIEventType.OnFragmentCompositeFailure, OnFragmentCompositeFailure);
        AddListener(UIEventType.OnFragmentCompositePutOn, OnFragmentCompositePutOn);
        AddListener(UIEventType.OnFragmentCompositePutOnAll, OnFragmentCompositePutOnAll);
        AddListener(UIEventType.OnFragmentCompositeTakeOff, OnFragmentCompositeTakeOff);
        AddListener(UIEventType.OnItemLock, OnItemLock);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnFragmentCompositeSucess, OnFragmentCompositeSucess);
        RemoveListener(UIEventType.OnFragmentCompositeFailure, OnFragmentCompositeFailure);
        RemoveListener(UIEventType.OnFragmentCompositePutOn, OnFragmentCompositePutOn);
        RemoveListener(UIEventType.OnFragmentCompositePutOnAll, OnFragmentCompositePutOnAll);
        RemoveListener(UIEventType.OnFragmentCompositeTakeOff, OnFragmentCompositeTakeOff);
        RemoveListener(UIEventType.OnItemLock, OnItemLock);
    }

    /// <summary>
    /// When the accessory inlay function is closed, this forces the controller to index 1 and hides
    /// the second position button. It then clears all four slots and any selected materials before
    /// rebuilding the view.
    /// </summary>
    public override void OnShow(object obj = null)
    {
        //功能开启镶嵌装备按钮
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.FragmentInlayAccessory, false))
        {
            _uiMid.btnEquipPosType_2.visible = true;
        }
        else
        {
            _uiMid.ctrlType.SetSelectedIndex(1);
            _uiMid.btnEquipPosType_2.visible = false;
        }

        _comItem_1.Clear();
        _comItem_2.Clear();
        _comItem_3.Clear();
        _comItem_4.Clear();
        _dicMaterialItemInfo.Clear();

        InitView();
    }

    public override void OnEnable()
    {

    }

    public override void OnHide()
    {

    }

    public override void OnDisable()
    {

    }
    /// <summary>
    /// A lock change alters which list entries can be used, so the list and the slots are redrawn.
    /// </summary>
    void OnItemLock(object obj)
    {
        this.UpdateItems();
        this.UpdateMaterials();
    }
    /// <summary>
    /// The payload is a slot key. Any payload that is not an int is ignored.
    /// </summary>
    void OnFragmentCompositeTakeOff(object obj)
    {
        if (obj is null == false && obj is int)
        {
            DoRemoveMaterials((int)obj);
        }
    }
    /// <summary>
    /// The payload is an item id, which is placed into as many empty slots as the owned count
    /// allows.
    /// </summary>
    void OnFragmentCompositePutOnAll(object obj)
    {
        if (obj is null == false && obj is int)
        {
            DoAddMaterialsAll((int)obj);
        }
    }
    /// <summary>
    /// The payload is an item id, which is placed into the first empty slot.
    /// </summary>
    void OnFragmentCompositePutOn(object obj)
    {
        if (obj is null == false && obj is int)
        {
            DoAddMaterials((int)obj);
        }
    }

    /// <summary>
    /// Mirrors OnFragmentCompositeSucess. It clears the slots, reloads the list and re-derives the
    /// bonus item while keeping the previous count where possible.
    /// </summary>
    void OnFragmentCompositeFailure(object obj)
    {
        _dicMaterialItemInfo.Clear();
        this.UpdateItems();
        this.UpdateMaterials();
        // Read before SetRange so the previous bonus count can be carried over.
        var useCount = _comNumControl.value;

        // AddId holds two integers joined by a colon, parsed as the bonus item id and its count.
        var addIdParts = _curFragmentCompositeMeta.AddId.Split(":");
        this.itemInfoAdditiv = new ItemInfo(int.Parse(addIdParts[0]), int.Parse(addIdParts[1]));

        Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.itemInfoAdditiv.itemId);

        var proCount = 10000;
        var itemPro = _curFragmentCompositeMeta.Pro;
        var itemAddPro = _curFragmentCompositeMeta.AddPro;
        // Highest useful bonus count. For example, Pro 7000 and AddPro 500 give (10000 - 7000) /
        // 500 = 6.
        var itemMax = (int)System.MathF.Floor((proCount - itemPro) / itemAddPro);
        int curItemCount = (int)Singleton<ItemModel>.Instance.GetItemCount(this.itemInfoAdditiv.itemId);
        // Both arguments are limited by the owned count. With cap 6, 4 owned and a previous value
        // of 5, this passes (4, 4).
        _comNumControl.SetRange(System.Math.Min(curItemCount, itemMax), System.Math.Min(curItemCount, useCount));

        this.UpdateInfo();
    }

    /// <summary>
    /// After a successful composite the materials are used up. The slots are cleared and the list
    /// is rebuilt from fresh counts. The bonus range is recomputed the same way as on failure.
    /// </summary>
    void OnFragmentCompositeSucess(object obj)
    {
        _dicMaterialItemInfo.Clear();
        this.UpdateItems();
        this.UpdateMaterials();
        var useCount = _comNumControl.value;

        var addIdParts = _curFragmentCompositeMeta.AddId.Split(":");
        this.itemInfoAdditiv = new ItemInfo(int.Parse(addIdParts[0]), int.Parse(addIdParts[1]));

        Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.itemInfoAdditiv.itemId);

        var proCount = 10000;
        var itemPro = _curFragmentCompositeMeta.Pro;
        var itemAddPro = _curFragmentCompositeMeta.AddPro;
        var itemMax = (int)System.MathF.Floor((proCount - itemPro) / itemAddPro);
        int curItemCount = (int)Singleton<ItemModel>.Instance.GetItemCount(this.itemInfoAdditiv.itemId);
        _comNumControl.SetRange(System.Math.Min(curItemCount, itemMax), System.Math.Min(curItemCount, useCount));

        this.UpdateInfo();
    }

    /// <summary>
    /// Called by the number control whenever the chosen bonus count changes.
    /// </summary>
    void OnNumComChange(int count)
    {
        this.UpdateAdditive(count);
    }


    /// <summary>
    /// Switches the composite level. Clicking a tab with the same Level as the current meta does
    /// nothing.
    /// </summary>
    void OnClickListTabItem(FairyGUI.EventContext context)
    {

        int index = _uiMid.listTab.selectedIndex;
        var clickedCompositeMeta = _listFragmentCompositeMetas[index];
        if (_curFragmentCompositeMeta != null)
        {
            if (clickedCompositeMeta.Level == _curFragmentCompositeMeta.Level)
            {
                return;
            }
        }
        // True when any slot holds a material. Changing level then needs confirmation, because the
        // slots are cleared.
        var isMaterialChange = false;
        foreach (var item in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(item.Key, out var value))
            {
                if (value is null == false)
                {
                    isMaterialChange = true;
                }
            }
        }
        if (isMaterialChange)
        {
            var title = LanguageManager.Get("ToolManager_1");
            var content = LanguageManager.Get("FragmentInlayText_36");
            // On confirm, the new level is applied and everything is rebuilt. On cancel, the tab
            // selection goes back to the first tab whose Level matches the current meta.
            Singleton<ToolManager>.Instance.ShowCheck(title, content, () =>
            {
                _curFragmentCompositeMeta = clickedCompositeMeta;
                _dicMaterialItemInfo.Clear();
                this.UpdateItems();
                this.UpdateMaterials();
                this.InitAdditive();
                this.UpdateInfo();
            }, () =>
            {
                // Falls back to tab 0 if no tab matches the current level.
                var idx = 0;
                for (int i = 0; i < _listFragmentCompositeMetas.Count; i++)
                {
                    if (_listFragmentCompositeMetas[i].Level == _curFragmentCompositeMeta.Level)
                    {
                        idx = i;
                        break;
                    }
                }
                _uiMid.listTab.selectedIndex = idx;
            });

        }
        else
        {
            _curFragmentCompositeMeta = clickedCompositeMeta;
            _dicMaterialItemInfo.Clear();
            this.UpdateItems();
            this.UpdateMaterials();
            this.InitAdditive();
            this.UpdateInfo();
        }

    }
    /// <summary>
    /// Row data holds the item id, set in OnListItemRenderer.
    /// </summary>
    void OnClickListItem(FairyGUI.EventContext context)
    {
        var listItem = (context.data as FairyGUI.GComponent);
        var itemId = (int)listItem.data;

        DoAddMaterials(itemId);
    }
    /// <summary>
    /// A click on a filled slot removes its material. A click on an empty slot only shows a hint.
    /// </summary>
    void OnClickMaterial(int index)
    {
        ItemInfo itemInfo = null;
        if (_dicMaterialItemInfo.TryGetValue(index, out var value))
        {
            itemInfo = value;
        }
        if (itemInfo is null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_27"));
            return;
        }
        this.DoRemoveMaterials(index);

    }
    /// <summary>
    /// Checks the selection and sends the composite request. It needs all three slots filled, no
    /// locked material, and enough bonus items for the chosen count.
    /// </summary>
    void OnClickBtnCraft(FairyGUI.EventContext context)
    {
        if (_curFragmentCompositeMeta == null)
        {
            return;
        }
        var compLevel = _curFragmentCompositeMeta.Level;
        // Counts slots per item id. For example, slots holding A, A and B give {A: 2, B: 1}, which
        // is the material map sent to the server.
        var itemIdxMap = new Dictionary<int, int>();
        var checkItemIsEnoughComplete = true;
        var existLock = false;
        ItemInfo lockItemInfo = null;
        // Any missing or null slot marks the selection incomplete and stops the scan.
        foreach (var item in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(item.Key, out var itemInfo))
            {
                if (itemInfo is null)
                {
                    checkItemIsEnoughComplete = false;
                    break;
                }
                if (itemIdxMap.TryGetValue(itemInfo.itemId, out var value2))
                {
                    itemIdxMap[itemInfo.itemId] = itemIdxMap[itemInfo.itemId] + 1;
                }
                else
                {
                    itemIdxMap.Add(itemInfo.itemId, 1);
                }
                // Keeps only the first locked material found, so the hint names that item.
                if (existLock == false)
                {
                    if (lockItemInfo == null)
                    {
                        if (Singleton<ItemModel>.Instance.IsLockItem(itemInfo.itemId))
                        {
                            lockItemInfo = itemInfo;
                            existLock = true;
                        }
                    }
                }
            }
            else
            {
                checkItemIsEnoughComplete = false;
                break;
            }
        }

        if (checkItemIsEnoughComplete == false)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_31"));
            return;
        }
        if (existLock)
        {
            if (lockItemInfo != null)
            {
                var itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, lockItemInfo.itemId) ;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("FragmentInlayText_40", itemMeta.Name));
                return;
            }

        }

        //检查附加道具
        int probaItemCount = 0;
        probaItemCount = _comNumControl.value;
        // The bonus count is checked against ItemModel's count, not FragmentInlayModel's count.
        if (probaItemCount > 0)
        {
            if (!Singleton<ItemModel>.Instance.CheckItemCount(this.itemInfoAdditiv.itemId, probaItemCount))
            {
                //弹出
                var itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.itemInfoAdditiv.itemId) ;
                var tip = LanguageManager.GetFormat("FragmentInlayText_32", itemMeta.Name);
                Singleton<ToolManager>.Instance.ShowLineTip(tip);
                return;
            }
        }
        // With no bonus items, a confirmation dialog goes first. Its options include a check keyed
        // "FragmentInlayCompositeProbaTip".
        if (probaItemCount <= 0)
        {
            var title = LanguageManager.Get("ToolManager_1");
            var content = LanguageManager.Get("FragmentInlayText_42");
            Singleton<ToolManager>.Instance.ShowCheck(title, content, () =>
            {
                // The controller's selected index is sent as the position type argument.
                Singleton<FragmentInlayModule>.Instance.SendComposite(compLevel, itemIdxMap, probaItemCount, _uiMid.ctrlType.selectedIndex);
            }, () =>
            {

            }, UIParamTipCheck.CtType.OK_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel, "FragmentInlayCompositeProbaTip");
        }
        else
        {
            Singleton<FragmentInlayModule>.Instance.SendComposite(compLevel, itemIdxMap, probaItemCount, _uiMid.ctrlType.selectedIndex);
        }
    }

    /// <summary>
    /// Fills each empty slot with the first entry of _listItemInfo that is unlocked and still has
    /// copies left beyond those already placed.
    /// </summary>
    void OnClickbtnOneClickAdd(FairyGUI.EventContext context)
    {

        // Counts current usage per item id, so one item is never placed more times than
        // FragmentInlayModel reports owning.
        Dictionary<int, int> itemIdxMap = new Dictionary<int, int>();
        foreach (var item in _dicMaterialItemInfo)
        {
            if (item.Value != null)
            {
                if (itemIdxMap.TryGetValue(item.Value.itemId, out var value))
                {
                    itemIdxMap[item.Value.itemId] = itemIdxMap[item.Value.itemId] + 1;
                }
                else
                {
                    itemIdxMap.Add(item.Value.itemId, 1);
                }
            }
        }

        // Slots with no entry and slots with a null entry both count as empty.
        List<int> noDataList = new List<int>();
        foreach (var item in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(item.Key, out var itemDb))
            {
                if (itemDb is null)
                {
                    noDataList.Add(item.Key);
                }
            }
            else
            {
                noDataList.Add(item.Key);
            }
        }
        for (int i = 0; i < noDataList.Count; i++)
        {
            var key = noDataList[i];
            // Walks the list in its sorted order. For example, item X owned twice with one copy
            // already placed: the first empty slot takes X (1 < 2) and the next one skips X (2 < 2
            // fails).
            for (int j = 0; j < _listItemInfo.Count; j++)
            {
                ItemInfo itemInfoData = _listItemInfo[j];
                if (!Singleton<ItemModel>.Instance.IsLockItem(itemInfoData.itemId))
                {
                    //有空位
                    //检查数量，只有还有数量的情况下才加到link里
                    int itemCount = (int)Singleton<FragmentInlayModel>.Instance.GetItemCount(itemInfoData.itemId);
                    int useCount = 0;
                    if (itemIdxMap.TryGetValue(itemInfoData.itemId, out var value))
                    {
                        useCount = value;
                    }

                    if (useCount < itemCount)
                    {
                        if (_dicMaterialItemInfo.TryGetValue(key, out var itemDb))
                        {
                            if (itemDb is null)
                            {
                                _dicMaterialItemInfo[key] = new ItemInfo(itemInfoData.itemId, 1);
                            }
                        }
                        else
                        {
                            _dicMaterialItemInfo.Add(key, new ItemInfo(itemInfoData.itemId, 1));
                        }

                        // Updating the usage map right away keeps later empty slots from going
                        // over the owned count.
                        if (itemIdxMap.TryGetValue(itemInfoData.itemId, out var value1))
                        {
                            itemIdxMap[itemInfoData.itemId] = itemIdxMap[itemInfoData.itemId] + 1;
                        }
                        else
                        {
                            itemIdxMap.Add(itemInfoData.itemId, 1);
                        }
                        var itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfoData.itemId) ;
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("FragmentInlayText_37", 1, itemMeta.Name));
                        // Stops at the first fitting item, so each empty slot receives one piece.
                        // A hint is shown for every slot filled.
                        break;
                    }

                }
            }

        }

        this.UpdateMaterials();
        // Assigning numItems re-runs OnListItemRenderer, so each row shows its updated placed
        // count.
        _uiMid.listItem.numItems = _listItemInfo.Count;
        this.UpdateInfo();
    }
    /// <summary>
    /// Opens the info panel for the current level meta. Nothing happens when no meta is selected.
    /// </summary>
    void OnClickBtnTip(FairyGUI.EventContext context)
    {
        if (_curFragmentCompositeMeta == null)
        {
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FragmentInlaySynInfoView, 0, false, _curFragmentCompositeMeta);

    }

    /// <summary>
    /// The controller index is cast straight to PosType, so controller pages and enum values must
    /// line up. Matching indexes return early.
    /// </summary>
    void OnCtrlTypeChanged(FairyGUI.EventContext context)
    {
        if ((int)_curPosType == _uiMid.ctrlType.selectedIndex)
        {
            return;
        }
        var isExist = false;
        foreach (var item in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(item.Key, out var value))
            {
                if (value is null == false)
                {
                    isExist = true;
                    break;
                }
            }
        }
        if (isExist)
        {
            var title = LanguageManager.Get("ToolManager_1");
            var content = LanguageManager.Get("FragmentInlayText_36");
            Singleton<ToolManager>.Instance.ShowCheck(title, content, () =>
            {
                // On confirm, the new type is applied and the whole view is rebuilt, which clears
                // the slots. On cancel, the controller goes back to the current type.
                _curPosType = (FragmentInlayModel.PosType)_uiMid.ctrlType.selectedIndex;
                this.UpdateView();
            }, () =>
            {
                _uiMid.ctrlType.SetSelectedIndex((int)_curPosType);
            });

        }
        else
        {
            _curPosType = (FragmentInlayModel.PosType)_uiMid.ctrlType.selectedIndex;
            this.UpdateView();
        }

    }



    void InitView()
    {
        this.UpdateView();
    }
    /// <summary>
    /// Resets the slots and reloads the level tabs for the current position type, then selects the
    /// first tab.
    /// </summary>
    void UpdateView()
    {
        _dicMaterialItemInfo.Clear();
        _listFragmentCompositeMetas = Singleton<FragmentInlayModel>.Instance.GetFragmentCompositeMetas(this.GetCurPosType(), true);
        _uiMid.listTab.numItems = _listFragmentCompositeMetas.Count;
        _uiMid.listTab.selectedIndex = 0;
        int index = _uiMid.listTab.selectedIndex;
        // Expects at least one meta for the position type, because index 0 is read directly.
        _curFragmentCompositeMeta = _listFragmentCompositeMetas[index];
        this.UpdateItems();
        this.UpdateMaterials();
        this.InitAdditive();
        this.UpdateInfo();
    }


    /// <summary>
    /// Shows the base success value and the bonus added by the chosen count, each divided by 100
    /// with integer division. For example, Pro 7000, AddPro 500 and 2 items give 70 and 10.
    /// </summary>
    void UpdateInfo()
    {
        if (this.itemInfoAdditiv != null && _curFragmentCompositeMeta != null)
        {
            var totalPro = _curFragmentCompositeMeta.Pro;//合成成功率
            var itemPro = _curFragmentCompositeMeta.AddPro;//额外成功率
            var addCount = _comNumControl.value;//额外加成道具
            _uiMid.textDes.text = LanguageManager.GetFormat("FragmentInlayText_30", totalPro / 100, (itemPro * addCount) / 100);
        }
        else
        {
            _uiMid.textDes.text = "";
        }

    }
    /// <summary>
    /// Redraws slots 1 to 3. A slot with an entry shows its item and lock state. A slot without one
    /// shows the add marker.
    /// </summary>
    void UpdateMaterials()
    {
        foreach (var kvp in _dicMaterialCom)
        {
            kvp.Value.Clear();
            if (_dicMaterialItemInfo.TryGetValue(kvp.Key, out var value))
            {
                kvp.Value.SetAdd(false);
                kvp.Value.SetData(value.itemId, value.itemCount, false, true, false);
                kvp.Value.UpdateItemLock();
            }
            else
            {
                kvp.Value.SetAdd(true);
            }
        }
    }

    /// <summary>
    /// Sets up the bonus slot for the current meta. It shows the bonus item with a click tooltip
    /// and caps the count by ownership and the level's cap. Without a meta, it resets the control
    /// and clears itemInfoAdditiv.
    /// </summary>
    void InitAdditive()
    {
        if (_curFragmentCompositeMeta is null)
        {
            _comItem_4.Clear();
            _comNumControl.SetRange(99, 0);
            _comNumControl.value = 0;
            this.itemInfoAdditiv = null;
            return;
        }
        else
        {
            var addIdParts = _curFragmentCompositeMeta.AddId.Split(":");
            this.itemInfoAdditiv = new ItemInfo(int.Parse(addIdParts[0]), int.Parse(addIdParts[1]));

            var itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.itemInfoAdditiv.itemId) ;
            _comItem_4.SetData(itemMeta);
            _comItem_4.AddClickShowTip();


            var proCount = 10000;
            var itemPro = _curFragmentCompositeMeta.Pro;
            var itemAddPro = _curFragmentCompositeMeta.AddPro;
            var itemMax = (int)System.MathF.Floor((proCount - itemPro) / itemAddPro);
            int curItemCount = (int)Singleton<ItemModel>.Instance.GetItemCount(itemInfoAdditiv.itemId);
            // The second argument is 0, so a fresh level starts with no bonus items.
            _comNumControl.SetRange(System.Math.Min(curItemCount, itemMax), 0);
        }
    }
    /// <summary>
    /// 刷新附加道具
    /// </summary>
    void UpdateAdditive(int useCount)
    {
        if (this.itemInfoAdditiv != null)
        {
            if (_curFragmentCompositeMeta != null)
            {
                var proCount = 10000;
                var itemPro = _curFragmentCompositeMeta.Pro;
                var itemAddPro = _curFragmentCompositeMeta.AddPro;
                if ((itemAddPro * useCount) + itemPro > proCount)
                {
                    useCount = (proCount - itemPro) / itemAddPro;
                    useCount = (int)System.MathF.Floor(useCount);
                }
                useCount = Math.Min((int)Singleton<ItemModel>.Instance.GetItemCount(this.itemInfoAdditiv.itemId), useCount);
                var itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, this.itemInfoAdditiv.itemId) ;
                _comItem_4.SetData(itemMeta, useCount);
                // The text is built from the control's value, not from the clamped useCount.
                UpdateInfo();
            }
        }
    }

    /// <summary>
    /// Builds the material list for the current level and position type. It needs a non-null
    /// _curFragmentCompositeMeta, because Level is read without a check.
    /// </summary>
    void UpdateItems()
    {
        var compLevel = _curFragmentCompositeMeta.Level;

        _listItemPropertyDatas = Singleton<FragmentInlayModel>.Instance.GetItemPropertyDatas(this.GetCurPosType(), 0, compLevel);
        Dictionary<int, ItemInfo> itemMap = new Dictionary<int, ItemInfo>();
        for (int i = 0; i < _listItemPropertyDatas.Count; i++)
        {
            var itemPropertyData = _listItemPropertyDatas[i];
            int itemId = itemPropertyData.GetItemId();
            var itemCount = itemPropertyData.GetItemCount();
            // Merges entries that share an item id by adding their counts. For example, entries
            // with counts 2 and 3 become one entry with 5.
            if (itemMap.TryGetValue(itemId, out var value))
            {
                value.itemCount = value.itemCount + itemCount;
            }
            else
            {
                var itemInfo = new ItemInfo(itemId, itemCount);
                itemMap.Add(itemId, itemInfo);
            }
        }
        if (this._listItemInfo is null)
        {
            _listItemInfo = new List<ItemInfo>();
        }
        else
        {
            _listItemInfo.Clear();
        }
        foreach (var kvp in itemMap)
        {
            _listItemInfo.Add(kvp.Value);
        }

        // With nothing owned, the list is hidden and a no-items text is shown. Sorting and
        // scrolling are skipped.
        if (_listItemInfo.Count == 0)
        {
            _uiMid.listItem.numItems = 0;
            _uiMid.listItem.visible = false;
            _uiMid.textNoItems.visible = true;
            return;
        }
        //排序  类型值+职业优先属性排序  道具id排序
        EnumJob selfJob = Singleton<HeroModel>.Instance.GetJob();

        // Sorts by level (type value index 2) ascending, then by type value index 0, then by item
        // id. Each comparison looks up both item metas in the database.
        _listItemInfo.Sort((ItemInfo a, ItemInfo b) =>
        {
            var itemMetaA = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, a.itemId) ;
            var itemMetaB = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, b.itemId) ;
            var tvListA = Singleton<FragmentInlayModel>.Instance.GetFragmentInlayTypeValue(itemMetaA.TypeValue);
            var tvListB = Singleton<FragmentInlayModel>.Instance.GetFragmentInlayTypeValue(itemMetaB.TypeValue);
            var levelA = tvListA[2];
            var levelB = tvListB[2];
            if (levelA == levelB)
            {
                int orderA = tvListA[0];
                int orderB = tvListB[0];
                // For these jobs, order values 3 and 13 are lowered by 100 so they sort first. For
                // example, 3 becomes -97, which comes before 1.
                if (selfJob == EnumJob.Berserker || selfJob == EnumJob.Dragon || selfJob == EnumJob.Valkyrie)
                {
                    if (orderA == 3 || orderA == 13)
                    {
                        orderA = orderA - 100;
                    }
                    if (orderB == 3 || orderB == 13)
                    {
                        orderB = orderB - 100;
                    }
                }
                else if (selfJob == EnumJob.Elementalist)
                {
                    if (orderA == 2 || orderA == 12)
                    {
                        orderA = orderA - 100;
                    }
                    if (orderB == 2 || orderB == 12)
                    {
                        orderB = orderB - 100;
                    }
                }

                if (orderA == orderB)
                {
                    return a.itemId.CompareTo(b.itemId);
                }
                else
                {
                    return orderA.CompareTo(orderB);
                }


            }
            else
            {
                return levelA.CompareTo(levelB);
            }
        });
        _uiMid.listItem.numItems = _listItemInfo.Count;
        _uiMid.listItem.visible = true;
        _uiMid.listItem.ScrollToView(0);
        _uiMid.textNoItems.visible = false;
    }

    /// <summary>
    /// Tab labels come from the localized key "FragmentInlayLevel_" plus the meta's Level.
    /// </summary>
    void OnListTabRenderer(int index, FairyGUI.GObject item)
    {
        var compLevel = _listFragmentCompositeMetas[index];
        var comp = item as FairyGUI.GComponent;
        var title = comp.GetChild("title").asTextField;
        var titleDown = comp.GetChild("titleDown").asTextField;
        title.text = LanguageManager.Get(string.Format("{0}_{1}", "FragmentInlayLevel", compLevel.Level));
        titleDown.text = LanguageManager.Get(string.Format("{0}_{1}", "FragmentInlayLevel", compLevel.Level));
    }

    /// <summary>
    /// Renders one material row. It stores the item id in the row's data for OnClickListItem and
    /// shows how many slots currently hold this item.
    /// </summary>
    void OnListItemRenderer(int index, FairyGUI.GObject item)
    {
        var comp = item as FairyGUI.GComponent;
        var comItem = comp.GetChild("itemCom") as CommonItemCom;
        var textDes = comp.GetChild("textDes").asTextField;
        var textName = comp.GetChild("textName").asTextField;


        var itemInfo = _listItemInfo[index];
        item.data = itemInfo.itemId;
        var itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfo.itemId) ;
        var tvList = Singleton<FragmentInlayModel>.Instance.GetFragmentInlayTypeValue(itemMeta.TypeValue);
        var level = tvList[2];

        // The count is the number of slots holding this item, not the owned quantity.
        var count = 0;
        foreach (var kvp in _dicMaterialItemInfo)
        {
            if (kvp.Value.itemId == itemInfo.itemId)
            {
                count += 1;
            }
        }
        comItem.SetData(itemMeta, count);
        comItem.UpdateItemLock();
        textDes.text = LanguageManager.GetFormat("FragmentInlayText_12", level);
        textName.text = itemMeta.Name;

    }

    /// <summary>
    /// Used when querying metas and property data, so the list and tabs follow the selected
    /// position type.
    /// </summary>
    public FragmentInlayModel.PosType GetCurPosType()
    {
        return _curPosType;
    }
    /// <summary>
    /// Puts one piece of itemId into the first empty slot, in _dicMaterialCom order, if ownership
    /// allows.
    /// </summary>
    void DoAddMaterials(int itemId)
    {
        var itemInfo = new ItemInfo(itemId, 1);
        // Stays true only when every slot is filled. In that case a full-slots hint is shown and
        // nothing is added.
        var canAdd = true;
        int index = 0;
        foreach (var kvp in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(kvp.Key, out var value))
            {
                if (value != null)
                {
                    continue;
                }
                else
                {
                    index = kvp.Key;
                    canAdd = false;
                    break;
                }
            }
            else
            {
                index = kvp.Key;
                canAdd = false;
                break;
            }
        }
        if (canAdd)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_29"));
            return;
        }
        else
        {
            int addCount = 0;
            foreach (var item in _dicMaterialItemInfo)
            {
                if (item.Value != null)
                {
                    if (item.Value.itemId == itemId)
                    {
                        addCount++;
                    }
                }
            }
            // The required count includes the new piece. With the item already in two slots,
            // CheckItemCount must accept 3.
            addCount++;
            if (!Singleton<FragmentInlayModel>.Instance.CheckItemCount(itemId, addCount))
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_28"));
                return;
            }

            // Slot keys start at 1, so a non-zero index means an empty slot was found.
            if (index != 0)
            {
                if (_dicMaterialItemInfo.TryGetValue(index, out var value))
                {
                    if (value is null)
                    {
                        _dicMaterialItemInfo[index] = itemInfo;
                        canAdd = false;

                    }
                }
                else
                {
                    _dicMaterialItemInfo.Add(index, itemInfo);
                    canAdd = false;
                }
            }
            this.UpdateMaterials();
            _uiMid.listItem.numItems = _listItemInfo.Count;
            this.UpdateInfo();
            var itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfo.itemId) ;
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("FragmentInlayText_37", 1, itemMeta.Name));
        }
    }

    /// <summary>
    /// Fills empty slots in key order with itemId until the owned count runs out. The same ItemInfo
    /// instance goes into each slot it fills.
    /// </summary>
    void DoAddMaterialsAll(int itemId)
    {
        var itemInfo = new ItemInfo(itemId, 1);
        var noDataList = new List<int>();
        foreach (var item in _dicMaterialCom)
        {
            if (_dicMaterialItemInfo.TryGetValue(item.Key, out var itemDb))
            {
                if (itemDb is null)
                {
                    noDataList.Add(item.Key);
                }
            }
            else
            {
                noDataList.Add(item.Key);
            }
        }
        if (noDataList.Count == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_29"));
            return;
        }


        // Starts from the number of slots that already hold this item, so the ownership check
        // covers the pieces already placed.
        int addCount = 0;
        foreach (var item in _dicMaterialItemInfo)
        {
            if (item.Value.itemId == itemInfo.itemId)
            {
                addCount++;
            }
        }

        var alreadyAddedCount = 0;
        // For example, owning 3 with one already placed: the first empty slot checks 2 and the
        // second checks 3. Both pass, and the hint reports 2 added.
        for (int i = 0; i < noDataList.Count; i++)
        {
            var key = noDataList[i];
            addCount++;
            if (!Singleton<FragmentInlayModel>.Instance.CheckItemCount(itemId, addCount))
            {
                break;
            }
            else
            {
                if (_dicMaterialItemInfo.TryGetValue(key, out var value))
                {
                    if (value is null)
                    {
                        _dicMaterialItemInfo[key] = itemInfo;
                    }
                }
                else
                {
                    _dicMaterialItemInfo.Add(key, itemInfo);
                }
                alreadyAddedCount += 1;
            }
        }
        {
            this.UpdateMaterials();
            _uiMid.listItem.numItems = _listItemInfo.Count;
            this.UpdateInfo();
            var itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfo.itemId) ;
            // A zero added count means the first ownership check failed, so a not-enough hint is
            // shown instead.
            if (alreadyAddedCount > 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("FragmentInlayText_37", alreadyAddedCount, itemMeta.Name));
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_28"));
            }
        }
    }

    /// <summary>
    /// Deletes the slot's entry rather than setting it to null. Other methods treat missing and
    /// null entries the same way. The list and text are then refreshed.
    /// </summary>
    void DoRemoveMaterials(int index)
    {
        if (_dicMaterialItemInfo.TryGetValue(index, out var itemInfo))
        {
            _dicMaterialItemInfo.Remove(index);

        }

        this.UpdateMaterials();
        _uiMid.listItem.numItems = _listItemInfo.Count;
        this.UpdateInfo();
    }




}

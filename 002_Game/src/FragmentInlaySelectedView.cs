/*
 * Popup for choosing a fragment to put into one hole of an equipment position, opened with a
 * GameData that carries the hole meta, the equip position and an optional check flag. OnShow
 * builds the candidate list from the model, filtered by the type GetChangeType derives and sorted
 * by value. InitView then sets the title and button, and the list renderer draws each candidate
 * with its top value. Clicking a candidate broadcasts a preview of that hole and item, and hiding
 * broadcasts the same event with null. In check mode the list is view-only: both the click handler
 * and the add button return early.
 */
using FairyGUI;
using System.Collections.Generic;
using Game;

public class FragmentInlaySelectedView : UIPanelBase
{
    MidFragmentInlaySelectedView _uiMid;
    /// <summary>
    /// Hole being filled; its Type selects the position type and its Hole number keys the
    /// position's hole data.
    /// </summary>
    FragmentHoleMeta _curFragmentHoleMeta;
    EnumEquipPos _equipType;

    /// <summary>
    /// Inlay state of this position, read at show time; it supplies the item already in the hole.
    /// </summary>
    ClientFragmentInlayOnePosData _fragmentInlayOnePosData;
    /// <summary>
    /// Candidates in display order; listItem's selectedIndex indexes straight into this list.
    /// </summary>
    List<ItemPropertyData> _itemProperDataList;

    /// <summary>
    /// Fragment type filter from GetChangeType; 0 lists every type and gives the generic title and
    /// button text.
    /// </summary>
    int _pType;

    bool _check = false;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFragmentInlaySelectedView(view);

        _uiMid.listItem.itemRenderer = OnListItemRenderer;
        _uiMid.listItem.onClickItem.Set(OnClickListItem);
        _uiMid.btnAdd.onClick.Set(OnClickBtnAdd);

        InitAlphaMaskLayer();
        InitMaskOnClickClose();
    }

    public override void OnAddUIListener()
    {

    }

    public override void OnRemoveUIListener()
    {

    }

    public override void OnShow(object obj = null)
    {
        if (obj == null)
        {
            Hide();
            return;
        }

        GameData data = (GameData)obj;
        // A missing or wrongly typed required entry closes the popup instead of showing it.
        if (data["fragmentHoleMeta"] == null || !(data["fragmentHoleMeta"] is FragmentHoleMeta))
        {
            Hide();
            return;
        }

        if (data["equipType"] == null || !(data["equipType"] is EnumEquipPos))
        {
            Hide();
            return;
        }

        _equipType = (EnumEquipPos)data["equipType"];

        _curFragmentHoleMeta = data["fragmentHoleMeta"] as FragmentHoleMeta;
        _check = false;
        // check is optional and defaults to false when it is absent or not a bool.
        if (data["check"] != null && data["check"] is bool)
        {
            _check = (bool)data["check"];
        }

        _uiMid.ctrType.selectedIndex = _check ? 1 : 0;
        // Clear the old selection so Add cannot act on a row left over from an earlier opening.
        _uiMid.listItem.ClearSelection();

        _pType = GetChangeType(_check);
        view.visible = false;
        _fragmentInlayOnePosData = FragmentInlayModel.Instance.GetEquipPosData((FragmentInlayModel.PosType)_curFragmentHoleMeta.Type, (int)_equipType);
        _itemProperDataList = new List<ItemPropertyData>();
        var allItems = FragmentInlayModel.Instance.GetItemPropertyDatas((FragmentInlayModel.PosType)_curFragmentHoleMeta.Type, 0, 0);
        int instalId = 0;
        // Id of the item already in this hole, 0 when the hole is empty, so that item can be left
        // out of the choices.
        if (_fragmentInlayOnePosData._dicHole.TryGetValue(_curFragmentHoleMeta.Hole, out var itemId))
        {
            if (itemId != 0)
                instalId = itemId;
        }
        for (int i = 0; i < allItems.Count; i++)
        {
            ItemPropertyData itemData = allItems[i];
            string typeValue = itemData.GetItemMeta().TypeValue;
            var typeValues = Singleton<ItemModel>.Instance.GetFragmentInlayTypeValue(typeValue);
            int type = 0;
            // Only items whose type value yields exactly three numbers become candidates; the
            // first number is the fragment type matched against _pType.
            if (typeValues.Count == 3)
            {
                type = typeValues[0];
                if (_pType == 0 || type == _pType)
                {
                    // In check mode every matching item is listed; otherwise items with the
                    // installed item's id are dropped, so with item 5001 in the hole no 5001 is
                    // offered.
                    if (_check)
                        _itemProperDataList.Add(itemData);
                    else if (instalId == 0 || instalId != itemData.GetItemId())
                        _itemProperDataList.Add(itemData);
                }

            }
        }

        EnumJob selfJob = HeroModel.Instance.GetJob();
        // Order: third value descending, then second value descending, then fragment type
        // ascending with some job-dependent types moved last, then ItemIdx ascending.
        _itemProperDataList.Sort((a, b) =>
        {
            var aItemMeta = a.GetItemMeta();
            var bItemMeta = b.GetItemMeta();
            var aTypeValues = FragmentInlayModel.Instance.GetFragmentInlayTypeValue(aItemMeta.TypeValue);
            var bTypeValues = FragmentInlayModel.Instance.GetFragmentInlayTypeValue(bItemMeta.TypeValue);
            if (aTypeValues[2] == bTypeValues[2])
            {
                if (aTypeValues[1] == bTypeValues[1])
                {
                    var aType = aTypeValues[0];
                    var bType = bTypeValues[0];
                    // Adding 100 pushes the listed types behind all others; for a Berserker, types
                    // 3 and 5 with equal values compare as 103 and 5, so type 5 comes first.
                    if (selfJob == EnumJob.Berserker || selfJob == EnumJob.Dragon || selfJob == EnumJob.Valkyrie)
                    {
                        if (aType == 3 || aType == 13)
                        {
                            aType = aType + 100;
                        }
                        if (bType == 3 || bType == 13)
                        {
                            bType = bType + 100;
                        }
                    }
                    else if (selfJob == EnumJob.Elementalist)
                    {
                        if (aType == 2 || aType == 12)
                        {
                            aType = aType + 100;
                        }
                        if (bType == 2 || bType == 12)
                        {
                            bType = bType + 100;
                        }
                    }
                    if (aType == bType)
                    {
                        return aItemMeta.ItemIdx.CompareTo(bItemMeta.ItemIdx);
                    }
                    return aType.CompareTo(bType);
                }
                return bTypeValues[1].CompareTo(aTypeValues[1]);
            }
            return bTypeValues[2].CompareTo(aTypeValues[2]);
        });
        // With no candidate the popup shows a tip and closes without ever becoming visible.
        if (_itemProperDataList.Count <= 0)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_11"));
            Hide();
            return;
        }
        InitView();
        // Reveal the popup and place it beside the finger one frame after the list is filled.
        TimeManager.Instance.DelayDoByFrame(1, () =>
        {
            view.visible = true;
            UIHelper.Instance.SetUItoFingerPos(view, UIHelper.PopupPosTyp.LeftRight);
        });
    }

    public override void OnEnable()
    {

    }

    public override void OnHide()
    {
        // Sends the preview event with null, the same event that OnClickListItem sends with a
        // (hole, item id) tuple.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayPreview, null);
    }

    public override void OnDisable()
    {

    }

    void OnClickBtnAdd(EventContext context)
    {
        // Check mode is view-only.
        if (_check)
            return;

        int selectedIndex = _uiMid.listItem.selectedIndex;
        ItemPropertyData itemData = null;
        // The selection is range-checked because listItem.selectedIndex is -1 when nothing is
        // selected.
        if (selectedIndex >= 0 && selectedIndex < _itemProperDataList.Count)
        {
            itemData = _itemProperDataList[selectedIndex];
        }

        if (itemData == null)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_17"));
            return;
        }
        // The position's current property type decides the flow: 0 takes the first branch and any
        // other value takes the second.
        var (removePropType, _) = FragmentInlayModel.Instance.GetPropertyTypeAndValue((FragmentInlayModel.PosType)_curFragmentHoleMeta.Type, (int)_equipType);
        if (removePropType == 0)
        {
            // Join the removal-cost item names with commas for the confirm text; two cost items A
            // and B give A,B.
            string names = "";
            List<ItemInfo> costs = FragmentInlayModel.Instance.GetFragmentRemoveCost();
            for (int i = 0; i < costs.Count; i++)
            {
                var meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, costs[i].itemId) as ItemMeta;
                if (i == 0)
                {
                    names = meta.Name;
                }
                else
                {
                    names = names + "," + meta.Name;
                }
            }
            string title = LanguageManager.Get("ToolManager_1");
            string content = LanguageManager.GetFormat("FragmentInlayText_18", names);
            ToolManager.Instance.ShowCheck(title, content,
                () =>
                {
                    int hole = _curFragmentHoleMeta.Hole;
                    uint objId = itemData.ObjId;
                    FragmentInlayModule.Instance.SendInlay((int)_equipType, hole, objId, _curFragmentHoleMeta.Type);
                    Hide();
                }, null);
        }
        else
        {
            int hole = _curFragmentHoleMeta.Hole;
            uint objID = itemData.ObjId;
            // Replacing a filled hole asks for confirmation with the cost items listed; the
            // confirm callback checks each cost and, if any count is short, stops with a tip and
            // leaves the popup open.
            if (FragmentInlayModel.Instance.CheckPosIsEquiped(_fragmentInlayOnePosData, hole))
            {
                var removeCosts = FragmentInlayModel.Instance.GetFragmentRemoveCost();
                ToolManager.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("FragmentInlayText_25"),
                    () =>
                    {
                        bool haveFull = true;
                        for (int i = 0; i < removeCosts.Count; i++)
                        {
                            var data = removeCosts[i];
                            if (!ItemModel.Instance.CheckItemCount(data.itemId, data.itemCount, false))
                            {
                                haveFull = false; break;
                            }
                        }
                        if (!haveFull)
                        {
                            ToolManager.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_26"));
                            return;
                        }
                        FragmentInlayModule.Instance.SendInlay((int)_equipType, hole, objID, _curFragmentHoleMeta.Type);
                        Hide();
                    }, null, itemList: removeCosts);
                // Return here so the popup stays open until the confirm callback hides it; only
                // the empty-hole path falls through to Hide below.
                return;
            }
            else
            {
                FragmentInlayModule.Instance.SendInlay((int)_equipType, hole, objID, _curFragmentHoleMeta.Type);
            }
            Hide();
        }
    }

    void OnClickListItem(EventContext context)
    {
        int selectedIndex = _uiMid.listItem.selectedIndex;
        ItemPropertyData itemData = null;
        if (selectedIndex >= 0 && selectedIndex < _itemProperDataList.Count)
        {
            itemData = _itemProperDataList[selectedIndex];
        }
        if (itemData == null)
        {
            return;
        }

        if (_check)
            return;

        // This is a preview only; nothing is sent to the server until Add is pressed.
        var hole = _curFragmentHoleMeta.Hole;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFragmentInlayPreview, (hole, itemData.GetItemId()));
    }

    void InitView()
    {
        // Type 0 uses the generic title and the add button text; a specific type shows its name,
        // and the button text changes when the hole is already filled.
        if (_pType == 0)
        {
            _uiMid.textTitle.text = LanguageManager.Get("FragmentInlayText_21");
            _uiMid.btnAdd.title = LanguageManager.Get("FragmentInlayText_23");
        }
        else
        {
            FragmentTypeMeta meta = FragmentInlayModel.Instance.GetFragmentTypeMeta(_pType);
            _uiMid.textTitle.text = meta.Name;
            var nowPosData = FragmentInlayModel.Instance.GetEquipPosData((FragmentInlayModel.PosType)_curFragmentHoleMeta.Type, (int)_equipType);
            int hole = _curFragmentHoleMeta.Hole;
            if (FragmentInlayModel.Instance.CheckPosIsEquiped(nowPosData, hole))
            {
                _uiMid.btnAdd.title = LanguageManager.Get("FragmentInlayText_24");
            }
            else
            {
                _uiMid.btnAdd.title = LanguageManager.Get("FragmentInlayText_23");
            }
        }

        _uiMid.listItem.numItems = _itemProperDataList.Count;
    }

    void OnListItemRenderer(int index, GObject item)
    {
        ItemPropertyData itemData = _itemProperDataList[index];
        ItemMeta itemMeta = itemData.GetItemMeta();
        GComponent com = item as GComponent;
        CommonItemCom comItem = com.GetChild("comItem") as CommonItemCom;
        GTextField textTitle = com.GetChild("textTitle") as GTextField;
        GTextField textDes = com.GetChild("textDes") as GTextField;
        Controller ctContrast = com.GetController("ctContrast");
        // ctContrast is 1 only outside check mode with an empty hole; in check mode or with a
        // filled hole it is 0.
        if (_check)
        {
            ctContrast.selectedIndex = 0;
        }
        else
        {
            bool isInstalled = FragmentInlayModel.Instance.CheckPosIsEquiped(_fragmentInlayOnePosData, _curFragmentHoleMeta.Hole);
            ctContrast.selectedIndex = isInstalled ? 0 : 1;
        }
        comItem.SetData(itemData, true, true);
        textTitle.text = itemMeta.Name;

        int maxValue = 0;

        var typeValue = FragmentInlayModel.Instance.GetFragmentInlayTypeValue(itemMeta.TypeValue);
        // The third value is shown as the maximum; an item whose type value does not yield three
        // numbers shows 0.
        if (typeValue.Count == 3)
        {
            _ = typeValue[1];
            maxValue = typeValue[2];
        }

        textDes.text = LanguageManager.GetFormat("FragmentInlayText_3", maxValue);
    }

    /// <summary>
    /// Picks the type filter. In check mode, or when this hole is empty, it is the position's
    /// property type. When this hole is filled, it is that type only if another hole of the same
    /// position is also filled, and 0 otherwise. With holes 1 to 3, only hole 2 filled and hole 2
    /// chosen, the result is 0, so every type is offered.
    /// </summary>
    int GetChangeType(bool check)
    {
        int pType = 0;
        if (check)
        {
            var (type, _) = FragmentInlayModel.Instance.GetPropertyTypeAndValue((FragmentInlayModel.PosType)_curFragmentHoleMeta.Type, (int)_equipType);
            pType = type;
            return pType;
        }
        var posData = FragmentInlayModel.Instance.GetEquipPosData((FragmentInlayModel.PosType)_curFragmentHoleMeta.Type, (int)_equipType);
        var holeCfgs = FragmentInlayModel.Instance.GetFragmentHoleCfg((FragmentInlayModel.PosType)_curFragmentHoleMeta.Type);
        if (!FragmentInlayModel.Instance.CheckPosIsEquiped(posData, _curFragmentHoleMeta.Hole))
        {
            var (type, _) = FragmentInlayModel.Instance.GetPropertyTypeAndValue((FragmentInlayModel.PosType)_curFragmentHoleMeta.Type, (int)_equipType);
            pType = type;
            return pType;
        }
        bool isHaveInstalled = false;
        for (int i = 0; i < holeCfgs.Count; i++)
        {
            var cfg = holeCfgs[i];
            if (cfg.Hole != _curFragmentHoleMeta.Hole && FragmentInlayModel.Instance.CheckPosIsEquiped(posData, cfg.Hole))
            {
                isHaveInstalled = true;
                break;
            }
        }
        if (isHaveInstalled)
        {
            var (type, _) = FragmentInlayModel.Instance.GetPropertyTypeAndValue((FragmentInlayModel.PosType)_curFragmentHoleMeta.Type, (int)_equipType);
            pType = type;
        }
        return pType;
    }
}

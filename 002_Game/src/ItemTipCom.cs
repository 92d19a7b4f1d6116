/*
 * Shows a tooltip for one item in a FairyGUI panel. It fills the name, description, level
 * requirement, acquisition sources and gift-bag reward preview from the item's table meta, then
 * shows action buttons chosen by where the tip was opened from. ShowInfo must run first: it stores
 * the item id, the optional owned-item data, the source and the meta, and UpdateInfos then
 * rebuilds every section in a fixed order. The click handlers read those same stored fields, send
 * requests through singleton modules or open other panels, and usually hide the parent panel. The
 * reward preview is a nested list: OnRenderRewardList sizes and fills each row, and OnItemRender
 * fills each cell, both parsing the meta's TypeValue string again according to the gift Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FairyGUI;
using GameFramework;
using Google.Protobuf.Collections;
using NetCmd;
using UnityEngine;

public class ItemTipCom
{
    /// <summary>
    /// Panel that hosts this tip; most handlers end by calling its Hide, so the tip closes together
    /// with its host.
    /// </summary>
    private UIPanelBase _parent;
    /// <summary>
    /// Every widget is found by child name under this component in OnCreate, so those names must
    /// exist in the UI package.
    /// </summary>
    private GComponent _root;
    private GTextField _txtName;
    private GTextField _txtLevel;
    private GTextField _txtType;
    private GRichTextField _txtDes;
    private GList _listInfoMsg;
    private GComponent _listBtns;
    private GButton _btnUse;
    private GButton _btnUpLevel;
    private GButton _btnDrop;
    private GButton _btnResolve;
    private GButton _btnToStorage;
    private GButton _btnToBag;
    private GButton _btnToStorageAll;
    private GButton _btnToBagAll;
    private GButton _btnPutOut;
    private GButton _btnChange;
    private GButton _btnLock;
    /// <summary>
    /// Page index of the lock button; OnClickBtnLock ignores clicks while it is 0, and
    /// UpdateLockInfo sets it from cBtnSourceType values.
    /// </summary>
    private Controller _cBtnLock;
    private Controller _cBtnSource;
    private GComponent _sourceTitle;
    private GComponent _rewardPreview;
    private GList _rewardList;
    
    
    
    /// <summary>
    /// Inner list that holds the action buttons; UpdateBtns sets its columnGap and height from how
    /// many buttons it made visible.
    /// </summary>
    private GList btnlist;
    /// <summary>
    /// SetInfoLine looks up an existing line wrapper for a row component here before building a new
    /// EquipTipLineItem.
    /// </summary>
    private Dictionary<GComponent, EquipTipLineItem> _items = new Dictionary<GComponent, EquipTipLineItem>();
    /// <summary>
    /// Separator objects created by GetLineObject from the Common package.
    /// </summary>
    private List<GObject> _lines = new List<GObject>();
    private const string _linePath = "common_tc1_line";
    /// <summary>
    /// Table id passed to ShowInfo; UpdateInfos queries the meta again from it, so a refresh reads
    /// current table data.
    /// </summary>
    private int _itemId;
    /// <summary>
    /// The owned item instance; preview tips can pass null, which makes the drop, resolve, use and
    /// button-building paths return early.
    /// </summary>
    private ItemPropertyData _itemData;
    private ItemMeta _itemMeta;
    /// <summary>
    /// Where the tip was opened from; it picks the button set in UpdateBtns and the branch taken by
    /// several click handlers.
    /// </summary>
    private ItemEquipTipSource _tipSource;
    private Action<int, ItemPropertyData> _customFunc;
    private GList _listSource;
    /// <summary>
    /// Parsed once in OnCreate and handed to every EquipTipLineItem that SetInfoLine creates.
    /// </summary>
    private Color _color;


    //奖励预览相关
    private List<ItemInfo> itemInfos;
    /// <summary>
    /// Drop table set by OnRenderRewardList for gift Types 4 and 7; OnItemRender then uses it to
    /// total a group's odds, so a row must render before its cells.
    /// </summary>
    private DropCommonDao dao;
    /// <summary>
    /// Drop entries of the row being rendered; OnItemRender reassigns it from the inner list's data
    /// for each cell.
    /// </summary>
    private List<DropCommonMeta> metas;
    private GLoader _imgQuality2;
    private CommonItemCom _comItem;
    /// <summary>
    /// Jump keys from UpdateBaseInfos; OnRenderListSources indexes into it, so _listSource.numItems
    /// must never exceed its count.
    /// </summary>
    private List<string> jumpStrList;
    /// <summary>
    /// Per-item-id hooks that OnClickUse runs before any other use logic, where false stops the
    /// click. Both entries return false on every path, so for ids 4001 and 9002 the click only
    /// shows a tip line or opens panels.
    /// </summary>
    private Dictionary<int, Func<bool>> SepcialItemOnUse = new Dictionary<int, Func<bool>>()
    {
        { 4001, () =>
        {
            // The player has no guild, so a tip line is shown and the use stops.
            if (!Singleton<GuildModel>.Instance.HasGuild())
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("ItemTips2");
                return false;
            }
            // The item tip view is hidden before the guild panels open so it does not stay on top
            // of them.
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TipsItemView);
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildMembersManagedPanel);
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuildActivityDonationView);
            return false;
        } },
        { 9002, () =>
        {
            // The handler only continues when the function is open; otherwise it shows a tip line
            // and stops.
            if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GodMoon))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("LimitTimeStr_5");
                return false;
            }
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TipsItemView);
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.RechargeActivityView, 100045);
            return false;
        } },
    };

    /// <summary>
    /// Binds every widget at construction, so root must already contain all the named children.
    /// </summary>
    public ItemTipCom(GComponent root, UIPanelBase parent)
    {
        _root = root;
        _parent = parent;
        OnCreate();
    }

    /// <summary>
    /// onClick.Set replaces any earlier handler rather than adding one, so a click never fires
    /// twice. The action buttons are children of btnlist inside listBtns, while the lock button
    /// sits directly on root.
    /// </summary>
    private void OnCreate()
    {
        _txtName = _root.GetChild("txtName").asTextField;
        _txtLevel = _root.GetChild("txtLevel").asTextField;
        _txtType = _root.GetChild("txtType").asTextField;
        _txtDes = _root.GetChild("txtDes").asRichTextField;
        _listInfoMsg = _root.GetChild("listInfoMsg").asList;
        _listBtns = _root.GetChild("listBtns").asCom;
        btnlist = _listBtns.GetChild("btnlist").asList;
        _cBtnSource = _listBtns.GetController("cBtnSource");
        _btnUse = btnlist.GetChild("btnUse").asButton;
        _btnUse.onClick.Set(OnClickUse);
        _btnUpLevel = btnlist.GetChild("btnUpLevel").asButton;
        _btnUpLevel.onClick.Set(OnClickUpLevel);
        _btnDrop = btnlist.GetChild("btnDrop").asButton;
        _btnDrop.onClick.Set(OnClickDrop);
        _btnResolve = btnlist.GetChild("btnResolve").asButton;
        _btnResolve.onClick.Set(OnClickResolve);
        _btnToStorage = btnlist.GetChild("btnToStorage").asButton;
        _btnToStorage.onClick.Set(OnClickToStorage);
        _btnToBag = btnlist.GetChild("btnToBag").asButton;
        _btnToBag.onClick.Set(OnClickToBag);
        _btnToStorageAll = btnlist.GetChild("btnToStorageAll").asButton;
        _btnToStorageAll.onClick.Set(OnClickToStorageAll);
        _btnToBagAll = btnlist.GetChild("btnToBagAll").asButton;
        _btnToBagAll.onClick.Set(OnClickToBagAll);
        _btnPutOut = btnlist.GetChild("btnPutOut").asButton;
        _btnPutOut.onClick.Set(OnClickPutOut);
        _btnChange = btnlist.GetChild("btnChange").asButton;
        _btnChange.onClick.Set(OnClickChange);
        _btnLock = _root.GetChild("btnLock").asButton;
        _btnLock.onClick.Set(OnClickBtnLock);
        _cBtnLock = _btnLock.GetController("clock");
        _color = Singleton<ToolManager>.Instance.GetColorByCode("#EAE6D0");

        _sourceTitle = _root.GetChild("source").asCom;
        _rewardPreview = _root.GetChild("rewardPreview").asCom;
        _rewardList = _rewardPreview.GetChild("rewardList").asList;
        // The renderer is assigned here so that later numItems assignments in UpdateRewardList can
        // call it.
        _rewardList.itemRenderer = OnRenderRewardList;
        _imgQuality2 = _root.GetChild("imgQuality2").asLoader;
        // An `as` cast, so _comItem is null if the child is not built as a CommonItemCom.
        _comItem = _root.GetChild("itemCom") as CommonItemCom;

        // Source rows render through OnRenderListSources, and clicking one jumps using the key
        // stored in that row's data.
        _listSource = _root.GetChild("listSource") as GList;
        _listSource.itemRenderer = OnRenderListSources;
        _listSource.onClickItem.Add(onClickListSourceItem);
    }

    /// <summary>
    /// Refreshes only the lock controller, without rebuilding the rest of the tip.
    /// </summary>
    public void OnItemLock()
    {
        UpdateLockInfo();
    }

    /// <summary>
    /// Resolve output is scaled to the whole stack: if one unit gives 3 of an item and the stack
    /// holds 5, the confirm dialog lists 15. Locked items are refused. Clothing that is not in the
    /// dress room goes through one extra warning dialog before the resolve confirm.
    /// </summary>
    private void OnClickResolve(EventContext context)
    {
        if (_itemData == null)
        {
            return;
        }

        List<ItemInfo> itemInfos = _itemData.GetResolveItems();
        List<ItemInfo> totalItemInfos = new List<ItemInfo>();
        for (int i = 0; i < itemInfos.Count; i++)
        {
            int count = itemInfos[i].itemCount * _itemData.GetItemCount();
            totalItemInfos.Add(new ItemInfo(itemInfos[i].itemId, count));
        }

        // The lock test uses the table id, so a lock covers every stack of that item.
        if (Singleton<ItemModel>.Instance.IsLockItem(_itemData.GetItemId()))
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ItemTipsUI9"));
            return;
        }

        if (_itemData.GetItemMeta().Kind == EnumItemKind.CLOTHING
            && !Singleton<WardrobeModel>.Instance.IsDressRoom(_itemData.GetItemMeta().ItemIdx))
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
                LanguageManager.Get("ItemTipsUI12"),
                () =>
                {
                    Singleton<ToolManager>.Instance.ShowCheck(
                        LanguageManager.Get("ToolManager_14"),
                        LanguageManager.Get("Resolve_UI_8"),
                        () =>
                        {
                            // The request names the object id, so only this stack is resolved.
                            Singleton<ItemModule>.Instance.SendItemResolve(new List<uint> {_itemData.ObjId});
                        }, null, UIParamTipCheck.CtType.OkAndCancel,
                        "", "", 0, UIParamTipCheck.KeepType.Cancel, "",
                        0, "", totalItemInfos);
                    // The parent is hidden as soon as the second dialog opens, not when the player
                    // confirms it.
                    _parent.Hide();
                }, null, UIParamTipCheck.CtType.OkAndCancel,
                "", "", 0, UIParamTipCheck.KeepType.Cancel, "",
                0, "");
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_14"),
                LanguageManager.Get("Resolve_UI_8"),
                () =>
                {
                    // The callback reads _itemData when the player confirms, not when the dialog
                    // opened.
                    Singleton<ItemModule>.Instance.SendItemResolve(new List<uint> {_itemData.ObjId});
                }, null, UIParamTipCheck.CtType.OkAndCancel,
                "", "", 0, UIParamTipCheck.KeepType.Cancel, "",
                0, "", totalItemInfos);
            _parent.Hide();
        }
    }
    
    /// <summary>
    /// The clicked row's data holds the jump key written by OnRenderListSources; the parent hides
    /// only when JumpToView reports that a jump happened.
    /// </summary>
    private void onClickListSourceItem(EventContext context)
    {
        string targetId = ((GButton)context.data).data.ToString();
        if (Singleton<ItemModel>.Instance.JumpToView(targetId,_itemId))
        {
            _parent.Hide();
        }
    }

    /// <summary>
    /// Checks run in order: owned data present, the meta allows destroying, the item is not locked,
    /// then a confirm that shows the name and stack count. The peck request is sent only on
    /// confirm.
    /// </summary>
    private void OnClickDrop(EventContext context)
    {
        if (_itemData == null)
        {
            return;
        }

        if (_itemMeta.IsCanDestroy() == false)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(
                LanguageManager.Get("ToolManager_5"));
            return;
        }

        if (Singleton<ItemModel>.Instance.IsLockItem(_itemData.GetItemId()))
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ItemTipsUI9"));
            return;
        }

        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
            string.Format(LanguageManager.Get("ToolManager_4"),
                _itemMeta.Name, _itemData.GetItemCount()),
            () => { Singleton<ItemModule>.Instance.SendItemPeck(_itemData.ObjId); },
            null, UIParamTipCheck.CtType.OkAndCancel,
            "", "", 0, UIParamTipCheck.KeepType.Cancel, "",
            0, "");
        _parent.Hide();
    }

    /// <summary>
    /// Acts only for fragment inlay items, jumping to a fixed interface id and closing the tip; any
    /// other kind does nothing.
    /// </summary>
    private void OnClickUpLevel(EventContext context)
    {
        if (_itemData.GetItemKind() == EnumItemKind.FRAGMENT_INLAY)
        {
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(100080, "", 0);
            _parent.Hide();
        }
    }

    /// <summary>
    /// Runs a chain of checks in which the first branch that handles the item returns. The order
    /// is: id hooks, clothing already in the dress room, fragment inlay, wing already owned,
    /// activity item, self-select gift, box gifts, then plain use with an optional amount selector.
    /// </summary>
    private void OnClickUse(EventContext context)
    {
        if (_itemData == null)
        {
            return;
        }

        if (SepcialItemOnUse.TryGetValue(_itemData.GetItemId(), out var ac))
        {
            if (!ac())
            {
                return;
            }
        }

        // Clothing that is already in the dress room cannot be used again, so only a tip line is
        // shown.
        if (_itemData.GetItemKind() == EnumItemKind.CLOTHING &&
            Singleton<WardrobeModel>.Instance.IsDressRoom(_itemId))
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WardrobeView_7"));
            return;
        }

        if (_itemData.GetItemKind() == EnumItemKind.FRAGMENT_INLAY)
        {
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(100079, "", 0);
            _parent.Hide();
            return;
        }

        // For wing items, TypeValue must parse as a wing id. If that wing is already owned, the
        // wing view opens instead; if it is not owned, the item falls through to a normal use. A
        // parse failure logs an error and stops.
        if (_itemData.GetItemKind() == EnumItemKind.DaLei_Wing)
        {
            if (int.TryParse(_itemMeta.TypeValue, out var wingId))
            {
                if (Singleton<WingModel>.Instance.GetCOneWing(wingId) != null)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_22"));
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WingMainView);
                    _parent.Hide();
                    return;
                }
            }
            else
            {
                Logger.LogError($"翅膀 {_itemData.GetItemId()} TypeValue  配置错误");
                return;
            }
        }

        // CheckAcItemUse returns true once it has opened the activity view itself.
        if (CheckAcItemUse())
        {
            return;
        }

        // A Type 2 gift bag opens the self-select panel with the item data instead of being used
        // directly.
        if (_itemData.GetItemKind() == EnumItemKind.GIFTBAG && _itemMeta.Type == 2)
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsSelfSelectView, 0, false, _itemData);
            _parent.Hide();
            return;
        }

        // Keeps only the bag's gift bags whose meta Type is 7. Using one of them, or item 100003,
        // opens TreasureBoxView when that function is open.
        var itemInfos = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.GIFTBAG);
        itemInfos.RemoveAll((bagItem) => !CheckIsBoxType(bagItem.GetItemId()));
        if (_itemData.GetItemId() == 100003 &&
            Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TreasureBox))
        {
            Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("TreasureBoxView");
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TipsItemView);
            return;
        }

        for (int i = 0; i < itemInfos.Count; i++)
        {
            if (_itemData.GetItemId() ==
                itemInfos[i].GetItemId() &&
                Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TreasureBox))
            {
                Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("TreasureBoxView");
                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TipsItemView);
                return;
            }
        }

        // With more than one unit, the selector is capped at the smaller of the stack size and
        // AddLimit; for example, a stack of 50 with AddLimit 10 allows at most 10.
        if (_itemData.GetItemCount() > 1)
        {
            var addLimit = _itemData.GetItemMeta().AddLimit;
            var maxNum = Math.Min(_itemData.GetItemCount(), addLimit);
            Singleton<ToolManager>.Instance.ShowNumSelectByMaxNum(maxNum,
                (useNum) => { Singleton<ItemModel>.Instance.UseItem(_itemData.ObjId, useNum); });
        }
        else
        {
            Singleton<ItemModel>.Instance.UseItem(_itemData.ObjId);
        }

        // The parent hides right after the selector or the use request, while the selector
        // callback still uses _itemData.ObjId.
        _parent.Hide();
    }

    /// <summary>
    /// When the source is composite put-on, this button confirms equipping a fragment instead of
    /// storing it. Otherwise it moves items from the bag to the warehouse, asking for an amount
    /// only when the stack holds more than 1.
    /// </summary>
    private void OnClickToStorage(EventContext context)
    {
        if (_tipSource == ItemEquipTipSource.FragmentOptCompositeOptPutOn)
        {
            if (Singleton<ItemModel>.Instance.IsLockItem(_itemMeta.ItemIdx))
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ItemTipsUI9"));
                return;
            }

            Singleton<FragmentInlayModel>.Instance.OptCompositeOptPutOn();
            _parent.Hide();
            return;
        }

        var count = _itemData.GetItemCount();
        if (count > 1)
        {
            // In the selector path, the tip closes only after an amount is chosen.
            Singleton<ToolManager>.Instance.ShowNumSelectByMaxNum(count, (curNum) =>
            {
                Singleton<WarehouseModule>.Instance.SendItemBagToWarehouse(_itemData.ObjId, curNum);
                _parent.Hide();
            });
        }
        else
        {
            Singleton<WarehouseModule>.Instance.SendItemBagToWarehouse(_itemData.ObjId, 1);
            _parent.Hide();
        }
    }

    /// <summary>
    /// Mirror of OnClickToStorage in the other direction, without the fragment branch.
    /// </summary>
    private void OnClickToBag(EventContext context)
    {
        var count = _itemData.GetItemCount();
        if (count > 1)
        {
            Singleton<ToolManager>.Instance.ShowNumSelectByMaxNum(count, (curNum) =>
            {
                Singleton<WarehouseModule>.Instance.SendItemWarehouseToBag(_itemData.ObjId, curNum);
                _parent.Hide();
            });
        }
        else
        {
            Singleton<WarehouseModule>.Instance.SendItemWarehouseToBag(_itemData.ObjId, 1);
            _parent.Hide();
        }
    }

    /// <summary>
    /// Moves the whole stack in one request with no selector, or confirms equipping all fragments
    /// when the source is composite put-on.
    /// </summary>
    private void OnClickToStorageAll(EventContext context)
    {
        if (_tipSource == ItemEquipTipSource.FragmentOptCompositeOptPutOn)
        {
            if (Singleton<ItemModel>.Instance.IsLockItem(_itemMeta.ItemIdx))
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ItemTipsUI9"));
                return;
            }

            Singleton<FragmentInlayModel>.Instance.OptCompositeOptPutOnAll();
            _parent.Hide();
            return;
        }

        var count = _itemData.GetItemCount();
        Singleton<WarehouseModule>.Instance.SendItemBagToWarehouse(_itemData.ObjId, count);
        _parent.Hide();
    }

    private void OnClickToBagAll(EventContext context)
    {
        var count = _itemData.GetItemCount();
        Singleton<WarehouseModule>.Instance.SendItemWarehouseToBag(_itemData.ObjId, count);
        _parent.Hide();
    }

    /// <summary>
    /// Only the FragmentOpt source triggers a change; any other source just closes the tip.
    /// </summary>
    private void OnClickChange(EventContext context)
    {
        if (_tipSource == ItemEquipTipSource.FragmentOpt)
        {
            Singleton<FragmentInlayModel>.Instance.OptChange();
        }

        _parent.Hide();
    }

    /// <summary>
    /// Toggles the lock flag for this item's table id. Clicks are ignored while the controller
    /// shows page 0, in Preview or FragmentOpt tips, or when no meta was found.
    /// </summary>
    private void OnClickBtnLock(EventContext context)
    {
        if (_cBtnLock.selectedIndex == 0)
        {
            return;
        }

        if (_tipSource == ItemEquipTipSource.Preview 
            || _tipSource == ItemEquipTipSource.FragmentOpt)
        {
            return;
        }

        if (_itemMeta == null)
        {
            return;
        }

        var itemId = _itemMeta.ItemIdx;
        Singleton<ItemModel>.Instance.SetLockItemData(itemId, !Singleton<ItemModel>.Instance.IsLockItem(itemId));
    }

    /// <summary>
    /// Unmounts or takes off a fragment depending on the source; other sources only close the tip.
    /// </summary>
    private void OnClickPutOut(EventContext context)
    {
        if (_tipSource == ItemEquipTipSource.FragmentOpt)
        {
            Singleton<FragmentInlayModel>.Instance.OptUnmount();
        }
        else if (_tipSource == ItemEquipTipSource.FragmentOptCompositeOptTakeOff)
        {
            Singleton<FragmentInlayModel>.Instance.OptCompositeOptTakeOff();
        }

        _parent.Hide();
    }

    /// <summary>
    /// Entry point for each display. It resets the lock page, stores the arguments, loads the meta
    /// and rebuilds all sections. In the editor or a mother package with GM click-fetch enabled, it
    /// also sends a make command for one of this item. The quality frame and item icon are set
    /// last.
    /// </summary>
    public void ShowInfo(int itemId, ItemPropertyData itemData = null, ItemEquipTipSource tipSource =
        ItemEquipTipSource.Preview, string customBtnText = "",Action<int, ItemPropertyData> customFunc = null)
    {
        _cBtnLock.selectedIndex = 0;
        _itemId = itemId;
        _itemData = itemData;
        _itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _itemId) as ItemMeta;
        _customFunc = customFunc;
        _tipSource = tipSource;

        UpdateInfos();
        //GM增加检索
        if (Application.isEditor || GlobalVar.IsMotherPackage())
        {
            if (Singleton<GMModel>.Instance.isGetItemByClick)
            {
                // Sends a GM chat command that creates one unit of the shown item.
                Singleton<ChatModule>.Instance.DoGMCode($"@make {_itemMeta.ItemIdx} {1}");
            }
        }


        _imgQuality2.url = Singleton<UIHelper>.Instance.GetItemQualityFrame3Url(_itemMeta.Quality);
        _comItem.SetData(_itemId, -1);
    }

    /// <summary>
    /// Clearing _listInfoMsg first lets UpdatePropInfos append rows from scratch. Both lists are
    /// resized to fit only after every section has filled them.
    /// </summary>
    public void UpdateInfos()
    {
        _itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _itemId) as ItemMeta;
        _listInfoMsg.numItems = 0;
        UpdateBaseInfos();
        UpdatePropInfos();
        UpdateLockInfo();
        UpdateBtns();

        _listSource.ResizeToFit();
        _listInfoMsg.ResizeToFit();
    }

    /// <summary>
    /// Only fragment inlay items opened from a source other than Preview or FragmentOpt get a
    /// nonzero page: Destroy (2) when locked, ResolveAndDestroy (1) when unlocked. All other cases
    /// show page 0, which disables the lock click.
    /// </summary>
    public void UpdateLockInfo()
    {
        if (_itemMeta.Kind != EnumItemKind.FRAGMENT_INLAY)
        {
            _cBtnLock.selectedIndex = 0;
        }
        else
        {
            if (_tipSource == ItemEquipTipSource.Preview || _tipSource == ItemEquipTipSource.FragmentOpt)
            {
                _cBtnLock.selectedIndex = 0;
                return;
            }

            _cBtnLock.selectedIndex = Singleton<ItemModel>.Instance.IsLockItem(_itemMeta.ItemIdx)
                ? (int) cBtnSourceType.Destroy
                : (int) cBtnSourceType.ResolveAndDestroy;
        }
    }

    /// <summary>
    /// In developer mode, the item id is appended to the coloured name, for example "Name(1001)".
    /// </summary>
    private void UpdateBaseInfos()
    {
        if (DeveloperMode.isEnable)
        {
            _txtName.text = Singleton<UIHelper>.Instance.GetItemColorNameByQuality(
                $"{_itemMeta.Name}({_itemId})", _itemMeta.Quality);
        }
        else
        {
            _txtName.text = Singleton<UIHelper>.Instance.GetItemColorNameByQuality(_itemMeta.Name, _itemMeta.Quality);
        }


        _txtDes.text = _itemMeta.Description;
        if (_itemMeta.Kind == EnumItemKind.FRAGMENT_INLAY)
        {
            // Only a list of exactly three values is used: the first is the position type and the
            // second is the level. Any other count leaves both at 0, so a list [2, 5, 9] shows
            // level 5 for position type 2.
            var typeValues = Singleton<ItemModel>.Instance.GetFragmentInlayTypeValue(_itemMeta.TypeValue);
            var posType = 0;
            var level = 0;
            if (typeValues.Count == 3)
            {
                posType = typeValues[0];
                level = typeValues[1];
                var _ = typeValues[2];
            }

            var typeMeta = Singleton<FragmentInlayModel>.Instance.GetFragmentTypeMeta(posType);
            var name = "";
            if (typeMeta != null)
            {
                name = typeMeta.Name;
            }

            _txtLevel.text = LanguageManager.GetFormat("FragmentInlayLevelStr", level.ToString());
            // The type label joins language text keyed by the meta Type with the fragment type's
            // name, which is empty when no type meta is found.
            _txtType.text = LanguageManager.GetFormat("FragmentInlayTypeStr",
                LanguageManager.Get($"FragmentInlayPosType_{_itemMeta.Type}") + name);
            _txtLevel.visible = true;
            _txtType.visible = true;
        }
        else
        {
            _txtLevel.visible = false;
            _txtType.visible = false;
        }

        // Composite put-on and take-off tips never show sources; every other tip shows them only
        // if at least one jump key exists.
        if (_tipSource != ItemEquipTipSource.FragmentOptCompositeOptPutOn 
         && _tipSource != ItemEquipTipSource.FragmentOptCompositeOptTakeOff)
        {
            jumpStrList = Singleton<ItemModel>.Instance.GetJumpStrList(_itemMeta);
            if (jumpStrList.Count > 0)
            {
                // Setting numItems makes _listSource render each row from jumpStrList, which must
                // be assigned just before.
                _listSource.numItems = jumpStrList.Count;
                _sourceTitle.visible = true;
                _listSource.visible = true;
            }
            else
            {
                _sourceTitle.visible = false;
                _listSource.visible = false;
            }
            
        }
        else
        {
            _sourceTitle.visible = false;
            _listSource.visible = false;
        }

        UpdateRewardList();
    }

    /// <summary>
    /// Gift bags get one row per drop group for Types 4 and 7, and a single row for any other Type.
    /// Non-gift items collapse the preview to zero height. Each row is 170 high with a 5 gap, so 3
    /// groups give a list of 170*3 + 2*5 = 520 and a preview of 170*3 + 50 = 560.
    /// </summary>
    private void UpdateRewardList()
    {
        if (_itemMeta.Kind == EnumItemKind.GIFTBAG)
        {
            _rewardPreview.visible = true;
            _rewardList.visible = true;

            if (_itemMeta.Type != 4 && 
                _itemMeta.Type != 7 && 
                _itemMeta.Type != 3)
            {
                _rewardList.numItems = 1;
                _rewardList.SetSize(431, 170);
                _rewardPreview.SetSize(431, 220);
            }
            else
            {
                if (!string.IsNullOrEmpty(_itemMeta.TypeValue))
                {
                    if (_itemMeta.Type == 4 || _itemMeta.Type == 7)
                    {
                        // The drop id is the first comma-separated value of TypeValue; int.Parse
                        // throws if it is not numeric.
                        int dropId = int.Parse(_itemMeta.TypeValue.Split(',')[0]);

                        var dropDao = Singleton<DaoManager>.Instance.GetDao(DBName.DropCommonDB) as DropCommonDao;

                        // 获取掉落组 
                        var dictMetas = dropDao.GetDictMetasByGroupId(dropId);
                     
                        // The number of rows equals the number of drop groups returned for that
                        // drop id.
                        int groupCount = dictMetas.Count;

                        _rewardList.numItems = groupCount;

                        _rewardList.SetSize(431, 170 * groupCount + (groupCount - 1) * 5);
                        _rewardPreview.SetSize(431, 170 * groupCount + 50);
                    }
                    else
                    {
                        _rewardList.numItems = 1;
                        _rewardList.SetSize(431, 170);
                        _rewardPreview.SetSize(431, 220);
                    }
                }
            }
        }
        else
        {
            // The preview is hidden and also sized to zero height so that the layout below closes
            // the gap.
            _rewardList.visible = false;
            _rewardPreview.visible = false;
            _rewardList.SetSize(431, 0);
            _rewardPreview.SetSize(431, 0);
        }
    }

    /// <summary>
    /// The only info row is the level requirement, drawn in red (#CE4F56) while the hero's level is
    /// below NeedLv. A separator follows the row. zstring.Block scopes the temporary strings built
    /// inside it.
    /// </summary>
    private void UpdatePropInfos()
    {
        bool showLine = false;
        using (zstring.Block())
        {
            if (_itemMeta.NeedLv > 0)
            {
                if (Singleton<HeroModel>.Instance.GetLevel() < _itemMeta.NeedLv)
                {
                    // AddItemFromPool reuses rows that UpdateInfos returned to the pool when it
                    // cleared the list.
                    SetInfoLine(_listInfoMsg.AddItemFromPool().asCom, " ".ToZstring(),
                        LanguageManager.GetZFormat("TipsItem_2", _itemMeta.NeedLv), null, "#CE4F56");
                }
                else
                {
                    SetInfoLine(_listInfoMsg.AddItemFromPool().asCom, " ".ToZstring(),
                        LanguageManager.GetZFormat("TipsItem_2", _itemMeta.NeedLv));
                }

                showLine = true;
            }

            if (showLine)
            {
                // Appends separator 0 after the info rows.
                _listInfoMsg.AddChild(GetLineObject(0));
            }
        }
    }

    /// <summary>
    /// HideBtns runs first so buttons from the previous item never stay visible. Fragment sources
    /// show a fixed set, while other sources decide per item. Exactly two buttons get a 120 gap;
    /// any other count gets none, and the row is 69 high or collapsed to 0.
    /// </summary>
    private void UpdateBtns()
    {
        var showBtnCount = 0;
        HideBtns();
        if (_tipSource == ItemEquipTipSource.FragmentOpt)
        {
            _btnPutOut.visible = true;
            showBtnCount++;
            _btnChange.visible = true;
            showBtnCount++;

            if (showBtnCount == 2)
            {
                btnlist.columnGap = 120;
            }
            else
            {
                btnlist.columnGap = 0;
            }

            btnlist.height = showBtnCount > 0 ? 69 : 0;
        }
        else if (_tipSource == ItemEquipTipSource.FragmentOptCompositeOptPutOn)
        {
            _btnToStorage.visible = true; //装备确认
            showBtnCount++;
            _btnToStorageAll.visible = true; //全部装备确认
            showBtnCount++;

            if (showBtnCount == 2)
            {
                btnlist.columnGap = 120;
            }
            else
            {
                btnlist.columnGap = 0;
            }

            btnlist.height = showBtnCount > 0 ? 69 : 0;
        }
        else if (_tipSource == ItemEquipTipSource.FragmentOptCompositeOptTakeOff)
        {
            _btnPutOut.visible = true; //卸下碎片
            showBtnCount++;

            if (showBtnCount == 2)
            {
                btnlist.columnGap = 120;
            }
            else
            {
                btnlist.columnGap = 0;
            }

            btnlist.height = showBtnCount > 0 ? 69 : 0;
        }
        else
        {
            // Without owned data, the method returns with every button hidden, and btnlist keeps
            // its previous gap and height.
            if (_itemData == null)
            {
                return;
            }

            if (_tipSource == ItemEquipTipSource.BagToStorage ||
                _tipSource == ItemEquipTipSource.StorageToBag)
            {
                // Storage buttons appear only for items whose meta Storage is 1, and the source
                // picks the direction. The "all" variant appears only when more than one unit is
                // held.
                if (_itemData.GetItemMeta().Storage == 1)
                {
                    _btnToStorage.visible = _tipSource == ItemEquipTipSource.BagToStorage;
                    _btnToBag.visible = _tipSource == ItemEquipTipSource.StorageToBag;
                    showBtnCount++;
                    if (_itemData.GetItemCount() > 1)
                    {
                        _btnToStorageAll.visible = _tipSource == ItemEquipTipSource.BagToStorage;
                        _btnToBagAll.visible = _tipSource == ItemEquipTipSource.StorageToBag;
                        showBtnCount++;
                    }
                }
            }
            else
            {
                if (_itemMeta.IsCanDestroy())
                {
                    _btnDrop.visible = true;
                    showBtnCount++;
                }

                if (_itemMeta.Disassemble.Count > 0)
                {
                    _btnResolve.visible = true;
                    showBtnCount++;
                }

                // Use is offered for every kind except PROP.
                if (_itemData.GetItemMeta().Kind != EnumItemKind.PROP)
                {
                    _btnUse.visible = true;
                    showBtnCount++;
                }

                // Upgrade appears only when synthesis is open, the type values hold exactly three
                // entries, and a composite meta exists for this position type and level.
                if (_itemData.GetItemMeta().Kind == EnumItemKind.FRAGMENT_INLAY
                    && Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.FragmentInlaySyn))
                {
                    List<int> typeValues = Singleton<FragmentInlayModel>.Instance
                        .GetFragmentInlayTypeValue(_itemData.GetItemMeta().TypeValue);
                    if (typeValues.Count == 3)
                    {
                        var level = typeValues[1];
                        if (Singleton<FragmentInlayModel>.Instance.GetFragmentCompositeMeta(
                            (FragmentInlayModel.PosType) _itemMeta.Type, level) != null)
                        {
                            _btnUpLevel.visible = true;
                            showBtnCount++;
                        }
                    }
                }
            }

            btnlist.columnGap = showBtnCount == 2 ? 120 : 0;
            btnlist.height = showBtnCount > 0 ? 69 : 0;
        }
    }

    private void HideBtns()
    {
        _btnDrop.visible = false;
        _btnResolve.visible = false;
        _btnUse.visible = false;
        _btnToStorage.visible = false;
        _btnToBag.visible = false;
        _btnToBagAll.visible = false;
        _btnToStorageAll.visible = false;
        _btnUpLevel.visible = false;
        _btnPutOut.visible = false;
        _btnChange.visible = false;
    }

    /// <summary>
    /// The row's title and data come from the link meta; when no link meta is found, the row keeps
    /// whatever it showed before.
    /// </summary>
    private void OnRenderListSources(int index,GObject item)
    {
        var jumpStr = jumpStrList[index];
        var linkMeta = Singleton<ItemModel>.Instance.GetJumpInterfaceLinkMeta(jumpStr);
        if (linkMeta!=null)
        {
            (item as GButton).data = jumpStr;
            (item as GButton).title = linkMeta.TargetName;
        }
    }

    /// <summary>
    /// Renders one preview row. It labels the row with index+1 and sets up a virtual inner list
    /// that OnItemRender fills. For Types 1, 2 and the others outside 3/4/7, it parses the shared
    /// itemInfos; for Types 4 and 7 it takes this row's drop group; for Type 3 it counts the
    /// entries that match the hero.
    /// </summary>
    private void OnRenderRewardList(int index, GObject item)
    {
        GList giftBagList = item.asCom.GetChild("list").asList;
        item.asCom.GetChild("text").asTextField.text = string.Format(LanguageManager.Get("ItemTips1"),index+1);
        giftBagList.itemRenderer = OnItemRender;
        // SetVirtual is called after itemRenderer is assigned, so the virtual list already has a
        // renderer to use.
        giftBagList.SetVirtual();

        if (_itemMeta.Kind != EnumItemKind.GIFTBAG 
            || (_itemMeta.Type != 3 && _itemMeta.Type != 4 &&
                _itemMeta.Type != 7))
        {
            if (_itemMeta.Kind == EnumItemKind.GIFTBAG && _itemMeta.Type == 1)
            {
                // Type 1 entries are parsed with a job-aware converter, which presumably drops
                // entries for other jobs.
                itemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoListWithJob(_itemMeta.TypeValue,
                    "|", ":", 4);
            }
            else if (_itemMeta.Kind == EnumItemKind.GIFTBAG && _itemMeta.Type == 2)
            {
                // Type 2 shows the self-select choice set chosen by level rules.
                itemInfos = GetSelfSelectGiftItems();
            }
            else
            {
                itemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_itemMeta.TypeValue, "|", ":",
                    true);
            }
            giftBagList.numItems = itemInfos.Count;
        }
        else
        {
            if (!string.IsNullOrEmpty(_itemMeta.TypeValue))
            {
                if (_itemMeta.Type == 4 || _itemMeta.Type == 7)
                {
                    int dropId = int.Parse(_itemMeta.TypeValue.Split(',')[0]);
                    dao = Singleton<DaoManager>.Instance.GetDao(DBName.DropCommonDB) as DropCommonDao;
                    
                    // 获取掉落组 
                    var dropGroups = dao.GetDictMetasByGroupId(dropId).ToList();
                    // The row index picks the group in the dictionary's enumeration order, which
                    // matches the count used by UpdateRewardList.
                    metas = dropGroups[index].Value;
                    // The row's entries are stored on the inner list so OnItemRender can read them
                    // through item.parent.data.
                    giftBagList.data = metas;
                    
                    int dropCount = metas.Count;
                    giftBagList.numItems = dropCount;
                }
                else
                {
                    // Type 3 entries are separated by '|' and their fields by ':': 0 item id, 1
                    // count, 3 weight, 4 job, 5 sex, where 0 means any. For example
                    // "1001:2:0:30:0:1" gives 2 of item 1001 with weight 30, for any job, sex 1.
                    string[] itemEntries = _itemMeta.TypeValue.Split('|');
                    List<ProbabilitiesItem> newItems = new List<ProbabilitiesItem>();
                    for (int i = 0; i < itemEntries.Length; i++)
                    {
                        string[] itemSplit = itemEntries[i].Split(':');
                        EnumJob job = Singleton<HeroModel>.Instance.GetJob();
                        int sex = (int) Singleton<HeroModel>.Instance.GetSex();
                        if ((int) job == int.Parse(itemSplit[4]) || int.Parse(itemSplit[4]) == 0)
                        {
                            if (sex == int.Parse(itemSplit[5]) || int.Parse(itemSplit[5]) == 0)
                            {
                                newItems.Add(new ProbabilitiesItem(int.Parse(itemSplit[0]),
                                    int.Parse(itemSplit[1]), int.Parse(itemSplit[3])));
                            }
                        }
                    }

                    giftBagList.numItems = newItems.Count;
                }
            }
        }
    }

    /// <summary>
    /// Fills one cell of a preview row and sets its rate text. Plain gifts show no rate, and rune
    /// items get a click that opens a rune tip. Drop gifts show each entry's chance, and Type 3
    /// shows a weight share only when no entry is restricted by job.
    /// </summary>
    private void OnItemRender(int index, GObject item)
    {
        var itemCom = item.asCom;
        var rateText = itemCom.GetChild("rateText").asTextField;
        var comItem = itemCom.GetChild("itemCom") as CommonItemCom;


        if (_itemMeta.Kind != EnumItemKind.GIFTBAG 
            || (_itemMeta.Type != 3 
                && _itemMeta.Type != 4
                &&_itemMeta.Type != 7))
        {
            rateText.text = "";
            // No parsed list yet, so the cell is left empty.
            if (itemInfos == null)
            {
                return;
            }

            comItem.SetData(itemInfos[index].itemId, itemInfos[index].itemCount, itemInfos[index].itemBind);
            // A nonzero level marks a rune. Its click opens a preview tip carrying a RuneUnit with
            // the id and level, instead of the default tip.
            var runeLv = GetRuneLv(itemInfos[index].itemId);
            if (runeLv != 0)
            {
                comItem.SetRuneLevel(runeLv);
                var RuneUnit = new NetCmd.RuneUnit();
                RuneUnit.Idx = itemInfos[index].itemId;
                RuneUnit.Level = runeLv;
                comItem.onClick.Set(() =>
                {
                    Singleton<ToolManager>.Instance.ShowItemTip(itemInfos[index].itemId, null, ItemEquipTipSource.Preview,
                        true, "", null, 0, 0, RuneUnit);
                });
            }
            else
            {
                comItem.AddClickShowTip();
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(_itemMeta.TypeValue))
            {
                if (_itemMeta.Type == 4 || _itemMeta.Type == 7)
                {
                    // The drop id is parsed again here so that a group's total odds can be looked
                    // up.
                    int dropId = int.Parse(_itemMeta.TypeValue.Split(',')[0]);
                    
                        // Reads the drop entries that OnRenderRewardList stored on this cell's
                        // row list.
                        metas = item.parent.data as List<DropCommonMeta>;
                        comItem.SetData(metas[index].ItemId, metas[index].Num, true, true, false);
                        comItem.AddClickShowTip();

                        // Entries in group 0 treat Opp as hundredths of a percent, so 2500 shows
                        // "25.00%". Other groups show Opp as a share of the group total, so 30 out
                        // of 120 shows "25.00%".
                        if (metas[index].Group == 0)
                        {
                            rateText.text = $"{metas[index].Opp / 100f:f2}%";
                        }
                        else
                        {
                            //获取掉落组总概率
                            int oppNum = dao.GetDropGroupOppCount(dropId, metas[index].Group);
                            // 本掉落数量 ／ 该组总数量 * 100
                            rateText.text =
                                $"{Math.Round(metas[index].Opp / (float) oppNum * 100, 2):f2}%";
                        }
                }
                else
                {
                    // Rebuilds the same hero-filtered list as the row renderer so that index
                    // points to the same entry. The denominator sums the weights of every entry,
                    // including filtered ones. For example, with weights 10, 30 and 60, the entry
                    // of weight 30 shows "30%", and the 0.## format drops trailing zeros.
                    string[] itemEntries = _itemMeta.TypeValue.Split('|');
                    List<ProbabilitiesItem> newItems = new List<ProbabilitiesItem>();
                    bool allUse = true;
                    for (int i = 0; i < itemEntries.Length; i++)
                    {
                        string[] itemSplit = itemEntries[i].Split(':');
                        // Any entry limited to a job turns allUse off, which blanks the rate text
                        // for the whole row.
                        EnumJob jobS = (EnumJob) int.Parse(itemSplit[4]);
                        if (jobS > 0)
                        {
                            allUse = false;
                        }

                        EnumSex sexS = (EnumSex) int.Parse(itemSplit[5]);
                        EnumJob job = Singleton<HeroModel>.Instance.GetJob();
                        EnumSex sex = Singleton<HeroModel>.Instance.GetSex();
                        if (job == jobS || jobS == 0)
                        {
                            if (sex == sexS || sexS == 0)
                            {
                                newItems.Add(new ProbabilitiesItem(int.Parse(itemSplit[0]),
                                    int.Parse(itemSplit[1]), int.Parse(itemSplit[3])));
                            }
                        }
                    }

                    comItem.SetData(newItems[index].itemId, newItems[index].itemCount);
                    comItem.AddClickShowTip();
                    int rateAll = 0;
                    for (int i = 0; i < itemEntries.Length; i++)
                    {
                        string[] itemSplit = itemEntries[i].Split(':');
                        rateAll += int.Parse(itemSplit[3]);
                    }

                    if (allUse)
                    {
                        rateText.text = $"{newItems[index].itemProbabil / (float) rateAll * 100:0.##}%";
                    }
                    else
                    {
                        rateText.text = "";
                    }
                }
            }
        }
    }


    /// <summary>
    /// Builds the choice list for a self-select gift. Items whose ShowValue level is above the
    /// hero's level are hidden. Items the hero can already use come first, followed by a few locked
    /// ones: all of them if there are at most 2, or otherwise the lowest NeedLv group, extended
    /// with the next level's group when the lowest holds only one item.
    /// </summary>
    private List<ItemInfo> GetSelfSelectGiftItems()
    {
        List<ItemInfo> ret = new List<ItemInfo>();
        List<ItemInfo> lockedItems = new List<ItemInfo>();
        var heroLevel = Singleton<HeroModel>.Instance.GetLevel();
        var items = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_itemMeta.TypeValue, "|", ":", true);
        for (int i = 0; i < items.Count; i++)
        {
            ItemMeta itemmeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, items[i].itemId) as ItemMeta;
            // Items missing from ShowValue are always considered, and listed ones only once the
            // hero reaches their level.
            if (!_itemMeta.ShowValue.TryGetValue(itemmeta.ItemIdx, out var showLv) || showLv <= heroLevel)
            {
                if (itemmeta.NeedLv <= heroLevel)
                {
                    ret.Add(items[i]);
                }
                else
                {
                    lockedItems.Add(items[i]);
                }
            }
        }

        if (lockedItems.Count == 0)
        {
            return ret;
        }
        else if (lockedItems.Count <= 2)
        {
            ret.AddRange(lockedItems);
            return ret;
        }
        else
        {
            // Example with the hero at level 30: locked NeedLv 40, 40, 50, 60 adds only the two
            // level-40 items, while 40, 50, 50, 60 adds the 40 and both 50s.
            Dictionary<int, List<ItemInfo>> itemsByNeedLv = new Dictionary<int, List<ItemInfo>>();
            List<int> lockedLevels = new List<int>();
            for (int i = 0; i < lockedItems.Count; i++)
            {
                ItemMeta itemmeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, lockedItems[i].itemId) as ItemMeta;
                if (itemsByNeedLv.ContainsKey(itemmeta.NeedLv))
                {
                    itemsByNeedLv[itemmeta.NeedLv].Add(lockedItems[i]);
                }
                else
                {
                    itemsByNeedLv.Add(itemmeta.NeedLv, new List<ItemInfo>() {lockedItems[i]});
                    lockedLevels.Add(itemmeta.NeedLv);
                }
            }

            if (lockedLevels.Count == 1)
            {
                ret.AddRange(itemsByNeedLv[lockedLevels[0]]);
                return ret;
            }

            lockedLevels.Sort();
            if (itemsByNeedLv[lockedLevels[0]].Count >= 2)
            {
                ret.AddRange(itemsByNeedLv[lockedLevels[0]]);
                return ret;
            }
            else
            {
                ret.AddRange(itemsByNeedLv[lockedLevels[0]]);
                ret.AddRange(itemsByNeedLv[lockedLevels[1]]);
                return ret;
            }
        }
    }

    /// <summary>
    /// Returns 0 for non-rune items or when no matching entry parses. A rune entry "5001:1:0:3"
    /// yields level 3 for item 5001.
    /// </summary>
    private int GetRuneLv(int itemId)
    {
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (itemMeta.Kind == EnumItemKind.RUNE && !string.IsNullOrEmpty(_itemMeta.TypeValue))
        {
            // The level comes from field index 3 of this rune's own '|' entry in the gift's
            // TypeValue, split on ':'.
            foreach (var entry in _itemMeta.TypeValue.Split('|'))
            {
                var fields = entry.Split(':');
                if (fields.Length > 3 && fields[0] == itemId.ToString() && int.TryParse(fields[3], out var lv))
                {
                    return lv;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Used by OnClickUse to keep only bag gift bags whose meta Type is 7.
    /// </summary>
    private bool CheckIsBoxType(int itemId)
    {
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (itemMeta.Type == 7)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Wraps a row in an EquipTipLineItem that uses the shared _color; valColor, when given,
    /// overrides the value colour, as the red level line does.
    /// </summary>
    private void SetInfoLine(GComponent com, zstring title, zstring val, zstring iconStr = null,
        zstring valColor = null)
    {
        EquipTipLineItem item;
        if (_items.TryGetValue(com, out item) == false)
        {
            item = new EquipTipLineItem(com, _color);
        }

        item.SetData(title, val, iconStr, valColor);
    }

    /// <summary>
    /// A negative index returns null. Otherwise a separator is created from the Common package
    /// using _linePath and recorded in _lines when creation succeeds.
    /// </summary>
    private GObject GetLineObject(int index)
    {
        if (index < 0)
        {
            return null;
        }

        if (_lines.Count < index)
        {
            return _lines[index];
        }

        var line = UIPackage.CreateObject("Common", _linePath);
        if (line != null)
        {
            _lines.Add(line);
        }

        return line;
    }

    /// <summary>
    /// Handles only FUNCTION items whose meta Type is 0. When ACModel accepts the id, it hides the
    /// tip, opens the activity view with that id and returns true so OnClickUse stops.
    /// </summary>
    private bool CheckAcItemUse()
    {
        if (_itemData.GetItemKind() != EnumItemKind.FUNCTION || _itemMeta.Type != 0)
        {
            return false;
        }

        var itemId = _itemData.GetItemId();

        if (Singleton<ACModel>.Instance.CheckAcItemUse(itemId))
        {
            _parent.Hide();
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ACView, 0, false, itemId);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Values double as page indices of the lock button's controller; UpdateLockInfo sets either
    /// ResolveAndDestroy or Destroy.
    /// </summary>
    private enum cBtnSourceType
    {
        Use = 0,
        ResolveAndDestroy = 1,
        Destroy = 2,
        Resolve = 3,
        Empty = 4
    }
}

/*
 * Shows a tooltip for a rune item in FairyGUI. The constructor binds the child widgets and click
 * handlers once. ShowInfo then stores the item id, optional item data, tip source and rune
 * tab/slot, and refreshes through UpdateInfos. UpdateInfos queries the item metadata again and
 * updates, in order, the lock controller, the main panel, the button row and a hidden preview
 * panel. The tip source decides which action buttons appear, and most actions send a request or
 * open another view and then hide the parent panel. Both source lists share one renderer and one
 * click handler, which read the jump keys that UpdateBaseInfos stores in jumpStrList.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NetCmd;
using UnityEngine;
using FairyGUI;
using UnityEngine.Events;

public class RuneTipCom
{
    /// <summary>
    /// Item id used to query ItemMeta from the item DB on every refresh.
    /// </summary>
    private int _itemId;
    /// <summary>
    /// May be null when only an id is shown; the icon is then filled from _itemId instead.
    /// </summary>
    private ItemPropertyData _itemData;
    private ItemMeta _itemMeta;
    /// <summary>
    /// Rune level on display, recomputed by UpdateBaseInfos; UpdateBtns checks the level above it
    /// and OnClickDrop passes it to RuneModel.
    /// </summary>
    private int _runeLevel = 1;
    /// <summary>
    /// Selects which buttons are shown and whether the lock button reacts.
    /// </summary>
    private ItemEquipTipSource _tipSource;
    private Action<int, ItemPropertyData> _customFunc;
    /// <summary>
    /// Rune page tab and slot position, used by the replace, drop and level-up actions.
    /// </summary>
    private int _runeTab;
    private int _runePos;
    /// <summary>
    /// Rune unit of an equipped rune; the Rune source passes it straight to the upgrade view.
    /// </summary>
    private RuneUnit _runeUnit;
    /// <summary>
    /// Jump keys for both source lists, filled before their numItems is set so the renderer can
    /// index it.
    /// </summary>
    private List<string> jumpStrList;
    
    private GComponent _root;
    private GComponent _objItem;
    private GButton _btnCustom;
    private GButton _btnDrop;
    private GButton _btnLvUp;
    private GButton _btnReplace;
    private GButton _btnToStorage;
    private GButton _btnToBag;
    private GButton _btnToStorageAll;
    private GButton _btnToBagAll;
    private GButton _btnLock;
    private GImage _btnReplaceImg;
    private GImage _btnLvupImg;
    /// <summary>
    /// Lock controller states: 0 means the lock does not apply and clicks are ignored, 1 is
    /// unlocked, 2 is locked.
    /// </summary>
    private Controller _cBtnLock;
    private GList _listBtns;
    private GList _listSource;
    private GLoader _qualityLoader;
    private GRichTextField _txtDes;
    private GTextField _txtLevel;
    private GTextField _txtName;
    private GTextField _txtQuality;
    private GTextField _txtRuneAttr;
    private GTextField _txtRuneDesc;
    private GTextField _txtType;
    
    /// <summary>
    /// Panel that the action handlers hide after they act.
    /// </summary>
    private UIPanelBase _parent;

    private GButton _previewBtn;
    private GComponent _preview;
    private GComponent _preobjItem;
    private GTextField _pretxtName;
    private GTextField _pretxtLevel;
    private GTextField _pretxtType;
    private GLoader _prequalityLoader;
    private GTextField _pretxtRuneAttr;
    private GTextField _pretxtRuneDesc;
    private GList _prelistSource;
    /// <summary>
    /// Quality frames of the main panel and the preview; only ShowInfo sets them.
    /// </summary>
    private GLoader _imgQuality2;
    private GLoader _imgQuality3;

    /// <summary>
    /// Indexed by ItemMeta.Type - 1, so type 1 maps to the first entry. The texts are fetched once,
    /// when the class is first initialised.
    /// </summary>
    public static readonly string[] RuneTypeStr =
    {
        LanguageManager.Get("RuneNameAttack"), LanguageManager.Get("RuneNameDef"), LanguageManager.Get("RuneNameAll")
    };

    /// <summary>
    /// Places the root at (500, 300) and binds all widgets; this must finish before ShowInfo, which
    /// relies on the bound fields.
    /// </summary>
    public RuneTipCom(GComponent root, UIPanelBase parent)
    {
        _root = root;
        _root.SetXY(500, 300);
        _parent = parent;
        OnCreate();
    }
    
    /// <summary>
    /// Looks up children by name. onClick.Set replaces any earlier handler, while onClickItem.Add
    /// appends one.
    /// </summary>
    void OnCreate()
    {
        _objItem = _root.GetChild("objItem").asCom;
        _txtName = _root.GetChild("txtName").asTextField;
        _txtLevel = _root.GetChild("txtLevel").asTextField;
        _txtDes = _root.GetChild("txtDes").asRichTextField;

        _listBtns = _root.GetChild("listBtns").asList;
        _btnReplace = _listBtns.GetChild("btnReplace").asButton;
        _btnReplace.onClick.Set(OnClickReplace);
        _btnReplaceImg = _btnReplace.GetChild("isReplace").asImage;
        _btnDrop = _listBtns.GetChild("btnDrop").asButton;
        _btnDrop.onClick.Set(OnClickDrop);
        _btnLvUp = _listBtns.GetChild("btnLvUp").asButton;
        _btnLvUp.onClick.Set(OnClickLvUp);
        _btnLvupImg = _btnLvUp.GetChild("lvUp").asImage;
        _btnCustom = _listBtns.GetChild("btnCustom").asButton;
        _btnCustom.onClick.Set(OnClickCustom);

        _btnToStorage = _listBtns.GetChild("btnToStorage").asButton;
        _btnToStorage.onClick.Set(OnClickToStorage);
        _btnToBag = _listBtns.GetChild("btnToBag").asButton;
        _btnToBag.onClick.Set(OnClickToBag);
        _btnToStorageAll = _listBtns.GetChild("btnToStorageAll").asButton;
        _btnToStorageAll.onClick.Set(OnClickToStorageAll);
        _btnToBagAll = _listBtns.GetChild("btnToBagAll").asButton;
        _btnToBagAll.onClick.Set(OnClickToBagAll);

        _txtQuality = _root.GetChild("txtQuality").asTextField;
        _txtType = _root.GetChild("txtType").asTextField;
        _qualityLoader = _root.GetChild("qualityImg").asLoader;
        var runeBaseAttrCom = _root.GetChild("runeBaseAttr").asCom;
        _txtRuneAttr = runeBaseAttrCom.GetChild("runeAttr").asTextField;
        _txtRuneDesc = _root.GetChild("runeDescTxt").asTextField;
        _previewBtn = _root.GetChild("previewBtn").asButton;
        _btnLock = _root.GetChild("btnLock").asButton;
        _btnLock.onClick.Set(OnClickBtnLock);
        _cBtnLock = _btnLock.GetController("clock");
        _listSource = _root.GetChild("listSource") as GList;
        _listSource.itemRenderer = OnRenderListSources;
        _listSource.onClickItem.Add(onClickListSourceItem);

        // Toggles the preview panel; UpdatePreview hides it again on every refresh.
        _previewBtn.onClick.Add(delegate()
        {
            _preview.visible = !_preview.visible;
        });
        // Binds the preview fields, which UpdateInfos uses on every refresh.
        InitPreview();

        _imgQuality2 = _root.GetChild("imgQuality2").asLoader;
    }

    /// <summary>
    /// Binds the same child names inside the "preview" component; its source list shares the
    /// renderer and click handler of the main list.
    /// </summary>
    void InitPreview()
    {
        _preview = _root.GetChild("preview").asCom;
        _preobjItem = _preview.GetChild("objItem").asCom;
        _pretxtName = _preview.GetChild("txtName").asTextField;
        _pretxtLevel = _preview.GetChild("txtLevel").asTextField;
        _pretxtType = _preview.GetChild("txtType").asTextField;

        _prequalityLoader = _preview.GetChild("qualityImg").asLoader;
        var runeBaseAttrCom = _preview.GetChild("runeBaseAttr").asCom;
        _pretxtRuneAttr = runeBaseAttrCom.GetChild("runeAttr").asTextField;
        _pretxtRuneDesc = _preview.GetChild("runeDescTxt").asTextField;

        _imgQuality3 = _preview.GetChild("imgQuality2").asLoader;
        _prelistSource = _preview.GetChild("listSource") as GList;
        _prelistSource.itemRenderer = OnRenderListSources;
        _prelistSource.onClickItem.Add(onClickListSourceItem);
    }

    /// <summary>
    /// Opens RunesView and hides the tip only when the rune function is open; otherwise it shows a
    /// line tip and leaves the panel up.
    /// </summary>
    void OnClickCustom(EventContext context)
    {
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Rune))
        {
            Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("RunesView");
            _parent.Hide();
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Rune_Tip_9"));
        }
    }

    void OnClickReplace(EventContext context)
    {
        // The rune view acts on this broadcast of the slot position.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickRunePos, _runePos);
        _parent.Hide();
    }

    /// <summary>
    /// Asks for confirmation only when RuneModel reports that removing a rune of this level and
    /// quality changes the tab's rune list. The panel hides right away, before the dialog is
    /// answered.
    /// </summary>
    private void OnClickDrop(EventContext context)
    {
        if (Singleton<RuneModel>.Instance.CheckTabRunelistChange(_runeTab, _runeLevel, _itemMeta.Quality))
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
                LanguageManager.Get("Rune_Tip_8"),
                delegate()
                {
                    Singleton<RuneModule>.Instance.ReqRuneUnEngrave(_runeTab, _runePos);
                });
        }
        else
        {
            Singleton<RuneModule>.Instance.ReqRuneUnEngrave(_runeTab, _runePos);
        }

        _parent.Hide();
    }

    /// <summary>
    /// For the Rune source the equipped unit is passed as is. For the Bag source a RuneUnit is
    /// built from the item data, with mContext 1 and the object id. Any other source opens nothing
    /// but still hides the panel.
    /// </summary>
    private void OnClickLvUp(EventContext context)
    {
        if (_tipSource == ItemEquipTipSource.Rune)
        {
            RuneUpLvData runeUpLvData = new RuneUpLvData();
            runeUpLvData.mTab = _runeTab;
            runeUpLvData.mPos = _runePos;
            runeUpLvData.mRuneUnit = _runeUnit;
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.RuneUpgradeView, 0, true, runeUpLvData);
        }
        else if (_tipSource == ItemEquipTipSource.Bag)
        {
            RuneUpLvData runeUpLvData = new RuneUpLvData();
            runeUpLvData.mTab = _runeTab;
            runeUpLvData.mPos = _runePos;
            runeUpLvData.mContext = 1;
            runeUpLvData.mObjId = (int) _itemData.ObjId;
            RuneUnit runeUnit = new RuneUnit();
            runeUnit.Idx = _itemData.GetItemId();
            runeUnit.Level = _itemData.GetRuneLevel();
            runeUnit.Bind = (uint)_itemData.GetBound();
            runeUpLvData.mRuneUnit = runeUnit;
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.RuneUpgradeView, 0, true, runeUpLvData);
        }

        _parent.Hide();
    }

    /// <summary>
    /// data holds the jump key that OnRenderListSources stored; the panel hides only when
    /// JumpToView returns true.
    /// </summary>
    private void onClickListSourceItem(EventContext context)
    {
        GButton item = context.data as GButton;
        string str = item.data.ToString();
        if (Singleton<ItemModel>.Instance.JumpToView(str, _itemMeta.ItemIdx))
        {
            _parent.Hide();
        }
    }

    /// <summary>
    /// A stack larger than 1 asks for an amount up to its count, and the panel hides only once that
    /// callback runs. A single item is sent with the overload that takes no count.
    /// </summary>
    void OnClickToStorage(EventContext context)
    {
        int itemCount = _itemData.GetItemCount();
        if (itemCount > 1)
        {
            Singleton<ToolManager>.Instance.ShowNumSelectByMaxNum(itemCount, delegate(int curNum)
            {
                Singleton<WarehouseModule>.Instance.SendItemBagToWarehouse(_itemData.ObjId, curNum);
                _parent.Hide();
            });
        }
        else
        {
            Singleton<WarehouseModule>.Instance.SendItemBagToWarehouse(_itemData.ObjId);
            _parent.Hide();
        }
    }

    /// <summary>
    /// Mirror of OnClickToStorage in the warehouse-to-bag direction.
    /// </summary>
    void OnClickToBag(EventContext context)
    {
        int itemCount = _itemData.GetItemCount();
        if (itemCount > 1)
        {
            Singleton<ToolManager>.Instance.ShowNumSelectByMaxNum(itemCount, delegate(int curNum)
            {
                Singleton<WarehouseModule>.Instance.SendItemWarehouseToBag(_itemData.ObjId, curNum);
                _parent.Hide();
            });
        }
        else
        {
            Singleton<WarehouseModule>.Instance.SendItemWarehouseToBag(_itemData.ObjId);
            _parent.Hide();
        }
    }

    /// <summary>
    /// Moves the whole stack without asking for an amount.
    /// </summary>
    void OnClickToStorageAll(EventContext context)
    {
        int itemCount = _itemData.GetItemCount();
        Singleton<WarehouseModule>.Instance.SendItemBagToWarehouse(_itemData.ObjId, itemCount);
        _parent.Hide();
    }

    void OnClickToBagAll(EventContext context)
    {
        int itemCount = _itemData.GetItemCount();
        Singleton<WarehouseModule>.Instance.SendItemWarehouseToBag(_itemData.ObjId, itemCount);
        _parent.Hide();
    }

    /// <summary>
    /// Resets the lock controller to 0 first, so the lock stays inactive until UpdateLockInfo runs
    /// inside UpdateInfos. The custom button title is always the "Global_Use" text.
    /// </summary>
    public void ShowInfo(int itemId, ItemPropertyData itemData = null,
        ItemEquipTipSource tipSource = ItemEquipTipSource.Preview, string customBtnText = "",
        Action<int, ItemPropertyData> customFunc = null, int runeTab = 0, int runePos = 0, RuneUnit runeUnit = null)
    {
        _cBtnLock.selectedIndex = 0;
        _itemId = itemId;
        _itemData = itemData;
        _itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _itemId) as ItemMeta;

        _btnCustom.title = LanguageManager.Get("Global_Use");
        _customFunc = customFunc;
        _tipSource = tipSource;
        _runeTab = runeTab;
        _runePos = runePos;
        _runeUnit = runeUnit;

        UpdateInfos();

        // In the editor or a mother package with the GM flag set, showing a tip sends a GM chat
        // command with the item index and a count of 1.
        if (Application.isEditor || GlobalVar.IsMotherPackage())
        {
            if (Singleton<GMModel>.Instance.isGetItemByClick)
            {
                Singleton<ChatModule>.Instance.DoGMCode(string.Format("@make {0} {1}", _itemMeta.ItemIdx, 1));
            }
        }
        
        // These frames are set here and not in UpdateInfos, so calling UpdateInfos alone leaves
        // them unchanged.
        _imgQuality2.url = UIHelper.Instance.GetItemQualityFrame3Url(_itemMeta.Quality);
        _imgQuality3.url = UIHelper.Instance.GetItemQualityFrame3Url(_itemMeta.Quality);
    }

    public void UpdateInfos()
    {
        // The order matters: UpdateLockInfo needs _itemMeta, UpdateBaseInfos sets _runeLevel and
        // jumpStrList, and UpdateBtns then reads _runeLevel.
        _itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _itemId) as ItemMeta;
        UpdateLockInfo();
        UpdateBaseInfos();
        UpdateBtns();
        UpdatePreview();
        
        // 调整部分
        _listSource.ResizeToFit();
        // Resized after UpdateBaseInfos has set numItems, so the lists fit the new row count.
        _prelistSource.ResizeToFit();
        
    }
    /// <summary>
    /// Level priority: it starts at 1, is replaced by the rune unit's level, and that in turn by
    /// the item data's level. For example, a unit at level 3 with data at level 5 shows 5.
    /// </summary>
    void UpdateBaseInfos()
    {
        CommonItemCom item = _objItem as CommonItemCom;
        _runeLevel = 1;
        if (_runeUnit != null)
        {
            _runeLevel = _runeUnit.Level;
        }

        if (_itemData != null)
        {
            _runeLevel = _itemData.GetRuneLevel();
        }
        // When data is null, the second SetData call fills the icon from the id.
        item.SetData(_itemData);
        if (_itemData == null)
        {
            item.SetData(_itemId, -1, false);
        }

        item.SetRuneLevel(_runeLevel);
        _txtName.text = UIHelper.Instance.GetItemColorNameByQuality(_itemMeta.Name, _itemMeta.Quality);
        _txtLevel.text = LanguageManager.GetFormat("TipsItem_1", _itemMeta.NeedLv.ToString());

        _txtDes.text = "";
        _txtDes.visible = false;
        _txtQuality.text = "";

        // Type must lie in 1..3 to index RuneTypeStr.
        _txtType.text = string.Format(LanguageManager.Get("RuneTypeStr"), RuneTypeStr[_itemMeta.Type - 1]);
        _qualityLoader.url = UIHelper.Instance.GetItemQualityFontUrl(_itemMeta.Quality);

        // Keeps only the text before the first "。", so "A。B" shows "A".
        _txtRuneDesc.text = _itemMeta.Description.Split("。")[0];
        _txtLevel.text = string.Format(LanguageManager.Get("RuneLevelStr"), _runeLevel);

        jumpStrList = Singleton<ItemModel>.Instance.GetJumpStrList(_itemMeta);
        _listSource.numItems = jumpStrList.Count;
        _prelistSource.numItems = jumpStrList.Count;

        // GetRuneDescById reads the rune id and level from these two keys.
        GameData gd = new GameData();
        gd["Id"] = _itemMeta.ItemIdx;
        gd["Level"] = _runeLevel;
        _txtRuneAttr.text = Singleton<RuneModel>.Instance.GetRuneDescById(gd);
    }

    /// <summary>
    /// Shows the same rune at the second value of its level range from RuneUpLvDao, rather than at
    /// the current level.
    /// </summary>
    void UpdatePreview()
    {
        _preview.visible = false;
        CommonItemCom item = _preobjItem as CommonItemCom;

        item.SetData(_itemData);
        if (_itemData == null)
        {
            item.SetData(_itemId, -1, false);
        }

        int[] runeLvRange = (Singleton<DaoManager>.Instance.GetDao(DBName.RuneUpLvDB) as RuneUpLvDao)
            .GetRuneLvRange(_itemId);

        _pretxtName.text = UIHelper.Instance.GetItemColorNameByQuality(_itemMeta.Name, _itemMeta.Quality);

        _pretxtType.text = string.Format(LanguageManager.Get("RuneTypeStr"), RuneTypeStr[_itemMeta.Type - 1]);
        _prequalityLoader.url = UIHelper.Instance.GetItemQualityFontUrl(_itemMeta.Quality);

        _pretxtRuneDesc.text = _itemMeta.Description.Split("。")[0];
        _pretxtLevel.text = string.Format(LanguageManager.Get("RuneLevelStr"), runeLvRange[1]);

        GameData gd = new GameData();
        gd["Id"] = _itemMeta.ItemIdx;
        gd["Level"] = runeLvRange[1];
        _pretxtRuneAttr.text = Singleton<RuneModel>.Instance.GetRuneDescById(gd);
    }

    /// <summary>
    /// All four warehouse buttons are hidden first. For the BagToStorage and StorageToBag sources,
    /// an item with Storage == 1 shows the single-move button for its direction, and the All
    /// variant too when the stack holds more than 1.
    /// </summary>
    void UpdateBtns()
    {
        _btnToStorage.visible = false;
        _btnToBag.visible = false;
        _btnToStorageAll.visible = false;
        _btnToBagAll.visible = false;
        if (_tipSource == ItemEquipTipSource.BagToStorage ||
            _tipSource == ItemEquipTipSource.StorageToBag)
        {
            _btnCustom.visible = false;
            _btnDrop.visible = false;
            _btnLvUp.visible = false;
            _btnReplace.visible = false;
            if (_itemData.GetItemMeta().Storage == 1)
            {
                _btnToStorage.visible = (_tipSource == ItemEquipTipSource.BagToStorage);
                _btnToBag.visible = (_tipSource == ItemEquipTipSource.StorageToBag);
                if (_itemData.GetItemCount() > 1)
                {
                    _btnToStorageAll.visible = (_tipSource == ItemEquipTipSource.BagToStorage);
                    _btnToBagAll.visible = (_tipSource == ItemEquipTipSource.StorageToBag);
                }
            }
        }


        // These four are set from the source alone: Rune shows replace, drop and level-up, and Bag
        // shows level-up and custom. Both warehouse sources come out all false, as in the branch
        // above.
        _btnReplace.visible = _tipSource == ItemEquipTipSource.Rune;
        _btnDrop.visible = _tipSource == ItemEquipTipSource.Rune;
        _btnLvUp.visible = _tipSource == ItemEquipTipSource.Rune || _tipSource == ItemEquipTipSource.Bag;
        _btnCustom.visible = _tipSource == ItemEquipTipSource.Bag;

        _btnReplaceImg.visible = false;
        _btnLvupImg.visible = false;
        if (_btnReplace.visible)
        {
            // The hint image on replace appears when RuneModel reports a better rune for this tab
            // slot.
            _btnReplaceImg.visible = Singleton<RuneModel>.Instance.CheckTabRuneIsReplace(_runeTab, _itemMeta.ItemIdx, _runePos);
        }

        if (_btnLvUp.visible)
        {
            // Checks the next level, so a rune at level 4 is checked against level 5.
            _btnLvupImg.visible = Singleton<RuneModel>.Instance.CheckRuneCanLvup(_itemMeta.ItemIdx, _runeLevel + 1,
                _runeUnit);
        }
    }

    /// <summary>
    /// When the jump link meta is found, the button stores the key in data and shows the target
    /// name. Otherwise the row keeps its previous content.
    /// </summary>
    void OnRenderListSources(int index, GObject item)
    {
        string btnIndex = jumpStrList[index];
        var interfaceData = Singleton<ItemModel>.Instance.GetJumpInterfaceLinkMeta(btnIndex);
        if (interfaceData != null)
        {
            (item as GButton).data = btnIndex;
            (item as GButton).title = interfaceData.TargetName;
        }
    }

    /// 更新锁定信息
    public void OnItemLock()
    {
        // Only redraws the lock state; the state itself lives in ItemModel.
        UpdateLockInfo();
    }

    /// <summary>
    /// Ignored when the controller is at 0, for the Preview and FragmentOpt sources, or without
    /// metadata. Otherwise it flips the ItemModel lock for the item index, and the display changes
    /// only when UpdateLockInfo runs.
    /// </summary>
    void OnClickBtnLock(EventContext context)
    {
        if (_cBtnLock.selectedIndex == 0)
            return;
        if (_tipSource == ItemEquipTipSource.Preview || _tipSource == ItemEquipTipSource.FragmentOpt)
        {
            return;
        }

        if (_itemMeta == null)
        {
            return;
        }

        int itemIdx = _itemMeta.ItemIdx;
        Singleton<ItemModel>.Instance.SetLockItemData(itemIdx, !Singleton<ItemModel>.Instance.IsLockItem(itemIdx));
    }
    
    /// 更新锁定表现
    public void UpdateLockInfo()
    {
        // Runes outside Preview show 2 when locked and 1 when unlocked; Preview and non-rune items
        // get 0. The item icon then redraws its own lock mark.
        if (_itemMeta.Kind == EnumItemKind.RUNE)
        {
            if (_tipSource == ItemEquipTipSource.Preview)
            {
                _cBtnLock.selectedIndex = 0;
            }
            else
            {
                _cBtnLock.selectedIndex = Singleton<ItemModel>.Instance.IsLockItem(_itemMeta.ItemIdx) ? 2 : 1;
            }
        }
        else
        {
            _cBtnLock.selectedIndex = 0;
        }
        
        (_objItem as CommonItemCom).UpdateItemLock();
    }
}

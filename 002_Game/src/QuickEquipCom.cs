/*
 * Shows a quick-equip tip for one item. SetAttrList compares the item's combined strength, feed
 * and star attributes with those of the item already worn in the same slot, and lists only the
 * attributes that rise. The equip button sends a use-equip request. The goto button opens the bag
 * view, polling frame by frame until it appears, then selects the item there. OnEquipChange and
 * OnUseEquipFailure take equip results: the first closes the tip, and the second falls back to the
 * goto path.
 */
using GameFramework;
using System;
using System.Collections.Generic;

using UnityEngine;

public class QuickEquipCom : FairyGUI.GComponent
{
    public const string URL = "ui://Tips/QuickEquipCom";

    private CommonItemCom _item;
    private FairyGUI.GButton _btnEquip;
    private FairyGUI.GButton _btnGoto;
    private FairyGUI.GList _attrList;
    private ItemPropertyData _itemData;

    /// <summary>
    /// The unprefixed dictionaries hold the shown item's attribute totals. The "_before" ones hold
    /// the attributes of the item already worn in the same slot.
    /// </summary>
    Dictionary<int, int> _strengthProp = new Dictionary<int, int>();
    Dictionary<int, int> _feedProp = new Dictionary<int, int>();
    Dictionary<int, int> _equipLevelProp = new Dictionary<int, int>();
    Dictionary<int, int> _equipAllProp = new Dictionary<int, int>();
    List<string> _equipLevelPropStrs = new List<string>();

    Dictionary<int, int> _beforeStrengthProp = new Dictionary<int, int>();
    Dictionary<int, int> _beforeFeedProp = new Dictionary<int, int>();
    Dictionary<int, int> _beforeEquipLevelProp = new Dictionary<int, int>();
    Dictionary<int, int> _beforeEquipAllProp = new Dictionary<int, int>();
    List<string> _beforeEquipLevelPropStrs = new List<string>();

    /// <summary>
    /// Frames left for WaitBagView to keep polling for the bag view.
    /// </summary>
    private int _waitGotoCount;

    private int _power;

    public Action onClickBtnCall;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _item = GetChild("item") as CommonItemCom;
        _btnEquip = GetChild("btnEquip") as FairyGUI.GButton;
        _btnGoto = GetChild("btnGoto") as FairyGUI.GButton;
        _attrList = GetChild("attrList") as FairyGUI.GList;
        _item.AddClickShowTip();

        _btnEquip.onClick.Add(OnClickEquip);
        _btnGoto.onClick.Add(OnClickGoto);
    }

    public void OnShow(ItemPropertyData itemData)
    {
        _power = 0;
        _beforeStrengthProp.Clear();
        _beforeFeedProp.Clear();
        _beforeEquipLevelProp.Clear();
        _itemData = itemData;
        _item.SetData(itemData, true, true);
        SetAttrList();
    }


    public void SetAttrList()
    {
        // The comparison is with whatever is worn in this item's slot; when the slot is empty,
        // every attribute of the new item counts as a gain.
        int pos = (int)_itemData.GetEquipMeta().EquipPos;
        ItemPropertyData curEquipData = Singleton<EquipModel>.Instance.GetEquipDataByPos(pos);

        int beforePower = 0;
        _beforeEquipAllProp.Clear();
        // Both totals are cleared on each call, so repeated calls don't pile up sums through
        // AddDicInt.
        _equipAllProp.Clear();
        if (curEquipData != null)
        {
            beforePower = curEquipData.GetEquipScore();
            curEquipData.GetEquipPower(ref beforePower, ref _beforeStrengthProp, ref _beforeFeedProp, ref _beforeEquipLevelPropStrs);
            _beforeEquipLevelProp = Singleton<EquipStrengthModel>.Instance.GetEquipStarPropDic(curEquipData.GetEquipMeta().EquipAscendingStarId, curEquipData.GetEquipStar());

            AddDicInt(_beforeEquipAllProp, _beforeStrengthProp);
            AddDicInt(_beforeEquipAllProp, _beforeFeedProp);
            AddDicInt(_beforeEquipAllProp, _beforeEquipLevelProp);
        }

        _power = _itemData.GetEquipScore();
        _itemData.GetEquipPower(ref _power, ref _strengthProp, ref _feedProp, ref _equipLevelPropStrs);
        _equipLevelProp = Singleton<EquipStrengthModel>.Instance.GetEquipStarPropDic(_itemData.GetEquipMeta().EquipAscendingStarId, _itemData.GetEquipStar());
        AddDicInt(_equipAllProp, _strengthProp);
        AddDicInt(_equipAllProp, _feedProp);
        AddDicInt(_equipAllProp, _equipLevelProp);

        _item.SetPromote(beforePower, _power);

        _attrList.numItems = 0;
        foreach (var item in _equipAllProp)
        {
            // Gain is the new total minus the worn total for the same attribute id, e.g. 120
            // against 100 gives 20. Attributes that only the worn item has never appear, and
            // neither do equal or lower values.
            int gain = item.Value;
            if (_beforeEquipAllProp.TryGetValue(item.Key, out int beforeNum))
            {
                gain -= beforeNum;
            }
            if (gain > 0)
            {
                FairyGUI.GLabel glabel = _attrList.AddItemFromPool() as FairyGUI.GLabel;
                var staticMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, item.Key) as AttributeDisplayMeta;
                glabel.text = LanguageManager.GetFormat("QuickEquip_1", staticMeta.Display, gain);
            }
        }

        var isEquip = _itemData.GetIsEquip();
        // The equip button and the goto button are never visible together.
        _btnEquip.visible = isEquip;
        _btnGoto.visible = !isEquip;


    }

    public void OnClickEquip()
    {
        if (_itemData == null)
        {
            return;
        }

        var objId = _itemData.ObjId;
        // If the item is no longer in the bag, the tip closes and no request is sent.
        var itemDataInBag = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(objId);
        if (itemDataInBag == null)
        {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TipsQuickEquipWearView);
            return;
        }

        Singleton<ItemModule>.Instance.SendUseEquip(objId, (uint)_itemData.GetEquipMeta().EquipPos);
        onClickBtnCall.Invoke();
    }
    void OnClickGoto(FairyGUI.EventContext context)
    {
        if (_itemData == null)
        {
            return;
        }

        var objId = _itemData.ObjId;
        var itemDataInBag = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(objId);
        if (itemDataInBag == null)
        {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TipsQuickEquipWearView);
            return;
        }
        // Already on the bag view
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.BagView) &&
            (MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.BagView.name) as BagView).ctPage.selectedIndex == 0)
        {
            ShowBagEquipMsg();
        }
        else
        {
            // Input stays blocked under a named lock mask while the bag view opens, for at most 30
            // extra frames (see WaitBagView).
            _waitGotoCount = 30;
            MonoSingleton<UIMgr>.Instance.ShowUILockMask("QuickEquipGotoBag");
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BagView);
            WaitBagView();
        }
    }
    /// <summary>
    /// Checks once right away, then once per frame through DelayDoByFrame while _waitGotoCount
    /// lasts. Every exit path releases the "QuickEquipGotoBag" mask. On timeout the mask is
    /// released without selecting the item.
    /// </summary>
    void WaitBagView()
    {
        var panel = MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.BagView);
        if (panel)
        {
            ShowBagEquipMsg();
            MonoSingleton<UIMgr>.Instance.HideUILockMask("QuickEquipGotoBag");
            return;
        }
        if (_waitGotoCount > 0)
        {
            _waitGotoCount--;
            Singleton<TimeManager>.Instance.DelayDoByFrame(1, WaitBagView);
        }
        else
        {
            MonoSingleton<UIMgr>.Instance.HideUILockMask("QuickEquipGotoBag");
        }
    }

    void ShowBagEquipMsg()
    {
        var panelBase = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.BagView.name);
        if (panelBase == null)
        {
            return;
        }
        var hasValue = panelBase.dictPage.TryGetValue(0, out UISubViewBase subView);
        // The tip closes only after page 0's sub view is found and given the item; otherwise it
        // stays open.
        if (hasValue)
        {
            (subView as BagItemSubView).SelItemByItemPropertyData(_itemData);
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TipsQuickEquipWearView);
        }
    }
    /// <summary>
    /// Merges dicB into dicA by adding values per key, and changes dicA in place. Example: {1:10}
    /// plus {1:5, 2:3} gives {1:15, 2:3}.
    /// </summary>
    public Dictionary<int, int> AddDicInt(Dictionary<int, int> dicA, Dictionary<int, int> dicB)
    {
        foreach (var item in dicB)
        {
            if (dicA.ContainsKey(item.Key))
                dicA[item.Key] += item.Value;
            else
                dicA.Add(item.Key, item.Value);
        }
        return dicA;
    }

    internal void OnEquipChange(object obj)
    {
        if (_itemData == null)
        {
            return;
        }
        var curObjId = _itemData.ObjId;
        var equipPos = _itemData.GetEquipMeta().EquipPos;
        var equipData = Singleton<EquipModel>.Instance.GetEquipDataByPos((int)equipPos);
        // The item now worn in the slot is this item, so the equip has taken effect and the tip
        // closes.
        if (equipData != null && equipData.ObjId == curObjId)
        {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.TipsQuickEquipWearView);
        }
    }

    internal void OnUseEquipFailure(object obj)
    {
        // obj must be a boxed uint object id; it is unboxed before anything else is checked.
        var objId = (uint)obj;
        if (_itemData == null)
        {
            return;
        }
        var curObjId = _itemData.ObjId;
        if (objId == curObjId)
        {
            // A failed equip of this item reruns the goto-button path, leading the player to the
            // bag instead.
            _btnGoto.onClick.Call();
        }
    }
}

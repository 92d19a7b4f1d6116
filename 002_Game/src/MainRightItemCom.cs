/*
 * Drives two quick-use potion slots in a FairyGUI list, slot 0 for health and slot 1 for mana.
 * Rendering a slot picks the highest-level matching drug from the bag, shows its icon and count,
 * and stores it as the slot's current item. The cooldown display and the click handlers read only
 * those stored items. OnEnable subscribes to OnBagDrugCd and refreshes at once; each refresh
 * re-renders both slots before reading cooldowns, and a one-second timer runs only while a slot is
 * cooling down. OnDisable removes the listener and the timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

public class MainRightItemCom : GButton {

	public const string URL = "ui://Main/objRightItem";

	GList _listItems;
    GComponent _comHp;
    GComponent _comMp;
    GGroup _groupCdHp;
    GTextField _txtCdHp;
    GGroup _groupCdMp;
    GTextField _txtCdMp;

    /// <summary>
    /// Placeholder icons shown when the bag holds no drug for a slot.
    /// </summary>
    string defaultHp = "ui://Main/zjm_xp1";
    string defaultMp = "ui://Main/zjm_xp2";

    /// <summary>
    /// Set by the item renderer and null for an empty slot; UpdateCd and the use methods read these
    /// instead of querying the bag.
    /// </summary>
    ItemPropertyData _itemDataHp;
    ItemPropertyData _itemDataMp;

    public override void ConstructFromXML(XML xml)
    {
        _listItems = GetChild("listItems").asList;
        _listItems.itemRenderer = OnListItemRenderer;
        _listItems.onClickItem.Add(OnClickItem);

        // Takes the first two list children for the cooldown widgets, so the list must already
        // hold at least two children here.
        _comHp = _listItems.GetChildAt(0).asCom;
        _groupCdHp = _comHp.GetChild("groupCd").asGroup;
        _txtCdHp = _comHp.GetChild("txtCd").asTextField;

        _comMp = _listItems.GetChildAt(1).asCom;
        _groupCdMp = _comMp.GetChild("groupCd").asGroup;
        _txtCdMp = _comMp.GetChild("txtCd").asTextField;
    }

    public void OnEnable()
    {
        UIMgr.Instance.AddListener(UIEventType.OnBagDrugCd, OnBagDrugCd);
        OnBagDrugCd();
    }

    public void OnDisable()
    {
        UIMgr.Instance.RemoveListener(UIEventType.OnBagDrugCd, OnBagDrugCd);
        Timers.inst.Remove(OnUpdateCd);
    }


    private void OnBagDrugCd(object obj = null)
    {
        Timers.inst.Remove(OnUpdateCd);
        // Setting the count re-runs the renderer for both slots, which refreshes _itemDataHp and
        // _itemDataMp before UpdateCd reads them.
        _listItems.numItems = 2;
        if (UpdateCd())
        {
            // The timer keeps calling UpdateCd only while some cooldown remains, because UpdateCd
            // removes it once both are done.
            Timers.inst.Add(1f, -1, OnUpdateCd);
        }
    }

    private void OnUpdateCd(System.Object param = null)
    {
        UpdateCd();
    }

    private bool UpdateCd()
    {
       bool isShow = false;
        if (_itemDataHp != null)
        { 
            if (_itemDataHp.GetRemainCd() <= 0)
            {
                _groupCdHp.visible = false;
            }
            else
            {
                isShow = true;
                _groupCdHp.visible = true;
                // The remaining cooldown is truncated, so 3.7 seconds shows as 3.
                _txtCdHp.text = ((int)_itemDataHp.GetRemainCd()).ToString();
            }
        }
        else
        {
            _groupCdHp.visible = false;
        }

        if (_itemDataMp != null)
        {
            if (_itemDataMp.GetRemainCd() <= 0)
            {
                _groupCdMp.visible = false;
            }
            else
            {
                isShow = true;
                _groupCdMp.visible = true;
                _txtCdMp.text = ((int)_itemDataMp.GetRemainCd()).ToString();
            }
        }
        else
        {
            _groupCdMp.visible = false;
        }

        // With neither slot cooling down the timer is removed, and returning false tells
        // OnBagDrugCd not to start one.
        if (!isShow)
        {
            Timers.inst.Remove(OnUpdateCd);
        }
        return isShow;
    }

    private void OnListItemRenderer(int index, GObject item)
    {
        ItemPropertyData itemData = GetMedicalData(index);

		GComponent btn = item as GComponent;

        GLoader loader = btn.GetChild("icon").asLoader;
        GTextField title = btn.GetChild("title").asTextField;

        // An empty slot falls back to its placeholder icon, hides the count, and clears the stored
        // item so a click reports that no drug is available.
        if (itemData == null)
        {
            if (index == 0)
            {
                loader.url = defaultHp;
                title.text = string.Empty;
                _itemDataHp = null;
            }
            else
            {
                loader.url = defaultMp;
                title.text = string.Empty;
                _itemDataMp = null;
            }

            title.visible = false;
            return;
        }

        loader.url = itemData.GetItemMeta().IconId;
        // Shows the bag's total count for that item id.
        title.text = Singleton<ItemModel>.Instance.GetItemCount(itemData.GetItemId(), false).ToString();
        title.visible = true;
        if (index == 0)
        {
            _itemDataHp = itemData;
        }
        else
        {
            _itemDataMp = itemData;
        }
    }

    /// <summary>
    /// 获取背包中恢复药
    /// </summary>
    private ItemPropertyData GetMedicalData(int index)
    {
        // Each slot tries its instant drug type first and the continuous type only when the bag
        // has none of the instant one. Within a type, the item with the highest NeedLv wins, and
        // ties keep the earlier item: NeedLv values 10, 30, 30 select index 1. Returns null when
        // neither type is present.
        if (index == 0)
        {
            List<ItemPropertyData> itemDataHps = Singleton<ItemModel>.Instance.GetBagItemByHpMpType(EnumDrugType.HP);

            if (itemDataHps.Count > 0)
            {
                int lv = -1;
                int idx = -1;
                for (int i = 0; i < itemDataHps.Count; i++)
                {
                    if (itemDataHps[i].GetItemMeta().NeedLv > lv)
                    {
                        idx = i;
                        lv = itemDataHps[i].GetItemMeta().NeedLv;
                    }
                }
                return itemDataHps[idx];
            }
            else
            {
                List<ItemPropertyData> itemDataHp2s = Singleton<ItemModel>.Instance.GetBagItemByHpMpType(EnumDrugType.HPContinuous);
                if (itemDataHp2s.Count > 0)
                {
                    int lv = -1;
                    int idx = -1;
                    for (int i = 0; i < itemDataHp2s.Count; i++)
                    {
                        if (itemDataHp2s[i].GetItemMeta().NeedLv > lv)
                        {
                            idx = i;
                            lv = itemDataHp2s[i].GetItemMeta().NeedLv;
                        }
                    }
                    return itemDataHp2s[idx];
                }
                else
                {
                    return null;
                }
            }
        }
        else
        {
            List<ItemPropertyData> dataList = Singleton<ItemModel>.Instance.GetBagItemByHpMpType(EnumDrugType.MP);
            
            if (dataList.Count > 0)
            {
                int lv = -1;
                int idx = -1;
                for (int i = 0; i < dataList.Count; i++)
                {
                    if (dataList[i].GetItemMeta().NeedLv > lv)
                    {
                        idx = i;
                        lv = dataList[i].GetItemMeta().NeedLv;
                    }
                }
                return dataList[idx];
            }
            else
            {
                List<ItemPropertyData> dataList2 = Singleton<ItemModel>.Instance.GetBagItemByHpMpType(EnumDrugType.MPContinuous);
                if (dataList2.Count > 0)
                {
                    int lv = -1;
                    int idx = -1;
                    for (int i = 0; i < dataList2.Count; i++)
                    {
                        if (dataList2[i].GetItemMeta().NeedLv > lv)
                        {
                            idx = i;
                            lv = dataList2[i].GetItemMeta().NeedLv;
                        }
                    }
                    return dataList2[idx];
                }
                else
                {
                    return null;
                }
            }
        }
    }

    private void OnClickItem(EventContext eventContext)
    {
		GObject obj = eventContext.data as GObject;
        // The clicked row's position picks the slot: index 0 uses the health drug, and any other
        // index uses the mana drug.
        if (_listItems.GetChildIndex(obj) == 0)
        {
            UseHpItem();
        }
        else
        {
            UseMpItem();
        }
    }

    /// <summary>
    /// 使用生命药物
    /// </summary>
    private void UseHpItem()
    {
        // Checks run in order: no drug, already full, still on cooldown. Only when all three pass
        // is one unit used by ObjId.
        if (_itemDataHp == null)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("AutoComBat_01"));
            return;
        }

        // Zero means current HP equals max, so the drug would have no effect.
        if (GetNeedRecoverHp() == 0)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("AutoComBat_02"));
            return;
        }

        if (_itemDataHp == null)
        {
            return;
        }

        if (_itemDataHp.GetRemainCdPercent() > 0)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("AutoComBat_04"));
            return;
        }

        Singleton<ItemModel>.Instance.UseItem(_itemDataHp.ObjId, 1);
    }

    /// <summary>
    /// 使用蓝药物
    /// </summary>
    private void UseMpItem()
    {
        // Berserkers are refused mana drugs before any other check.
        if (Singleton<HeroModel>.Instance.GetJob(true) == EnumJob.Berserker)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("MainView_7"));
            return;
        }

        if (_itemDataMp == null)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("AutoComBat_01"));
            return;
        }

        if (GetNeedRecoverMp() == 0)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("AutoComBat_03"));
            return;
        }

        if (_itemDataMp == null)
        {
            return;
        }

        if (_itemDataMp.GetRemainCdPercent() > 0)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("AutoComBat_04"));
            return;
        }

        Singleton<ItemModel>.Instance.UseItem(_itemDataMp.ObjId, 1);
    }

    private long GetNeedRecoverHp()
    {
        // The missing amount is max minus current: a max of 1000 and a current of 750 give 250.
        long maxHp = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_HpMax);
        long curHp = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_CurHp);

        return maxHp - curHp;
    }

    private long GetNeedRecoverMp()
    {
        long maxMp = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MpMax);
        long curMp = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_CurMp);

        return maxMp - curMp;
    }
}

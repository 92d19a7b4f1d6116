/*
 * Drives the equipment strengthening sub-view. It shows the selected item's current and next
 * strengthening level, the material, gold and success rate needed for the next step, and a
 * per-attribute comparison list. OnCreate binds the FairyGUI children once. OnShow and the
 * ClickEquipItem event reload the selected item from EquipStrengthModel, while the strengthening
 * and bag-change events only redraw it. UpdateUI reads the next-level EquipStrengthenDB row, fills
 * the cost widgets, rebuilds mPropDataList through SetPropData and then sets mPropList.numItems,
 * so the list's item renderer reads the fresh rows.
 */
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipSubFeedView : UISubViewBase
{
    GComponent mQhMaxTips;
    GTextField mNoEquipTips;
    GTextField mTips;

    // 右侧属性
    // 装备名称
    GTextField mNowequipname;
    // 装备Icon
    GButton mNowEquipBtn;
    GComponent mNowequip;

    //底部升级提示
    GRichTextField mSuccess;
    GLoader mNeedItemIcon;
    GTextField mNeedItemNum;
    GTextField mNeedMoney;
    GLoader mItemicon;

    // 等级提升
    GTextField mNowlevel;
    GTextField mNextlevel;

    // 属性
    GList mPropList;

    // 选中的装备
    ItemPropertyData mPropertyData = null;
    /// <summary>
    /// Attribute id to value maps filled by SetPropData: current values and values after one more
    /// level. At the cap both fields refer to the same dictionary.
    /// </summary>
    Dictionary<int, int> mEquipProp = null;
    Dictionary<int, int> mEquipPropNext = null;
    /// <summary>
    /// Material item id for the next step, set in UpdateUI. The material button's click handler
    /// shows no tip while this is still 0.
    /// </summary>
    int needMatId;
    GTextField mQhMaxTipsText;
    GButton mEquipStrengthBtn;
    GGroup mGroup;
    GImage mCostImg;
    CommonItemCom needComItem;
    GComponent costvalue;
    /// <summary>
    /// Looks up and caches the child widgets that UpdateUI and the list renderer use later, so it
    /// must run before either of them. Several children of the cost panel are hidden here and never
    /// shown again by this class.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        mGroup = view.GetChild("add").asGroup;
        // 强化到最大级提示
        mQhMaxTips = view.GetChild("qhMaxTips").asCom;
        mQhMaxTips.visible = false;
        mQhMaxTipsText = mQhMaxTips.GetChild("title").asTextField;
        mQhMaxTipsText.text = LanguageManager.Get("EquipAddMax");

        mNoEquipTips = view.GetChild("NoEquipTips").asTextField;
        mNoEquipTips.visible = false;
        mNoEquipTips.text = LanguageManager.Get("EquipNoAdd");
        mTips = view.GetChild("tips").asTextField;
        mTips.visible = false;
        GComponent rightprop = view.GetChild("rightprop").asCom;

        mNowequipname = rightprop.GetChild("nowequipname").asTextField;

        mNowequip = rightprop.GetChild("nowequipicon").asCom;
        costvalue = rightprop.GetChild("costvalue").asCom;
        mSuccess = costvalue.GetChild("success").asRichTextField;
        mSuccess.visible = false;
        costvalue.GetChild("n53").asLoader.visible = false;
        mCostImg = costvalue.GetChild("n54").asImage;
        mCostImg.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.GoldCoin);
        });
        rightprop.GetChild("equipTitle").asTextField.text = LanguageManager.Get("EquipAddTitle");

        var itembtn = costvalue.GetChild("needitem").asButton;
        itembtn.onClick.Add(() =>
        {
            if (needMatId != 0)
            {
                Singleton<ToolManager>.Instance.ShowItemTip(needMatId);
            }
        });

        mNeedItemIcon = itembtn.GetChild("needicon").asLoader;
        // Places the material button at a fixed position inside the cost panel.
        itembtn.SetXY(135, 88);
        mNeedItemNum = itembtn.GetChild("num").asTextField;
        needComItem = itembtn.GetChild("comItem") as CommonItemCom;
        needComItem.AddClickShowTip();
        costvalue.GetChild("proitem").asButton.visible = false;
        costvalue.GetChild("proadd").asCom.visible = false;
        mNeedMoney = costvalue.GetChild("needmoney").asTextField;
        mItemicon = costvalue.GetChild("itemicon").asLoader;

        var leveltip = rightprop.GetChild("leveltip").asCom;
        mNowlevel = leveltip.GetChild("nowlevel").asTextField;
        mNextlevel = leveltip.GetChild("nextlevel").asTextField;

        mPropList = rightprop.GetChild("proplist").asList;
        leveltip.GetChild("tips").asTextField.visible = false;
        // The renderer indexes into mPropDataList, so numItems must only be set after SetPropData
        // has refilled that list.
        mPropList.itemRenderer = OnRenderPropItem;
        mEquipStrengthBtn = rightprop.GetChild("yes").asButton;
        mEquipStrengthBtn.onClick.Add(OnClickEquipBtn);
        mEquipStrengthBtn.GetChild("title").asTextField.text = LanguageManager.Get("EquipAdd");
    }

    void OnTypeChange(EventContext context)
    {
        UpdateUI();
    }

    /// <summary>
    /// Takes the item at mSelectIndex from the model's list, or null when the list is empty. The
    /// index is not range-checked, so it must be valid whenever the list has entries.
    /// </summary>
    void InitProperData()
    {
        if (Singleton<EquipStrengthModel>.Instance.mEquipList.Count > 0)
        {
            var selectIndex = Singleton<EquipStrengthModel>.Instance.mSelectIndex;
            mPropertyData = Singleton<EquipStrengthModel>.Instance.mEquipList[selectIndex];
        }
        else
        {
            mPropertyData = null;
        }
    }

    /// <summary>
    /// Reloads the selection before drawing, because UpdateUI on its own keeps using the held
    /// mPropertyData.
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        InitProperData();
        UpdateUI();
    }

    /// <summary>
    /// One row of the comparison list: display name, formatted current and next values, the "(+n)"
    /// text and whether the up arrow is visible.
    /// </summary>
    public class PropData
    {
        public string propName { get; set; }
        public string propNow { get; set; }
        public string propNext { get; set; }
        public string propAddNum { get; set; }
        public bool isUp { get; set; }
    }

    List<PropData> mPropDataList = new List<PropData>();
    void OnRenderPropItem(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        GTextField isbase = item.GetChild("propname").asTextField;
        GTextField bef = item.GetChild("propnowlevel").asTextField;
        GTextField aft = item.GetChild("propnextlevel").asTextField;
        GTextField addnum = item.GetChild("addnum").asTextField;
        GImage upIcon = item.GetChild("upjiantou").asImage;

        PropData data = mPropDataList[index];
        isbase.text = data.propName;
        bef.text = data.propNow;
        aft.text = data.propNext;
        addnum.text = data.propAddNum;
        upIcon.visible = data.isUp;
    }

    void OnClickEquipInfoBtn()
    {
        if (mPropertyData == null)
        {
            return;
        }
        Singleton<ToolManager>.Instance.ShowItemTip(mPropertyData.GetItemId());
    }
    /// <summary>
    /// The material check runs before the cap check, so lacking materials returns early even when
    /// the item is already at the cap.
    /// </summary>
    void OnClickEquipBtn()//强化功能
    {
        if (mPropertyData == null)
        {
            return;
        }
        var key = mPropertyData.GetEquipAddKey();
        var meta = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, key, true) as EquipStrengthenMeta;
        // AdditionalExpendMat holds "itemId:count". For example, "2001:5" gives item 2001 and
        // count 5. A value with no colon, or with non-numeric parts, throws here.
        var costitem = int.Parse(meta.AdditionalExpendMat.Split(":")[0]);
        var costnmu = int.Parse(meta.AdditionalExpendMat.Split(":")[1]);
        if (!Singleton<ItemModel>.Instance.CheckItemCount(costitem, costnmu, true))
        {
            return;
        }
        // At or above the equipment meta's AdditionalLevelMax, only a tip line appears and no
        // request is sent.
        if (mPropertyData.GetEquipAddToLevel() >= mPropertyData.GetEquipMeta().AdditionalLevelMax)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipAddMax"));
            return;
        }
        // Sends the item's ObjId, cast to int, with -1 as the second argument. Nothing is redrawn
        // here; the view redraws only through the EquipStrength or OnBagChange listeners.
        Singleton<EquipStrengthModule>.Instance.ReqEquipAddTo((int)mPropertyData.ObjId, -1);
    }

    /// <summary>
    /// Rebuilds mPropDataList by walking the next-level dictionary, so an attribute that exists
    /// only in the current dictionary gets no row. It requires mPropertyData to be non-null.
    /// </summary>
    public void SetPropData()
    {

        mPropDataList.Clear();
        mEquipProp = Singleton<EquipStrengthModel>.Instance.GetAddPropDict(mPropertyData, false);
        if (mPropertyData.GetEquipAddToLevel() >= mPropertyData.GetEquipMeta().AdditionalLevelMax)
        {
            // At the cap, next values equal current ones, so every row shows "(+0)" with the arrow
            // hidden.
            mEquipPropNext = mEquipProp;
        }
        else
        {
            mEquipPropNext = Singleton<EquipStrengthModel>.Instance.GetAddPropDict(mPropertyData, true);
        }
        foreach (var kv in mEquipPropNext)
        {
            var propertyData = new PropData();
            var meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, kv.Key, true) as AttributeDisplayMeta;
            propertyData.propName = meta.Display;
            // An attribute that first appears at the next level starts from 0. For example, a next
            // value of 30 with no current entry gives "(+30)" and shows the arrow.
            int now = 0;
            if (mEquipProp.ContainsKey(kv.Key))
            {
                now = mEquipProp[kv.Key];
            }
            propertyData.propNow = Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute, now);
            propertyData.propNext = Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute, kv.Value);
            // For example, current 100 and next 120 give "(+20)" with isUp true. A zero or
            // negative difference hides the arrow.
            propertyData.propAddNum = $"(+{kv.Value - now})";
            propertyData.isUp = (kv.Value - now) > 0 ? true : false;
            mPropDataList.Add(propertyData);
        }
    }

    /// <summary>
    /// Early returns run in order: first no selection, then an item whose AdditionalLevelMax is 0.
    /// Each shows mNoEquipTips with its own text and hides mGroup before the next-level row is
    /// queried.
    /// </summary>
    public void UpdateUI(object parm = null)
    {
        if (mPropertyData == null)
        {
            mNoEquipTips.visible = true;
            mGroup.visible = false;
            mNoEquipTips.text = LanguageManager.Get("EquipNoAdd");
            return;
        }
        // Computed before the AdditionalLevelMax check but only used after it.
        var nextKey = mPropertyData.GetEquipStrengthNextKey(true);
        if (mPropertyData.GetEquipMeta().AdditionalLevelMax == 0)
        {
            mNoEquipTips.visible = true;
            mGroup.visible = false;
            mNoEquipTips.text = LanguageManager.Get("AddNo");
            return;
        }
        var nextequip = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, nextKey, true) as EquipStrengthenMeta;
        mNoEquipTips.visible = false;
        mTips.visible = false;

        // 右侧属性
        {
            costvalue.visible = mPropertyData.GetEquipAddToLevel() < nextequip.Max;
            var meta = mPropertyData.GetEquipMeta();
            mNowequipname.text = meta.Name;
            (mNowequip as CommonEquipCom).SetData(mPropertyData, tipsSource: ItemEquipTipSource.Preview);
            // SuccessRate is divided as an integer, so 5000 shows "50%" and 2550 shows "25%".
            mSuccess.text = (nextequip.SuccessRate / 100).ToString() + "%";
            // Same "itemId:count" format as in OnClickEquipBtn, but read from the row chosen by
            // GetEquipStrengthNextKey.
            var needitem = int.Parse(nextequip.AdditionalExpendMat.Split(":")[0]);
            needMatId = needitem;
            var needitemnum = int.Parse(nextequip.AdditionalExpendMat.Split(":")[1]);
            mNeedItemIcon.icon = Singleton<ItemModel>.Instance.GetItemImageById(needitem);
            needComItem.SetData(needitem, -1, false, true, false);
            // Shows owned/required; for example, three held and five needed gives "3/5".
            mNeedItemNum.text = Singleton<ItemModel>.Instance.GetItemCount(needitem, false).ToString() + "/" + needitemnum.ToString();
            mNeedMoney.text = nextequip.AdditionalExpendMoney.ToString();

            SetPropData();
            mNowlevel.text = mPropertyData.GetEquipAddToLevel().ToString();
            // Clamp keeps the shown next level between 1 and the cap: level 3 with cap 10 shows 4,
            // and level 10 shows 10.
            mNextlevel.text = Mathf.Clamp((mPropertyData.GetEquipAddToLevel()+1), 1, mPropertyData.GetEquipMeta().AdditionalLevelMax).ToString();

            mPropList.numItems = mPropDataList.Count;

            // Only exact equality with the cap switches to the max state, which hides the next
            // level, the button and the cost panel and shows the max tip. The else branch restores
            // all of these, because the same widgets are reused across selections.
            if (mPropertyData.GetEquipAddToLevel() == mPropertyData.GetEquipMeta().AdditionalLevelMax)
            {
                mNextlevel.visible = false;
                mEquipStrengthBtn.visible = false;
                mQhMaxTips.visible = true;
                costvalue.visible = false;
            }
            else
            {
                mNextlevel.visible = true;
                mEquipStrengthBtn.visible = true;
                mQhMaxTips.visible = false;
                costvalue.visible = true;
            }

        }
        mGroup.visible = true;
    }

    /// <summary>
    /// Reselects from the model before redrawing, unlike the other two events, which redraw the
    /// item already held.
    /// </summary>
    public void OnClickLeftEquip(object parm = null)
    {
        InitProperData();
        UpdateUI(parm);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ClickEquipItem, OnClickLeftEquip);
        AddListener(UIEventType.EquipStrength, UpdateUI);
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }

    /// <summary>
    /// Removes the same three event and handler pairs that OnAddUIListener registers.
    /// </summary>
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ClickEquipItem, OnClickLeftEquip);
        RemoveListener(UIEventType.EquipStrength, UpdateUI);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }
}

/*
 * Shows the upgrade screen for one mount: it compares the current level with the next level's star
 * count, attributes, item costs and required player level, and sends an upgrade request when the
 * player meets them. OnShow receives the mount id, loads the mount's live data and its config, and
 * calls UpdateView, which fills both lists through UpdateAttr and UpdateCost. Those methods store
 * the row data in fields before setting numItems, and the list renderers read those fields back by
 * index. After the server confirms an upgrade, the success event reloads the mount data and
 * redraws the same way.
 */
using System;
using UnityEngine;
using FairyGUI;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 坐骑培养界面
/// </summary>
public class RidingTrainingView : UIPanelBase
{
    /// <summary>
    /// Typed wrapper over the panel's view. It is created in OnInitUIMid and used by every other
    /// method.
    /// </summary>
    private MidRidingTrainingView _uiMid;

    private COneRiding _cOneRiding;     // 当前坐骑数据
    private RidingMeta _ridingMeta;     // 坐骑配置 

    /// <summary>
    /// Star widgets for the current level, the next level and the max-level layout, bound once to
    /// their child components.
    /// </summary>
    private RidingComStars _curRidingComStars;
    private RidingComStars _nextRidingComStars;
    private RidingComStars _maxRidingComStars;

    /// <summary>
    /// Merged per-attribute rows, rebuilt by UpdateAttr and read by index in OnListAttrRenderer.
    /// </summary>
    private List<RidingAttrChange> _ridingAttrChangeList;
    /// <summary>
    /// Upgrade costs for the next level, set by UpdateCost and read by index in OnListItemRenderer.
    /// </summary>
    private List<ItemInfo> _costItemList;

    private int _needPlayerLv;


    public override void OnInitUIMid()
    {
        _uiMid = new MidRidingTrainingView(view);
        _curRidingComStars = new RidingComStars(_uiMid.comCurRidingStars);
        _nextRidingComStars = new RidingComStars(_uiMid.comNextRidingStars);
        _maxRidingComStars = new RidingComStars(_uiMid.comMaxRidingStars);

        // Both lists render through callbacks, so the backing list fields must be filled before
        // numItems is set.
        _uiMid.listAttr.itemRenderer = OnListAttrRenderer;
        _uiMid.listCostItems.itemRenderer = OnListItemRenderer;
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
    }

    public override void OnEnable()
    {
    }

    public override void OnShow(int pageType, object obj)
    {
        // Only an int id is accepted. Any other argument closes the panel without drawing it.
        if (obj is int)
        {
            int petId = Convert.ToInt32(obj);
            // The same id fetches both the live mount data and its config. UpdateView takes its id
            // from the config and treats missing live data as level 0.
            _cOneRiding = Singleton<RidingModel>.Instance.GetCOneRiding(petId);
            _ridingMeta = Singleton<RidingModel>.Instance.GetRidingMetaForId(petId);
            UpdateView();
        }
        else
        {
            Hide();
        }
    }

    public override void OnAddUIListener()
    {
        _uiMid.btnUpLevel.onClick.Set(OnBtnClickUpLevel);

        // Only the success event is handled. The view is redrawn there, not when the button is
        // clicked.
        AddListener(UIEventType.OnRidingUpgradeAckSuccess, OnRidingUpgradeAckSuccess);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnRidingUpgradeAckSuccess, OnRidingUpgradeAckSuccess);
    }

    public override void OnHide()
    {
    }

    public override void OnDisable()
    {

    }

    /// <summary>
    /// 单击升级按钮回调
    /// </summary>
    private void OnBtnClickUpLevel(EventContext context)
    {
        // With no mount data there is nothing to upgrade, so a tip is shown instead.
        if (_cOneRiding == null)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("RidingText_15");
            return;
        }

        int curLevel = _cOneRiding.OnRiding.Level;
        int id = _cOneRiding.Id;
        // At max level the click does nothing. There is no next-level config to check.
        if (Singleton<RidingModel>.Instance.IsMaxLevel(id, curLevel) == false)
        {
            int nextLevel = curLevel + 1;
            List<ItemInfo> costItemList = Singleton<RidingModel>.Instance.GetUpgradeMetaCostItem(id, nextLevel);
            int needPlayerLv = Singleton<RidingModel>.Instance.GetUpgradeMetaNeedPlayerLv(id, nextLevel);

            bool enough = true;
            // The player level is checked first. The item costs are checked only when the level
            // requirement passes, and a requirement of 0 or less means there is none.
            if (needPlayerLv > 0 && Singleton<HeroModel>.Instance.GetLevel() < needPlayerLv)
            {
                enough = false;
            }
            else
            {
                // Stops at the first item the player lacks. All items must pass for the request to
                // be sent.
                for (int i = 0; i < costItemList.Count; i++)
                {
                    ItemInfo item = costItemList[i];
                    if (Singleton<ItemModel>.Instance.CheckItemCount(item.itemId, item.itemCount, true) == false)
                    {
                        enough = false;
                        break;
                    }
                }
            }

            if (enough)
            {
                // Only the request is sent here. The local data is refreshed in
                // OnRidingUpgradeAckSuccess.
                Singleton<RidingModule>.Instance.SendRidingUpgrade(id);
            }
        }
    }

    private void UpdateView()
    {
        int id = _ridingMeta.RidingIdx;
        // Missing live data counts as level 0, so the screen can still show the first upgrade
        // step.
        int curLevel = _cOneRiding?.OnRiding?.Level ?? 0;

        // 已达到最大等级
        if (Singleton<RidingModel>.Instance.IsMaxLevel(id, curLevel))
        {
            // Page 1 of ctrlType is the max-level layout. It shows one level, the max star widget
            // and no costs.
            _uiMid.ctrlType.selectedIndex = 1;

            _uiMid.textMaxLevel.text = LanguageManager.GetFormat("RidingText_8", curLevel);

            _uiMid.ctrlStar.selectedIndex = 1;
            int star = Singleton<RidingModel>.Instance.GetUpgradeMetaStar(id, curLevel);
            _maxRidingComStars.Refresh(star);

            // Passing the current level twice gives equal current and next values, so every
            // attribute row renders in its max-level form.
            UpdateAttr(id, curLevel, curLevel);
        }
        else
        {
            int nextLevel = curLevel + 1;

            int curStar = Singleton<RidingModel>.Instance.GetUpgradeMetaStar(id, curLevel);
            int nextStar = Singleton<RidingModel>.Instance.GetUpgradeMetaStar(id, nextLevel);

            _uiMid.ctrlType.selectedIndex = 0;

            _uiMid.textCurLevel.text = LanguageManager.GetFormat("RidingText_8", curLevel);
            _uiMid.textNextLevel.text = LanguageManager.GetFormat("RidingText_8", nextLevel);

            // The star comparison appears only when the next level adds stars. For example,
            // current 2 and next 3 shows both widgets, while 2 and 2 switches ctrlStar to page 0.
            if (nextStar > curStar)
            {
                _uiMid.ctrlStar.selectedIndex = 1;
                _curRidingComStars.Refresh(curStar);
                _nextRidingComStars.Refresh(nextStar);
            }
            else
            {
                _uiMid.ctrlStar.selectedIndex = 0;
            }

            UpdateAttr(id, curLevel, nextLevel);
            UpdateCost(id, nextLevel);
        }
    }

    /// <summary>
    /// 刷属性
    /// </summary>
    private void UpdateAttr(int id, int curLevel, int nextLevel)
    {
        // Each entry is an "attrId:value" string. For example, "5:100" means attribute 5 with
        // value 100.
        List<string> curAttr = Singleton<RidingModel>.Instance.GetUpgradeMetaAttrList(id, curLevel);
        List<string> nextAttr = Singleton<RidingModel>.Instance.GetUpgradeMetaAttrList(id, nextLevel);

        // 整合
        Dictionary<int, RidingAttrChange> dic = new Dictionary<int, RidingAttrChange>();
        // Builds one row per attribute id from the current level. Its next value comes from the
        // matching next-level entry, or 0 if none matches. A repeated id adds onto the same row
        // instead of making a new one.
        for (int i = 0; i < curAttr.Count; i++)
        {
            string temp = curAttr[i];
            int attrId = Convert.ToInt32(temp.Split(":")[0]);
            int attrValue = Convert.ToInt32(temp.Split(":")[1]);

            int nextAttrValue = 0;
            for (int j = 0; j < nextAttr.Count; j++)
            {
                string tempNext = nextAttr[j];
                int attrIdNext = Convert.ToInt32(tempNext.Split(":")[0]);
                if (attrId == attrIdNext)
                {
                    nextAttrValue = Convert.ToInt32(tempNext.Split(":")[1]);
                }
            }

            RidingAttrChange data;
            bool exists = dic.TryGetValue(attrId, out data);
            if (exists)
            {
                data.CurValue += attrValue;
                data.NextValue += nextAttrValue;

                dic[attrId] = data;
            }
            else
            {
                data = new RidingAttrChange();
                data.AttrID = attrId;
                data.CurValue = attrValue;
                data.NextValue = nextAttrValue;

                dic.Add(attrId, data);
            }
        }

        // Adds attributes that appear only at the next level, with a current value of 0. For
        // example, a next-level "7:20" with no current entry becomes the row 7: 0 → 20.
        for (int i = 0; i < nextAttr.Count; i++)
        {
            string temp = nextAttr[i];
            int attrId = Convert.ToInt32(temp.Split(":")[0]);
            int attrValue = Convert.ToInt32(temp.Split(":")[1]);

            int curAttrValue = 0;
            RidingAttrChange data;
            bool exists = dic.TryGetValue(attrId, out data);
            if (exists == false)
            {
                data = new RidingAttrChange();
                data.AttrID = attrId;
                data.CurValue = curAttrValue;
                data.NextValue = attrValue;

                dic.Add(attrId, data);
            }
        }

        _ridingAttrChangeList = new List<RidingAttrChange>();
        foreach (KeyValuePair<int, RidingAttrChange> tempKV in dic)
        {
            _ridingAttrChangeList.Add(tempKV.Value);
        }
        // Sorts rows by ascending attribute id so the list order is stable.
        _ridingAttrChangeList.Sort((a, b) => a.AttrID - b.AttrID);

        _uiMid.listAttr.numItems = _ridingAttrChangeList.Count;
    }

    /// <summary>
    /// 刷新消耗
    /// </summary>
    private void UpdateCost(int id, int nextLevel)
    {
        // The cost list is stored before numItems is set, because setting numItems makes the list
        // call OnListItemRenderer, which reads this field.
        _costItemList = Singleton<RidingModel>.Instance.GetUpgradeMetaCostItem(id, nextLevel);
        _uiMid.listCostItems.numItems = _costItemList.Count;

        _needPlayerLv = Singleton<RidingModel>.Instance.GetUpgradeMetaNeedPlayerLv(id, nextLevel);
        // The level line is shown only when the next level has a player-level requirement.
        // GetCostStr is given the player's level and the required level.
        if (_needPlayerLv > 0)
            _uiMid.needLv.text = LanguageManager.GetFormat("Global_CanLvUp2", Singleton<ToolManager>.Instance.GetCostStr(Singleton<HeroModel>.Instance.GetLevel(), _needPlayerLv, false));
        else
            _uiMid.needLv.text = string.Empty;
    }

    /// <summary>
    /// 渲染属性列表
    /// </summary>
    private void OnListAttrRenderer(int index, GObject item)
    {
        int id = _ridingMeta.RidingIdx;
        int curLevel = _cOneRiding?.OnRiding?.Level ?? 0;

        Controller ctrlType = item.asCom.GetController("ctrlType");
        GTextField textName = item.asCom.GetChild("textName") as GTextField;
        GTextField textCurValue = item.asCom.GetChild("textCurValue") as GTextField;
        GTextField textNextValue = item.asCom.GetChild("textNextValue") as GTextField;
        GTextField textMaxValue = item.asCom.GetChild("textMaxValue") as GTextField;

        // 数据
        RidingAttrChange attrChangeData = _ridingAttrChangeList[index];
        int attrId = attrChangeData.AttrID;
        int curValue = attrChangeData.CurValue;
        int nextValue = attrChangeData.NextValue;

        // 数据刷新
        textName.text = Singleton<ToolManager>.Instance.GetPropNameById(attrId);

        // 满级状态
        if (nextValue == 0 || curValue == nextValue)
        {
            ctrlType.selectedIndex = 1;
            string valueStr = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, curValue);
            textMaxValue.text = valueStr;
            return;
        }

        // 升级状态
        ctrlType.selectedIndex = 0;
        string curValueStr = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, curValue);
        string nextValueStr = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, nextValue);
        // A rise shows the next value plus the gain. For example, 100 → 150 passes the formatted
        // 150 and the formatted 50 to RidingText_9. A fall shows the two values side by side.
        if (nextValue > curValue)
        {
            string addStr = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, nextValue - curValue);

            textCurValue.text = curValueStr;
            textNextValue.text = LanguageManager.GetFormat("RidingText_9", nextValueStr, addStr);
        }
        else
        {
            textCurValue.text = curValueStr;
            textNextValue.text = nextValueStr;
        }
    }

    /// <summary>
    /// 渲染消耗列表
    /// </summary>
    private void OnListItemRenderer(int index, GObject item)
    {
        CommonItemCom commItemCom = item.asCom.GetChild("comItem") as CommonItemCom;
        GTextField textCost = item.asCom.GetChild("textCost") as GTextField;

        ItemInfo itemInfo = _costItemList[index];
        int itemHasCount = (int)Singleton<ItemModel>.Instance.GetItemCount(itemInfo.itemId);
        // The icon shows a fresh ItemInfo with count -1, not the cost entry itself. The owned and
        // required amounts appear in textCost instead.
        ItemInfo rightShowItemInfo = new ItemInfo(itemInfo.itemId, -1, true, true);
        commItemCom.SetData(rightShowItemInfo);
        commItemCom.AddClickShowTip();

        // One color code is used when the player owns at least the required amount, and the other
        // when the player does not.
        string colorValue = itemHasCount >= itemInfo.itemCount ? "628d3e" : "a73939";
        textCost.text = LanguageManager.GetFormat("RidingText_10", colorValue, itemHasCount, itemInfo.itemCount);

    }

    /// <summary>
    /// 升级返回
    /// </summary>
    private void OnRidingUpgradeAckSuccess(object obj)
    {
        // Without mount data there is no id to reload, so the panel closes.
        if (_cOneRiding == null)
        {
            Hide();
            return;
        }

        int id = _cOneRiding.Id;
        // Reloads the mount by id to pick up the new level before redrawing.
        _cOneRiding = Singleton<RidingModel>.Instance.GetCOneRiding(id);
        UpdateView();
    }
}

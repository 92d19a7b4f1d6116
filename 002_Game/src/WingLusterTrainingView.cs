/*
 * Shows a panel for raising the star level of one wing gem. OnShow takes an int bag id, loads that
 * gem's state from WingModel and its config row, and UpdateView fills the star displays, the
 * attribute comparison list, the cost list, the requirement text and the red dot. The two FairyGUI
 * lists pull their rows from _wingAttrChangeList and _costItemList, so each list field is filled
 * before the matching numItems is set. The upgrade button checks the max star, the total wing
 * level and the item counts before it sends the request. The success event reads the gem again and
 * redraws the panel, or hides it if the gem is gone.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 神翼寶石培養
/// </summary>
public class WingLusterTrainingView : UIPanelBase
{
    private MidWingLusterTrainingView _uiMid;
    /// <summary>
    /// Can be null when the model has no gem for the id; the view then draws star level 1, and the
    /// button shows a tip instead of sending.
    /// </summary>
    private COneWingLuster _oneWingLuster;                        // 神翼寶石item
    private WingLusterMeta _wingLusterMeta;                       // 神翼寶石配置
    private WingComStars _curWingComStars;                        // 当前星级星星显示
    private WingComStars _nextWingComStars;                       // 下一星级星星显示
    private WingComStars _maxWingComStars;                        // 最大星级星星显示
    /// <summary>
    /// Rebuilt on every UpdateStarLevelAttr call; OnListAttrRenderer indexes it by row, so it must
    /// be assigned before listAttr.numItems is set.
    /// </summary>
    private  List<WingAttrChange> _wingAttrChangeList;            // 属性显示列表
    /// <summary>
    /// Holds the next star's cost entries and is read by OnListItemRenderer; it is only reassigned
    /// when the gem is below max star.
    /// </summary>
    private List<ItemInfo> _costItemList;                         // 消耗物品列表

    /// <summary>
    /// 初始化UI中间
    /// </summary>
    public override void OnInitUIMid()
    {
        // The star wrappers and list renderers are bound here, before OnCreate reads
        // _uiMid.btnClose, so _uiMid must exist first.
        _uiMid = new MidWingLusterTrainingView(view);
        _curWingComStars = new WingComStars(_uiMid.comCurWingStars);
        _nextWingComStars = new WingComStars(_uiMid.comNextWingStars);
        _maxWingComStars = new WingComStars(_uiMid.comMaxWingStars);
        _uiMid.listAttr.itemRenderer = OnListAttrRenderer;
        _uiMid.listCostItems.itemRenderer = OnListItemRenderer;
        _uiMid.btnUpGrade.onClick.Set(OnBtnClickUpGrade);
    }

    /// <summary>
    /// 创建回调
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
    }

    /// <summary>
    /// 使用前调用
    /// </summary>
    public override void OnEnable()
    {

    }

    /// <summary>
    /// 显示调用
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        // Any payload that is not an int closes the panel at once, so no view state is built from
        // it.
        if (obj is int)
        {
            var wingBagId = (int)obj;
            _oneWingLuster = Singleton<WingModel>.Instance.GetOneWingLuster(wingBagId);
            // The same bag id keys both the model lookup and the config query; UpdateUpStarLevel
            // later reads the star tables through the config's WingLusterIdx.
            _wingLusterMeta = Singleton<DaoManager>.Instance.Query(DBName.WingLusterDB, wingBagId) as WingLusterMeta;
            UpdateView();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    public override void OnAddUIListener()
    {
        // 升星成功
        AddListener(UIEventType.OnWingLusterUpStarSuccess, OnWingLusterUpStarAckSuccess);
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    public override void OnRemoveUIListener()
    {
        // 升星成功
        RemoveListener(UIEventType.OnWingLusterUpStarSuccess, OnWingLusterUpStarAckSuccess);
    }

    /// <summary>
    /// 隐藏调用
    /// </summary>
    public override void OnHide()
    {

    }

    /// <summary>
    /// 不可见时调用
    /// </summary>
    public override void OnDisable()
    {

    }
    
    /// <summary>
    /// 星级发生变化
    /// </summary>
    private void OnCtrlStarChanged(EventContext context)
    {
        // Redraws the whole view from the current fields without reloading the gem from the model.
        UpdateView();
    }

    /// <summary>
    /// 升星成功
    /// </summary>
    private void OnWingLusterUpStarAckSuccess(object obj)
    {
        // Reads the id from the old gem object, so this handler needs _oneWingLuster to be
        // non-null when the event arrives.
        var wingBagId = _oneWingLuster.Id;
        _oneWingLuster = Singleton<WingModel>.Instance.GetOneWingLuster(wingBagId);
        if (_oneWingLuster == null)
        {
            Hide();
            return;
        }
        UpdateView();
    }

    /// <summary>
    /// Runs three checks in order: max star (silent return), total wing level below requirement
    /// (tip), and every cost item held. The request goes out only when all three pass.
    /// </summary>
    private void OnBtnClickUpGrade(EventContext context)
    {
        if (_oneWingLuster == null)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_15");
            return;
        }
        var wingBagId = _oneWingLuster.Id;
        var totalWingLv = Singleton<WingModel>.Instance.GetWingTotalLv();
        // 当前星级
        var curStarLevel = _oneWingLuster.StarLevel;
        // At max star there is no next-star config, so the return must come before
        // GetWingLusterUpStarMeta.
        if (Singleton<WingModel>.Instance.IsLusterMaxStarLevel(wingBagId, curStarLevel))     // 满级
        {
            return;
        }
        // 下一星级
        var nextStarLevel = curStarLevel + 1;
        // 下一星级配置
        var nextMeta = Singleton<WingModel>.Instance.GetWingLusterUpStarMeta(wingBagId, nextStarLevel);
        // 消耗列表
        var costList = nextMeta.CostItem;
        
        // 羽翼等级
        var needWingLv = nextMeta.NeedWingLv;
        if (totalWingLv < needWingLv)
        {
            // "提升神翼总等級才可以升級晶石哦~"
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_20"));
            return;
        }

        // 道具是否满足
        bool isEnoughAll = true;
        // Stops at the first item that is short; in that case nothing is sent and no tip is shown
        // here.
        for (var i = 0; i < costList.Count; i++)
        {
            var itemInfo = costList[i];
            if (!Singleton<ItemModel>.Instance.CheckItemCount(itemInfo.itemId, itemInfo.itemCount))
            {
                isEnoughAll = false;
                break;
            }
        }

        if (isEnoughAll)
        {
            Singleton<WingModule>.Instance.SendWingLusterUpStar(_oneWingLuster.Id);
        }
    }

    /// <summary>
    /// 更新视图
    /// </summary>
    private void UpdateView()
    {
        UpdateUpStarLevel();
        updateRedPoint();
    }

    /// <summary>
    /// 更新升星级别
    /// </summary>
    private void UpdateUpStarLevel()
    {
        // ctrlType page 1 is the max-star layout with a single star row; page 0 shows current and
        // next stars plus the costs and requirement text.
        var curWingLusterIdx = _wingLusterMeta.WingLusterIdx;
        var curStarLevel = _oneWingLuster?.StarLevel ?? 1;
        if (Singleton<WingModel>.Instance.IsLusterMaxStarLevel(curWingLusterIdx, curStarLevel))
        {
            _uiMid.ctrlType.selectedIndex = 1;
            _maxWingComStars.Refresh(curStarLevel);
            // Passing the current level twice makes each attribute's next value equal its current
            // one, which the row renderer draws as a single max value.
            UpdateStarLevelAttr(curWingLusterIdx, curStarLevel, curStarLevel);
        }
        else
        {
            // Example: a gem at star 3 that is not maxed loads the star 4 config, shows 3 → 4, and
            // lists star 4's costs and required wing level.
            var nextStarLevel = curStarLevel+ 1;
            var nextMeta = Singleton<WingModel>.Instance.GetWingLusterUpStarMeta(curWingLusterIdx, nextStarLevel);
            _uiMid.ctrlType.selectedIndex = 0;
            _curWingComStars.Refresh(curStarLevel);
            _nextWingComStars.Refresh(nextStarLevel);
            UpdateStarLevelAttr(curWingLusterIdx, curStarLevel, nextStarLevel);
            _costItemList = nextMeta.CostItem;
            _uiMid.listCostItems.numItems = _costItemList.Count;
            var needWingLv = nextMeta.NeedWingLv;
            // The wing-level line is only shown when a wing level is required. Otherwise textDes_1
            // shows only the exp and skill-point lines.
            if (needWingLv > 0)
            {
                var totalWingLv = Singleton<WingModel>.Instance.GetWingTotalLv();
                // The two branches build the same three lines; only the color tag around the total
                // wing level differs, depending on whether the requirement is met.
                if (totalWingLv >= needWingLv)
                {
                    var text_1 = LanguageManager.GetFormat("WingText_39", "[color=#529049]" + totalWingLv + "[/color]", needWingLv);
                    var getClusterExp = nextMeta.GetBookExp;
                    var text_2 = LanguageManager.GetFormat("WingText_19", getClusterExp);
                    var getSkillPoint = nextMeta.GetSkillPoint;
                    var text_3 = LanguageManager.GetFormat("WingText_33", getSkillPoint);
                    _uiMid.textDes_1.text = text_1 + "\n" + text_2 + "\n" + text_3;
                }
                else
                {
                    var text_1 = LanguageManager.GetFormat("WingText_39", "[color=#ff0000]" + totalWingLv + "[/color]", needWingLv);
                    var getClusterExp = nextMeta.GetBookExp;
                    var text_2 = LanguageManager.GetFormat("WingText_19", getClusterExp);
                    var getSkillPoint = nextMeta.GetSkillPoint;
                    var text_3 = LanguageManager.GetFormat("WingText_33", getSkillPoint);
                    _uiMid.textDes_1.text = text_1 + "\n" + text_2 + "\n" + text_3;
                }
            }
            else
            {
                _uiMid.textDes_1.text = LanguageManager.GetFormat("WingText_19", nextMeta.GetBookExp) + "\n" + LanguageManager.GetFormat("WingText_33", nextMeta.GetSkillPoint);
            }
        }
    }

    
    /// <summary>
    /// 更新星级下的属性
    /// </summary>
    private void UpdateStarLevelAttr(int id, int curStarLevel, int nextStarLevel)
    {
        // Each entry is an "attrId:value" string; an entry with no colon or a non-numeric part
        // makes Split or Convert.ToInt32 throw.
        var currMetaAttrList = Singleton<WingModel>.Instance.GetWingLusterMetaAttrList(id, curStarLevel);
        var nextStarMetaAttrList = Singleton<WingModel>.Instance.GetWingLusterMetaAttrList(id, nextStarLevel);
        Dictionary<int, WingAttrChange> attrChangeDict = new Dictionary<int, WingAttrChange>();
        // Example: current ["1:100","2:50"] and next ["1:150","3:20"] give attr 1 (100→150), attr
        // 2 (50→0) and, from the second loop, attr 3 (0→20).
        for (var i = 0; i < currMetaAttrList.Count; i++)
        {
            var strAttr = currMetaAttrList[i];
            var attrId = Convert.ToInt32(strAttr.Split(':')[0]);
            var defaultValue = Convert.ToInt32(strAttr.Split(':')[1]);
            var nextValue = 0;
            // If an id appears more than once in the next list, the last match wins, because the
            // value is assigned rather than added.
            for (var j = 0; j < nextStarMetaAttrList.Count; j++)
            {
                var nextStrAttr = nextStarMetaAttrList[j];
                var nextAttrId = Convert.ToInt32(nextStrAttr.Split(':')[0]);
                if (attrId == nextAttrId)
                {
                    nextValue = Convert.ToInt32(nextStrAttr.Split(':')[1]);
                }
            }
            
            // Duplicate ids in the current list are summed. WingAttrChange is a value type built
            // from default, so the edited copy from TryGetValue has to be written back into the
            // dictionary.
            if (attrChangeDict.TryGetValue(attrId, out var attrChange))
            {
                attrChange.CurValue += defaultValue;
                attrChange.NextValue += nextValue;
                attrChangeDict[attrId] = attrChange;
            }
            else
            {
                WingAttrChange change = default(WingAttrChange);
                change.AttrID = attrId;
                change.CurValue = defaultValue;
                change.NextValue = nextValue;
                attrChangeDict.Add(attrId, change);
            }
        }
        
        // Adds only ids that are missing from the current level, so attributes that are new at the
        // next star appear with a current value of 0.
        for (var i = 0; i < nextStarMetaAttrList.Count; i++)
        {
            var strPattr_1 = nextStarMetaAttrList[i];
            var pattrId_1 = Convert.ToInt32(strPattr_1.Split(':')[0]);
            var pvalue_1 = Convert.ToInt32(strPattr_1.Split(':')[1]);
            var defaultValue = 0;
            if (!attrChangeDict.TryGetValue(pattrId_1, out var attrChange))
            {
                WingAttrChange change = default(WingAttrChange);
                change.AttrID = pattrId_1;
                change.CurValue = defaultValue;
                change.NextValue = pvalue_1;
                attrChangeDict.Add(pattrId_1, change);
            }
        }

        _wingAttrChangeList = new List<WingAttrChange>();
        foreach (var pair in attrChangeDict)
        {
            _wingAttrChangeList.Add(pair.Value);
        }
        
        // Setting numItems makes FairyGUI call OnListAttrRenderer for each row.
        _uiMid.listAttr.numItems = _wingAttrChangeList.Count;
    }

    private void OnListAttrRenderer(int index ,GObject item)
    {
        var ctrlType = item.asCom.GetController("ctrlType");
        var textName = item.asCom.GetChild("textName") as GTextField;
        var textCurValue = item.asCom.GetChild("textCurValue") as GTextField;
        var textNextValue = item.asCom.GetChild("textNextValue") as GTextField;
        var textMaxValue = item.asCom.GetChild("textMaxValue") as GTextField;
        var attrData = _wingAttrChangeList[index];
        var attrId = attrData.AttrID;
        var curValue = attrData.CurValue;
        var nextValue = attrData.NextValue;
        textName.text = Singleton<ToolManager>.Instance.GetPropNameById(attrId);
        // A next value of 0 (the attribute is absent at the next star) or an unchanged value shows
        // only the current value in the max layout. In the example above, attr 2 shows 50.
        if (nextValue == 0 || curValue == nextValue)
        {
            ctrlType.selectedIndex = 1;
            textMaxValue.text = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, curValue);
        }
        else
        {
            ctrlType.selectedIndex = 0;
            var curShowValue = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, curValue);
            var nextShowValue = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, nextValue);
            // When the value rises, the next cell also shows the difference formatted with the
            // same prop code. For example, 100→150 shows 150 together with 50.
            if (nextValue > curValue)
            {
                var addValue = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, nextValue - curValue);
                textCurValue.text = curShowValue;
                textNextValue.text = LanguageManager.GetFormat("WingText_9", nextShowValue, addValue);
            }
            else
            {
                textCurValue.text = curShowValue;
                textNextValue.text = nextShowValue;
            }
        }
    }
    
    /// <summary>
    /// 更新列表
    /// </summary>
    private void OnListItemRenderer(int index, GObject item)
    {
        var ccmoItemCom = item.asCom as CommonItemCom;
        ItemInfo itemInfo = _costItemList[index];
        // 道具数量
        var curCount = (int)Singleton<ItemModel>.Instance.GetItemCount(itemInfo.itemId);
        // The icon is given count -1 so it carries no count of its own; the owned/needed count is
        // set separately below.
        var costItemInfo = new ItemInfo(itemInfo.itemId, -1);
        ccmoItemCom.SetData(costItemInfo);
        // 添加点击tip
        ccmoItemCom.AddClickShowTip();
        // 颜色
        string color = curCount >= itemInfo.itemCount ? "628d3e" : "a73939";
        // 数量
        ccmoItemCom.SetCountText(LanguageManager.GetFormat("WingText_10", color, curCount, itemInfo.itemCount));
    }

    /// <summary>
    /// Passes the possibly null gem straight to CheckWingLusterCanUpStar, which decides whether the
    /// upgrade button shows a red dot.
    /// </summary>
    private void updateRedPoint()
    {
        // 检查是否有红点
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnUpGrade,
            Singleton<WingModel>.Instance.CheckWingLusterCanUpStar(_oneWingLuster));
    }
}

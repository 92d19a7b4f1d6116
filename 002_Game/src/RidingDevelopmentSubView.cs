/*
 * Shows the player's owned ridings as a list and, for the selected one, draws its name, stars, 3D
 * model, quality sign, base or flying attribute, buff button and a shared attribute list. OnShow
 * loads the list from RidingModel, selects the first entry and calls UpdateRidingMeta, which
 * redraws the whole detail area from the list's selectedIndex. List clicks and the server
 * acknowledgement events (default set, upgrade, fly status) run the same refresh again. The
 * set-default and fly buttons only send requests through RidingModule; the view changes when the
 * matching event arrives. _allRidingDataList is read by the list renderer and by both selection
 * getters, so it is always reassigned before numItems is set.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;

public class RidingDevelopmentSubView : UISubViewBase
{
    /// <summary>
    /// Wrapper around the bound view's widgets; every other method reads widgets through it, so it
    /// has to be set before OnCreate runs.
    /// </summary>
    private MidRidingDevelopmentSubView _uiMid;
    // 星级组件
    private RidingComStars _ridingComStars;
    // 坐骑数据
    private List<COneRiding> _allRidingDataList;
    // 坐骑棋子背景资源
    private Dictionary<int, string> _dicIconBGForQuality = new Dictionary<int, string>();
    // 坐骑标识资源
    private Dictionary<int, string> _dicSignForQuality = new Dictionary<int, string>();
    // 坐骑属性数据
    private List<RidingAttr> _ridingAttrList;
    // 坐骑模型
    private CommonModelCom _modelCom;
    /// <summary>
    /// Format for riding icon paths; its placeholder takes an appearance name for list cells or a
    /// skill icon key for the buff button.
    /// </summary>
    private string _iconPath = "UI/Riding/{0}.png";

    public override void OnInitUIMid()
    {
        _uiMid = new MidRidingDevelopmentSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        // The as-cast gives null when com_model is not a CommonModelCom, and every model and touch
        // call would then fail.
        _modelCom = _uiMid.com_model as CommonModelCom;
        _ridingComStars = new RidingComStars(_uiMid.comStars);
        // Qualities 1 to 6 map to list-cell frames here and to detail signs below; a quality
        // outside these keys makes the indexer throw KeyNotFoundException when a cell or the
        // detail view is drawn, and a second OnCreate on the same instance would throw on the
        // duplicate keys.
        _dicIconBGForQuality.Add(1, "ui://Riding/pzk_p2");
        _dicIconBGForQuality.Add(2, "ui://Riding/pzk_p3");
        _dicIconBGForQuality.Add(3, "ui://Riding/pzk_p4");
        _dicIconBGForQuality.Add(4, "ui://Riding/pzk_p5");
        _dicIconBGForQuality.Add(5, "ui://Riding/pzk_p6");
        _dicIconBGForQuality.Add(6, "ui://Riding/pzk_p7");
        _dicSignForQuality.Add(1, "ui://Common/icon_changjian");
        _dicSignForQuality.Add(2, "ui://Common/icon_putong");
        _dicSignForQuality.Add(3, "ui://Common/icon_xiyou");
        _dicSignForQuality.Add(4, "ui://Common/icon_shishi");
        _dicSignForQuality.Add(5, "ui://Common/icon_shenhua");
        _dicSignForQuality.Add(6, "ui://Common/icon_chuangshi");

        // 绑定按钮事件
        _uiMid.btnSetDefault.onClick.Set(OnBtnSetDefault);
        // Set replaces any handler already on the button, so binding again does not stack
        // handlers.
        _uiMid.btnTraining.onClick.Set(OnBtnTraining);
        _uiMid.btnOpt.onClick.Set(OnBtnOpt);
        _uiMid.btnBuff.onClick.Set(OnBtnBuff);

        // 列表设置
        _uiMid.listItems.itemRenderer = OnListItemsRenderer;
        // A click on an item runs the full detail refresh for the new selectedIndex.
        _uiMid.listItems.onClickItem.Set(OnClickListItem);

        // Attribute rows read _ridingAttrList, which UpdateRidingMeta fills before setting
        // listAttr.numItems.
        _uiMid.listAttr.itemRenderer = OnListAttrRenderer;
    }

    public override void OnEnable()
    {

    }

    public override void OnShow(int pageType, object obj)
    {
        // The list is reloaded on every show and the selection goes back to the first riding; with
        // an empty list both getters return null and UpdateRidingMeta switches to the empty
        // layout.
        _allRidingDataList = Singleton<RidingModel>.Instance.GetNetRidingList();
        // Setting numItems makes the list call OnListItemsRenderer, which indexes
        // _allRidingDataList, so the list has to be assigned first.
        _uiMid.listItems.numItems = _allRidingDataList.Count;
        _uiMid.listItems.selectedIndex = 0;
        UpdateRidingMeta();
    }

    public override void OnAddUIListener()
    {
        // Each listener added here is removed in OnRemoveUIListener with the same handler.
        AddListener(UIEventType.OnRidingSetFreqentlyAckSuccess, OnRidingSetFrequentlyAckSuccess);
        AddListener(UIEventType.OnRidingUpgradeAckSuccess, OnRidingUpgradeAckSuccess);
        AddListener(UIEventType.OnRidingSetFlyStatus, OnRidingSetFlyStatus);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnRidingSetFreqentlyAckSuccess, OnRidingSetFrequentlyAckSuccess);
        RemoveListener(UIEventType.OnRidingUpgradeAckSuccess, OnRidingUpgradeAckSuccess);
        RemoveListener(UIEventType.OnRidingSetFlyStatus, OnRidingSetFlyStatus);
    }

    public override void OnHide()
    {
        // Detaches the touch handlers and clears the model so none stays shown while the page is
        // hidden.
        ClearRidingModel();
    }

    public override void OnDisable()
    {

    }

    /// <summary>
    /// Forwards touches on the modelTouch area to the model component; these handlers are attached
    /// in UpdateRidingMeta and detached in ClearRidingModel.
    /// </summary>
    private void OnTouchModelBegin(EventContext eventContext)
    {
        _modelCom.OnTouchBeginCall(eventContext);
    }

    private void OnTouchModelMove(EventContext eventContext)
    {
        _modelCom.OnTouchMoveCall(eventContext);
    }

    private void OnTouchModelEnd(EventContext eventContext)
    {
        _modelCom.OnTouchEndCall(eventContext);
    }

    #region 消息部分
    /// <summary>
    /// 设置默认骑形响应
    /// </summary>
    /// <param name="obj"></param>
    private void OnRidingSetFrequentlyAckSuccess(object obj)
    {
        // Only the list and the set-default title are refreshed, because only the default flag
        // changed; selectedIndex is not reset, so the same position stays selected after the
        // reload.
        _allRidingDataList = Singleton<RidingModel>.Instance.GetNetRidingList();
        _uiMid.listItems.numItems = _allRidingDataList.Count;
        var curRidingMeta = GetCurSelectedRidingMeta();
        if (curRidingMeta != null)
        {
            var isFrequently = Singleton<RidingModel>.Instance.CheckIsFrequentlyRiding(curRidingMeta.RidingIdx);
            _uiMid.btnSetDefault.visible = true;
            if (isFrequently)
            {
                // RidingText_4 is the title when the riding is already the default, RidingText_3
                // otherwise, the same choice UpdateRidingMeta makes.
                _uiMid.btnSetDefault.title = LanguageManager.Get("RidingText_4");
            }
            else
            {
                _uiMid.btnSetDefault.title = LanguageManager.Get("RidingText_3");
            }
        }
    }

    /// <summary>
    /// 坐骑升级响应
    /// </summary>
    /// <param name="obj"></param>
    private void OnRidingUpgradeAckSuccess(object obj)
    {
        // An upgrade can change level, stars, attributes and buff, so the whole detail area is
        // redrawn.
        _allRidingDataList = Singleton<RidingModel>.Instance.GetNetRidingList();
        _uiMid.listItems.numItems = _allRidingDataList.Count;
        UpdateRidingMeta();
    }
    
    /// <summary>
    /// 坐骑飞行状态响应
    /// </summary>
    /// <param name="obj"></param>
    private void OnRidingSetFlyStatus(object obj)
    {
        UpdateRidingMeta();
    }
    #endregion

    private void OnClickListItem(EventContext context)
    {
        OnListItemSelectedChanged();
    }
    
    #region 按钮事件
    private void OnBtnSetDefault(EventContext context)
    {
        var curRidingMeta = GetCurSelectedRidingMeta();
        if (curRidingMeta != null)
        {
            var isFrequently = Singleton<RidingModel>.Instance.CheckIsFrequentlyRiding(curRidingMeta.RidingIdx);
            if (isFrequently)
            {
                // Works as a toggle: sends 2 when the riding is already the default and 1 when it
                // is not; the title changes only when OnRidingSetFrequentlyAckSuccess arrives.
                Singleton<RidingModule>.Instance.SendRidingSetFrequently(curRidingMeta.RidingIdx, 2);
            }
            else
            {
                Singleton<RidingModule>.Instance.SendRidingSetFrequently(curRidingMeta.RidingIdx, 1);
            }
        }
    }
    
    private void OnBtnTraining(EventContext context)
    {
        var riding = GetCurselectedRiding();
        // Opens the training panel with the selected riding's Id as its argument.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.RidingTrainingView, 0,false, riding.Id);
    }
    
    private void OnBtnOpt(EventContext context)
    {
        var curRidingMeta = GetCurSelectedRidingMeta();
        var riding = GetCurselectedRiding();
        if (curRidingMeta != null && riding != null)
        {
            // Flying needs the level to reach CanFlyLevel; for example level 3 with CanFlyLevel 5
            // shows RidingText_22 formatted with 5 and sends nothing.
            if (riding.OnRiding.Level< curRidingMeta.CanFlyLevel)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("RidingText_22",curRidingMeta.CanFlyLevel));
                return;
            }
            // The request is sent only while the hero agent exists.
            var hero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (hero != null)
            {
                // FlyStatus 1 means flying, so 0 is sent to land; any other value counts as not
                // flying and 1 is sent.
                var isFly = riding.OnRiding.FlyStatus == 1;
                Singleton<RidingModule>.Instance.SendRidingSetFlyStatus(riding.Id,!isFly? 1 : 0);
            }
        }
    }

    private void OnBtnBuff(EventContext context)
    {
        var curRidingMeta = GetCurSelectedRidingMeta();
        var riding = GetCurselectedRiding();
        if (curRidingMeta != null && riding != null)
        {
            int maxLevel = 1;
            // Probes upward from level 1 and stops at the first level for which IsMaxLevel is
            // true; for example true first at 10 gives maxLevel 10.
            while (!Singleton<RidingModel>.Instance.IsMaxLevel(riding.Id,maxLevel))
            {
                maxLevel++;
            }
            // Keyed by tier; since levels are scanned upward and existing tiers are skipped, each
            // entry holds the lowest upgrade level of that tier.
            Dictionary<int, RidingUpgradeMeta> dict = new Dictionary<int, RidingUpgradeMeta>();
            int curBuffLv = 0;
        
            for (int i = 1; i <= maxLevel; i++)
            {
                var upLvData = Singleton<RidingModel>.Instance.GetUpgradeMeta(riding.Id, i);
                if (!string.IsNullOrEmpty(upLvData.BuffDes))
                {
                    // DesVal is colon-separated with the tier first, so "2:15" gives tier 2;
                    // int.Parse throws if that field is not an integer.
                    int tierLv = int.Parse(upLvData.DesVal.Split(":")[0]);
                    RidingUpgradeMeta curData;
                    if (!dict.TryGetValue(tierLv, out curData))
                    {
                        dict.Add(tierLv, upLvData);
                    }

                    // curBuffLv becomes the tier of the row at the riding's current level and
                    // stays 0 when that row has no buff text.
                    if (upLvData.Level == riding.OnRiding.Level)
                    {
                        curBuffLv = tierLv;
                    }
                }
            
            }

            // Builds one text line per tier, joined by newlines.
            string str = "";
            foreach (var pair in dict)
            {
                RidingUpgradeMeta data = pair.Value;
                if (!string.IsNullOrEmpty(data.BuffDes))
                {
                    var valStr = data.DesVal;
                    var desStr = data.BuffDes;
                    var valStrList = valStr.Split(":");
                    var strFormat = desStr;
                    // The DesVal fields fill BuffDes placeholders in order; a BuffDes with {1} and
                    // DesVal "2:15" puts 15 there.
                    var tierText = string.Format(strFormat, valStrList);

                    if (!string.IsNullOrEmpty(data.AddBuffGroup))
                    {
                        var itemStrList = data.AddBuffGroup.Split(":");
                        // AddBuffGroup needs at least five colon fields; the fifth is a
                        // combination id, where 0 adds nothing.
                        if (itemStrList.Length >= 5)
                        {
                            string otherStr = string.Empty;
                            int combinationId = int.Parse(itemStrList[4]);
                            if (combinationId != 0)
                            {
                                var combinationMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, combinationId, true) as BuffCombinationMeta;
                                // Each DesVal entry of the combination pairs a buff id with a
                                // value, which is formatted into that buff's BuffDes and appended
                                // after a full-width comma.
                                foreach (var item in combinationMeta.DesVal)
                                {
                                    var combinationData = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, item.Key, true) as BuffMeta;
                                    otherStr += "，"+string.Format(combinationData.BuffDes, item.Value);

                                }
                            }

                            tierText += otherStr;
                        }
                    }

                    var tierLv = int.Parse(valStrList[0]);
                    // Tiers below the current one stay plain, the current tier is wrapped in a
                    // green colour tag, and higher tiers get RidingText_23 with their first level,
                    // e.g. a tier first reached at level 12 shows 12.
                    if (tierLv >= curBuffLv)
                    {
                        if (tierLv == curBuffLv)
                        {
                            tierText = "[color=#529049]" + tierText + "[/color]";
                        }
                        else
                        {
                            var addStr = LanguageManager.GetFormat("RidingText_23", data.Level);
                            tierText += addStr;
                        }
                    }

                    if (string.IsNullOrEmpty(str))
                    {
                        str = tierText;
                    }
                    else
                    {
                        str = str + "\n" + tierText;
                    }
                }
            }
            // Shows the built text in a description popup attached to btnBuff.
            Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_1"),str,_uiMid.btnBuff,500);
        }
    }
    #endregion

    #region 组件刷新部分
    /// <summary>
    /// 刷新坐骑部分
    /// </summary>
    private void UpdateRidingMeta()
    {
        // Redraws everything for the selection; ctrlType 1 shows the detail layout, 0 the empty
        // layout when the list is empty or the selected riding has no meta.
        var curRidingMeta = GetCurSelectedRidingMeta();
        var riding = GetCurselectedRiding();
        if (curRidingMeta != null && riding != null)
        {
            // 名称
            _uiMid.textName.text = curRidingMeta.RidingName;
            
            // 洗炼等级
            var ridingLevel = Singleton<RidingModel>.Instance.GetUpgradeMetaStar(riding.Id, riding.OnRiding.Level);
            _ridingComStars.Refresh(ridingLevel);

            // A property set with no entries and a new id, used here only to carry the appearance
            // index into ShowModel.
            PlayerPropertyData playerPropertyData = new PlayerPropertyData(new RepeatedField<PerProperty>(), MonoSingleton<CharManager>.Instance.GetNewId());

            // Clearing first removes the touch handlers, so the Add calls below do not stack a
            // second copy on each refresh.
            ClearRidingModel();
            // 监听模型的触摸事件
            _uiMid.modelTouch.onTouchBegin.Add(OnTouchModelBegin);
            _uiMid.modelTouch.onTouchMove.Add(OnTouchModelMove);
            _uiMid.modelTouch.onTouchEnd.Add(OnTouchModelEnd);
            playerPropertyData.SetIntValue(PropCode.Attr_Appr, curRidingMeta.ModelIdx);
            _modelCom.ShowModel(ObjType.Riding, playerPropertyData);
            
            _uiMid.textName.visible = true;
            _uiMid.listItems.visible = true;
            _uiMid.textNoRiding.visible = false;
            _uiMid.groupAttr.visible = true;

            // 品质资源
            _uiMid.loaderQuality.url = _dicSignForQuality[curRidingMeta.Quality];
            
            // 默认坐骑功能
            var isFrequently = Singleton<RidingModel>.Instance.CheckIsFrequentlyRiding(curRidingMeta.RidingIdx);
            _uiMid.btnSetDefault.visible = true;
            if (isFrequently)
            {
                _uiMid.btnSetDefault.title = LanguageManager.Get("RidingText_4");
            }
            else
            {
                _uiMid.btnSetDefault.title = LanguageManager.Get("RidingText_3");
            }
            
            // 坐骑基础属性
            if (curRidingMeta.FlyRide == 1)
            {
                if (riding.OnRiding.FlyStatus == 1)
                {
                    _uiMid.btnOpt.title = LanguageManager.Get("RidingText_20");
                    // Attribute lists are comma-separated id:value pairs and only the first pair
                    // is shown; "5:120,6:30" shows property 5 with value 120 as formatted by
                    // GetPropValueById.
                    var attrlist = curRidingMeta.FlyingAttrList.Split(",");
                    int attrId = System.Convert.ToInt32(attrlist[0].Split(":")[0]);
                    int attrValue = System.Convert.ToInt32(attrlist[0].Split(":")[1]);
                    string desStr = LanguageManager.Get("WingText_7");
                    string valueStr = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, attrValue);
                    _uiMid.textAttr.text = string.Format("{0}:+{1}",desStr, valueStr);
                }
                else
                { 
                    _uiMid.btnOpt.title = LanguageManager.Get("RidingText_19");
                    var attrlist = curRidingMeta.RidingAttrList.Split(",");
                    int attrId = System.Convert.ToInt32(attrlist[0].Split(":")[0]);
                    int attrValue = System.Convert.ToInt32(attrlist[0].Split(":")[1]);
                    string desStr = LanguageManager.Get("RidingText_7");
                    string valueStr = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, attrValue);
                    _uiMid.textAttr.text = string.Format("{0}:+{1}",desStr, valueStr);
                }
                _uiMid.btnOpt.visible = true;
            }
            else
            {
                var attrlist = curRidingMeta.RidingAttrList.Split(",");
                int attrId = System.Convert.ToInt32(attrlist[0].Split(":")[0]);
                int attrValue = System.Convert.ToInt32(attrlist[0].Split(":")[1]);
                string desStr = LanguageManager.Get("RidingText_7");
                string valueStr = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, attrValue);
                _uiMid.textAttr.text = string.Format("{0}:+{1}",desStr, valueStr);
                // Ridings that cannot fly show the base attribute and no fly button.
                _uiMid.btnOpt.visible = false;
            }
            
            // 更新坐骑属性组
            _ridingAttrList = Singleton<RidingModel>.Instance.GetAllRidingAttrs();
            // GetAllRidingAttrs takes no riding, so the attribute list does not depend on the
            // selection.
            _uiMid.listAttr.numItems = _ridingAttrList.Count;
            
            var curRidingsUpgradeMeta = Singleton<RidingModel>.Instance.GetUpgradeMeta(riding.Id, riding.OnRiding.Level);
            // The buff button appears only when the upgrade row for the current level has BuffDes;
            // its cQue index is the quality and its lv label shows the tier from DesVal.
            if (!string.IsNullOrEmpty(curRidingsUpgradeMeta.BuffDes))
            {
                _uiMid.btnBuff.visible = true;
                _uiMid.btnBuff.icon = string.Format(_iconPath,$"RidingSkillIcon_{curRidingMeta.RidingIdx}");
                _uiMid.btnBuff.GetController("cQue").selectedIndex = curRidingMeta.Quality;

                var strList = curRidingsUpgradeMeta.DesVal.Split(":");
                (_uiMid.btnBuff.GetChild("lv").asTextField).text = LanguageManager.GetFormat("ChallengerText_1",strList[0]);
                (_uiMid.btnBuff.GetChild("name").asTextField).text = curRidingsUpgradeMeta.BuffName;
            }
            else
            {
                _uiMid.btnBuff.visible = false;
            }

            // 刷新按钮红点
            UpdateUpLevelRedDot();
            // Set last, after every widget for the detail layout is filled.
            _uiMid.ctrlType.selectedIndex = 1;
        }
        else
        {
            _uiMid.ctrlType.selectedIndex = 0;
        }
    }
    
    /// <summary>
    /// Cells whose riding id has no meta are hidden instead of drawn; others show level, quality
    /// frame, icon, default marker, upgrade red dot and stars.
    /// </summary>
    private void OnListItemsRenderer(int index, GObject item)
    {
        GButton button = item as GButton;
        var coneRiding = _allRidingDataList[index];
        int ridingId = coneRiding.Id;
        var ridingMeta = Singleton<RidingModel>.Instance.GetRidingMetaForId(ridingId);
        if (ridingMeta == null)
        {
            button.visible = false;
            return;
        }
        (button.GetChild("TextLevel").asTextField).text = LanguageManager.GetFormat("RidingText_14", coneRiding.OnRiding.Level);
        button.GetChild("loaderQuality").asLoader.url = _dicIconBGForQuality[ridingMeta.Quality];
        button.GetChild("loaderIcon").asLoader.url = string.Format(_iconPath, ridingMeta.Apprname);
        (button.GetChild("imageFrequently").asImage).visible = Singleton<RidingModel>.Instance.CheckIsFrequentlyRiding(ridingId);
        (button.GetChild("ImageRedDot").asImage).visible = Singleton<RidingModel>.Instance.CheckRidingCanUpLevel(coneRiding);
        // 星级数
        var star = Singleton<RidingModel>.Instance.GetUpgradeMetaStar(ridingId, coneRiding.OnRiding.Level);
        RefreshComStars(button.GetChild("comRidingStars").asCom, star);
        button.visible = true;
    }

    /// <summary>
    /// Star count 0 or less hides both parts; 1 to 5 draws that many list items; above 5 shows the
    /// group with the number, so 7 shows the text "7".
    /// </summary>
    private void RefreshComStars(GComponent com, int star)
    {
        GList _itemList = com.GetChild("listStars") as GList;
        GGroup _starGroup = com.GetChild("groupStar") as GGroup;
        GTextField _countText = com.GetChild("textStarNum") as GTextField;
        if (star <= 0)
        {
            _itemList.visible = false;
            _starGroup.visible = false;
        }
        else if (star > 5)
        {
            _itemList.visible = false;
            _starGroup.visible = true;
            _countText.text = star.ToString();
        }
        else
        {
            _itemList.visible = true;
            _starGroup.visible = false;
            _itemList.numItems = star;
        }
    }
    
    private void OnListAttrRenderer(int index, GObject item)
    {
        RidingAttr attrMeta = _ridingAttrList[index];
        GTextField des = item.asCom.GetChild("textDes") as GTextField;
        // Even rows show the background image, giving alternating stripes.
        item.asCom.GetChild("imageBg").visible = index % 2 == 0;
        string name = Singleton<ToolManager>.Instance.GetPropNameById(attrMeta.AttrID);
        var value = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrMeta.AttrID, attrMeta.CurValue);
        des.text = LanguageManager.GetFormat("RidingText_11", name, value);
    }

    /// <summary>
    /// 坐骑列表下发事件变更
    /// </summary>
    private void OnListItemSelectedChanged()
    {
        UpdateRidingMeta();
    }
    
    /// <summary>
    /// 刷新升级红点
    /// </summary>
    private void UpdateUpLevelRedDot()
    {
        // The training button's red dot stays off when nothing is selected.
        var canUpLevel = false;
        var curRidingMeta = GetCurSelectedRidingMeta();
        var curMeta = GetCurselectedRiding();
        if (curRidingMeta != null && curMeta != null)
        {
            canUpLevel = Singleton<RidingModel>.Instance.CheckRidingCanUpLevel(curMeta);
        }
        
        _uiMid.btnTraining.GetChild("ImageRedDot").visible = canUpLevel;
    }
    #endregion
    
    #region 选择部分
    /// <summary>
    /// 获取当前选择的坐骑
    /// </summary>
    /// <returns>当前选中的坐骑</returns>
    private COneRiding GetCurselectedRiding()
    {
        // Returns null only for an empty list; otherwise it indexes with selectedIndex, which has
        // to be a valid position in the list.
        if (_allRidingDataList.Count <= 0)
        {
            return null;
        }

        int index = _uiMid.listItems.selectedIndex;
        return _allRidingDataList[index];
    }
    
    /// <summary>
    /// 获取当前选择的坐骑的静态数据
    /// </summary>
    /// <returns>当前选择的坐骑的静态数据</returns>
    private RidingMeta GetCurSelectedRidingMeta()
    {
        // Can also return null when RidingModel has no meta for the selected riding's id.
        if (_allRidingDataList.Count <= 0)
        {
            return null;
        }
        
        int index = _uiMid.listItems.selectedIndex;
        var coneRiding = _allRidingDataList[index];
        return Singleton<RidingModel>.Instance.GetRidingMetaForId(coneRiding.Id);
    }
    #endregion

    /// <summary>
    /// 清理模型
    /// </summary>
    private void ClearRidingModel()
    {
        // Removes the same handlers UpdateRidingMeta adds, then drops the shown model.
        _uiMid.modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        _modelCom.ClearModel();
    }
}

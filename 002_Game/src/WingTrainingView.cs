/*
 * Drives the wing training panel, which has a level-up tab and a star-up tab chosen by ctrlStar,
 * with page 1 as star-up. OnShow takes a wing id, loads the player's wing state (_cOneWing, which
 * may be null and is then treated as level 0) and the wing's static row, resets to the level tab
 * and calls UpdateView. UpdateView rebuilds the shared attribute-change and cost lists for the
 * active tab. The two list renderers read those lists by index, so each list is replaced before
 * numItems is set. The buttons check levels and items before sending requests, and success events
 * fetch the wing again and redraw.
 */
using System.Collections.Generic;
using FairyGUI;

//翅膀培养
public class WingTrainingView : UIPanelBase {
    MidWingTrainingView _uiMid;
    COneWing            _cOneWing;
    WingMeta            _wingMeta;
    
    WingComStars _curWingComStars;
    WingComStars _nextWingComStars;
    WingComStars _maxWingComStars;
    
    /// <summary>
    /// Replaced by UpdateLevelAttr or UpdateStarLevelAttr on each redraw, and indexed by
    /// OnListAttrRenderer.
    /// </summary>
    List<WingAttrChange> _wingAttrChangeList;//当前界面显示的属性变化列表
    List<ItemInfo>       _costItemList; //消耗物品列表

    /// <summary>
    /// Builds the view wrapper and wires the renderers and handlers. OnCreate reads _uiMid, so it
    /// relies on this having run first.
    /// </summary>
    public override void OnInitUIMid(){
        _uiMid = new MidWingTrainingView(view);
        
        _curWingComStars  = new WingComStars(_uiMid.comCurWingStars);
        _nextWingComStars = new WingComStars(_uiMid.comNextWingStars);
        _maxWingComStars  = new WingComStars(_uiMid.comMaxWingStars);
        
        _uiMid.listAttr.itemRenderer =  OnListAttrRenderer;
        _uiMid.listCostItems.itemRenderer = OnListItemRenderer;

        _uiMid.btnUpLevel.onClick.Set(OnBtnClickUpLevel);
        _uiMid.btnUpGrade.onClick.Set(OnBtnClickUpGrade);

        // Switching tabs re-runs UpdateView, so the lists are rebuilt for the tab now shown.
        _uiMid.ctrlStar.onChanged.Set(OnCtrlStarChanged);
    }

    public override void OnCreate(object obj = null){
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
    }

    public override void OnEnable(){}

    //ID
    public override void OnShow(int pageType, object obj){
        // Any argument other than an int wing id closes the panel.
        if(obj is int id){
            _cOneWing = Singleton<WingModel>.Instance.GetCOneWing(id);
            _wingMeta = Singleton<WingModel>.Instance.GetWingMetaForId(id);

            // Every opening starts on the level tab.
            _uiMid.ctrlStar.selectedIndex = 0;
            UpdateView();
        }else{
            Hide();
        }
    }

    public override void OnAddUIListener(){
        AddListener(UIEventType.OnWingUpgradeAckSuccess, OnWingUpgradeAckSuccess);
        AddListener(UIEventType.OnWingUpStarAckSuccess,  OnWingUpStarAckSuccess);
    }

    public override void OnRemoveUIListener(){
        RemoveListener(UIEventType.OnWingUpgradeAckSuccess, OnWingUpgradeAckSuccess);
        RemoveListener(UIEventType.OnWingUpStarAckSuccess,  OnWingUpStarAckSuccess);
    }

    public override void OnHide(){}

    public override void OnDisable(){}

    void OnCtrlStarChanged(EventContext context){
        UpdateView();
    }

    /// <summary>
    /// The wing is fetched again by its id because the model's object may differ after the
    /// acknowledgement. If the model no longer returns it, the panel hides instead of redrawing.
    /// </summary>
    void OnWingUpStarAckSuccess(object obj){
        int id = _cOneWing.Id;
        _cOneWing = Singleton<WingModel>.Instance.GetCOneWing(id);
        if(_cOneWing == null){
            Hide();
            return;
        }

        UpdateView();
    }

    void OnWingUpgradeAckSuccess(object obj){
        int id = _cOneWing.Id;
        _cOneWing = Singleton<WingModel>.Instance.GetCOneWing(id);
        if(_cOneWing == null){
            Hide();
            return;
        }

        UpdateView();
    }
  
    /// <summary>
    /// Nothing happens at max star. Otherwise the wing level must reach the next star row's
    /// NeedWingLv, then each cost item is checked in turn, and SendWingUpStar is sent only if none
    /// is short.
    /// </summary>
    void OnBtnClickUpGrade(EventContext context){
        if(_cOneWing == null){
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_15");
            return;
        }

        int id    = _cOneWing.Id;
        int level = _cOneWing.Level;
        int starLevel = _cOneWing.StarLevel;
        
        if(!Singleton<WingModel>.Instance.IsMaxStarLevel(id, starLevel)){
            int upStar = starLevel + 1;
            // Both lookups use the next star level, so a wing at star 2 reads the rows for star 3.
            WingUpStarMeta meta = Singleton<WingModel>.Instance.GetUpStarMeta(id, upStar);
            List<ItemInfo> costItemList = Singleton<WingModel>.Instance.GetStarUpgradeMetaCostItem(id, upStar);

            int needLevel = meta.NeedWingLv;
            // Example: a wing at level 9 with NeedWingLv 10 gets the WingText_20 tip and sends no
            // request.
            if(level < needLevel){
                string needLevelText = LanguageManager.Get("WingText_20");
                Singleton<ToolManager>.Instance.ShowLineTip(needLevelText);
                return;
            }
            
            bool costEnought = true;
            for(int i = 0; i < costItemList.Count; i++){
                ItemInfo costItem = costItemList[i];
                if(!Singleton<ItemModel>.Instance.CheckItemCount(costItem.itemId, costItem.itemCount, true)){
                    costEnought = false;
                    break;
                }
            }

            if(costEnought){
                Singleton<WingModule>.Instance.SendWingUpStar(id);
            }
        }
    }

    /// <summary>
    /// The hero-level rule applies only when NeedRoleLv is positive, so a row with 0 has no role
    /// requirement. Cost checking works as in the star-up path.
    /// </summary>
    void OnBtnClickUpLevel(EventContext context){
        if(_cOneWing == null){
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_15");
            return;
        }

        int level     = _cOneWing.Level;
        int id        = _cOneWing.Id;
        if(!Singleton<WingModel>.Instance.IsMaxLevel(id, level)){
            int upLevel = level + 1;
            int needLevel = Singleton<WingModel>.Instance.GetUpgradeMeta(id, upLevel).NeedRoleLv;
            if(needLevel > 0 && Singleton<HeroModel>.Instance.GetLevel() < needLevel){
                //角色等级不足
                string needLevelText = LanguageManager.Get("WingText_23");
                Singleton<ToolManager>.Instance.ShowLineTip(needLevelText);
                
                return;
            }
            
            List<ItemInfo> costItemList = Singleton<WingModel>.Instance.GetUpgradeMetaCostItem(id, upLevel);
            bool costEnought = true;
            for(int i = 0; i < costItemList.Count; i++){
                ItemInfo costItem = costItemList[i];
                if(!Singleton<ItemModel>.Instance.CheckItemCount(costItem.itemId, costItem.itemCount, true)){
                    costEnought = false;
                    break;
                }
            }

            if(costEnought){
                Singleton<WingModule>.Instance.SendWingUpgrade(id);
            }
        }
    }
    
    void UpdateView(){
        // ctrlStar page 1 is the star tab, and any other page is treated as the level tab. Red
        // points on both tab buttons are refreshed after either redraw.
        if(_uiMid.ctrlStar.selectedIndex == 1){
            UpdateUpStarLevel();
        }else{
            UpdateUpLevel();
        }

        updateRedPoint();
    }

    void UpdateUpLevel(){
        int id    = _wingMeta.WingIdx;
        // Without wing state the level counts as 0, so the view shows the step from 0 to 1 unless
        // 0 is already the max.
        int level = (_cOneWing?.Level ?? 0);
        // At max level ctrlType page 1 is used and the attributes are compared against the same
        // level. The cost list is not rebuilt on this branch.
        if(Singleton<WingModel>.Instance.IsMaxLevel(id, level)){
            _uiMid.ctrlType.selectedIndex = 1;
            _uiMid.textMaxLevel.text      = LanguageManager.GetFormat("WingText_8", level);
            
            UpdateLevelAttr(id, level, level);
        }else{
            int nextLevel = level + 1;
            WingUpgradeMeta upgradeMeta = Singleton<WingModel>.Instance.GetUpgradeMeta(id, nextLevel);
            
            _uiMid.ctrlType.selectedIndex = 0;
            //基础信息
            _uiMid.textCurLevel.text  = LanguageManager.GetFormat("WingText_8", level);
            _uiMid.textNextLevel.text = LanguageManager.GetFormat("WingText_8", nextLevel);

            //属性变化
            UpdateLevelAttr(id, level, nextLevel);

            //物品消耗
            UpdateLevelCost(id, nextLevel);

            //升级描述
            int needLevel = upgradeMeta.NeedRoleLv;
            // A NeedRoleLv of 0 or less clears the description. Otherwise the hero's level is
            // colored #529049 when it meets the requirement and red when it falls short.
            if(needLevel > 0){
                int heroLevel = Singleton<HeroModel>.Instance.GetLevel();
                if(heroLevel >= needLevel){
                    //足够
                    _uiMid.textDes_1.text = LanguageManager.GetFormat("WingText_17", string.Format("[color=#529049]{0}[/color]", heroLevel), needLevel);
                }else{
                    //不足
                    _uiMid.textDes_1.text = LanguageManager.GetFormat("WingText_17", string.Format("[color=#ff0000]{0}[/color]", heroLevel), needLevel);
                }
            }else{
                _uiMid.textDes_1.text = "";
            }
        }
    }

    void UpdateUpStarLevel(){
        int id        = _wingMeta.WingIdx;
        // Without wing state both the star level and the wing level count as 0.
        int starLevel = _cOneWing?.StarLevel ?? 0;
        if(Singleton<WingModel>.Instance.IsMaxStarLevel(id, starLevel)){
            _uiMid.ctrlType.selectedIndex = 1;
            _maxWingComStars.Refresh(starLevel);
            UpdateStarLevelAttr(id, starLevel, starLevel);
        }else{
            int nextStarLevel = starLevel + 1;
            WingUpStarMeta upStarMate = Singleton<WingModel>.Instance.GetUpStarMeta(id, nextStarLevel);
            _uiMid.ctrlType.selectedIndex = 0;
            _curWingComStars.Refresh(starLevel);
            _nextWingComStars.Refresh(nextStarLevel);
            //属性变化
            UpdateStarLevelAttr(id, starLevel, nextStarLevel);

            //物品消耗
            UpdateStarLevelCost(id, nextStarLevel);

            //升级描述
            int needLevel = upStarMate.NeedWingLv;
            // Both branches build the same three lines: the wing-level requirement, WingText_19
            // with GetBookExp and WingText_33 with GetSkillPoint. They differ only in the color of
            // the current wing level. With no requirement, only the last two lines are shown.
            if(needLevel > 0){
                int wingLevel = _cOneWing?.Level ?? 0;
                string needLevelText;
                if(wingLevel >= needLevel){
                    //足够
                    needLevelText = LanguageManager.GetFormat("WingText_18", string.Format("[color=#529049]{0}[/color]", wingLevel), needLevel);
                    
                    int bookExpVal = upStarMate.GetBookExp;
                    string bookExpText = LanguageManager.GetFormat("WingText_19", bookExpVal);

                    int skillPointVal = upStarMate.GetSkillPoint;
                    string skillPointText = LanguageManager.GetFormat("WingText_33", skillPointVal);
                    _uiMid.textDes_1.text= needLevelText + "\n" + bookExpText + "\n" + skillPointText;
                    return;
                }else{
                    //不足
                    needLevelText = LanguageManager.GetFormat("WingText_18", string.Format("[color=#ff0000]{0}[/color]", wingLevel), needLevel);
                
                    int bookExpVal = upStarMate.GetBookExp;
                    string bookExpText = LanguageManager.GetFormat("WingText_19", bookExpVal);

                    int skillPointVal = upStarMate.GetSkillPoint;
                    string skillPointText = LanguageManager.GetFormat("WingText_33", skillPointVal);

                    _uiMid.textDes_1.text= needLevelText + "\n" + bookExpText + "\n" + skillPointText;
                    return;
                }
            }else{
                string bookExpText = LanguageManager.GetFormat("WingText_19", upStarMate.GetBookExp);
                string skillPointText = LanguageManager.GetFormat("WingText_33", upStarMate.GetSkillPoint);
                _uiMid.textDes_1.text = bookExpText + "\n" + skillPointText;
            }
        }
    }
    

    //属性变化
    void UpdateLevelAttr(int id, int curLevel, int nextLevel){
        // Each entry is parsed as "attrId:value", and the two levels are merged by id. Ids only in
        // the current list get next 0, and ids only in the next list get current 0. Example:
        // current ["1:100","2:50"] and next ["1:120","3:10"] give id 1 100→120, id 2 50→0 and id 3
        // 0→10.
        List<string> curUpgradeMetaAttrLisat = Singleton<WingModel>.Instance.GetUpgradeMetaAttrList(id, curLevel);
        List<string> nextUpgradeMetaAttrLisat = Singleton<WingModel>.Instance.GetUpgradeMetaAttrList(id, nextLevel);

        Dictionary<int, WingAttrChange> attrChangeAddDic = new Dictionary<int, WingAttrChange>();
        for(int i = 0; i < curUpgradeMetaAttrLisat.Count; i++){
            string content = curUpgradeMetaAttrLisat[i];
            string[] datas = content.Split(":");

            int attrID = System.Convert.ToInt32(datas[0]);
            int cur = System.Convert.ToInt32(datas[1]);
            int next = 0;

            for(int j = 0; j < nextUpgradeMetaAttrLisat.Count; j++){
                string nextcontent = nextUpgradeMetaAttrLisat[j];
                string[] nextdatas = nextcontent.Split(":");

                int nextattrID = System.Convert.ToInt32(nextdatas[0]);
                // There is no break, so if an id repeats in the next list the last match wins.
                if(attrID == nextattrID){
                    next = System.Convert.ToInt32(nextdatas[1]);
                }
            }
            
            // A repeated id in the current list adds its values onto the existing entry, which is
            // then written back into the dictionary.
            if(attrChangeAddDic.TryGetValue(attrID, out WingAttrChange attrChange)){
                attrChange.CurValue += cur;
                attrChange.NextValue += next;
                
                attrChangeAddDic[attrID] = attrChange;
            }else{
                attrChangeAddDic.Add(attrID, new WingAttrChange(){AttrID = attrID, CurValue = cur, NextValue = next});
            }
        }

        for(int j = 0; j < nextUpgradeMetaAttrLisat.Count; j++){
            string nextcontent = nextUpgradeMetaAttrLisat[j];
            string[] nextdatas = nextcontent.Split(":");

            int nextattrID = System.Convert.ToInt32(nextdatas[0]);
            int next = System.Convert.ToInt32(nextdatas[1]);

            if(!attrChangeAddDic.TryGetValue(nextattrID, out WingAttrChange attrChange)){
                attrChangeAddDic.Add(nextattrID, new WingAttrChange(){AttrID = nextattrID, CurValue = 0, NextValue = next});
            }
        }

        // The list is replaced before numItems is set, because setting numItems on a FairyGUI list
        // calls the renderer, which reads this list by index.
        _wingAttrChangeList = new List<WingAttrChange>();
        
        foreach(var kv in attrChangeAddDic){
            _wingAttrChangeList.Add(kv.Value);
        }
        
        _uiMid.listAttr.numItems = _wingAttrChangeList.Count;
    }
    
    //属性变化
    void UpdateStarLevelAttr(int id, int curStarLevel, int nextStarLevel){
        // Same merge as UpdateLevelAttr, fed by the star rows instead of the level rows. It
        // replaces the same shared list.
        List<string> curUpgradeMetaAttrLisat = Singleton<WingModel>.Instance.GetStarUpgradeMetaAttrList(id, curStarLevel);
        List<string> nextUpgradeMetaAttrLisat = Singleton<WingModel>.Instance.GetStarUpgradeMetaAttrList(id, nextStarLevel);

        Dictionary<int, WingAttrChange> attrChangeAddDic = new Dictionary<int, WingAttrChange>();
        for(int i = 0; i < curUpgradeMetaAttrLisat.Count; i++){
            string content = curUpgradeMetaAttrLisat[i];
            string[] datas = content.Split(":");

            int attrID = System.Convert.ToInt32(datas[0]);
            int cur = System.Convert.ToInt32(datas[1]);
            int next = 0;

            for(int j = 0; j < nextUpgradeMetaAttrLisat.Count; j++){
                string nextcontent = nextUpgradeMetaAttrLisat[j];
                string[] nextdatas = nextcontent.Split(":");

                int nextattrID = System.Convert.ToInt32(nextdatas[0]);
                if(attrID == nextattrID){
                    next = System.Convert.ToInt32(nextdatas[1]);
                }
            }
            
            if(attrChangeAddDic.TryGetValue(attrID, out WingAttrChange attrChange)){
                attrChange.CurValue += cur;
                attrChange.NextValue += next;
                
                attrChangeAddDic[attrID] = attrChange;
            }else{
                attrChangeAddDic.Add(attrID, new WingAttrChange(){AttrID = attrID, CurValue = cur, NextValue = next});
            }
        }

        for(int j = 0; j < nextUpgradeMetaAttrLisat.Count; j++){
            string nextcontent = nextUpgradeMetaAttrLisat[j];
            string[] nextdatas = nextcontent.Split(":");

            int nextattrID = System.Convert.ToInt32(nextdatas[0]);
            int next = System.Convert.ToInt32(nextdatas[1]);

            if(!attrChangeAddDic.TryGetValue(nextattrID, out WingAttrChange attrChange)){
                attrChangeAddDic.Add(nextattrID, new WingAttrChange(){AttrID = nextattrID, CurValue = 0, NextValue = next});
            }
        }

        _wingAttrChangeList = new List<WingAttrChange>();

        foreach(var kv in attrChangeAddDic){
            _wingAttrChangeList.Add(kv.Value);
        }
        
        _uiMid.listAttr.numItems = _wingAttrChangeList.Count;
    }

    //物品消耗
    void UpdateLevelCost(int id, int nextLevel){
        // Stores the next level's costs for OnListItemRenderer before resizing the list, since the
        // renderer indexes this field.
        _costItemList = Singleton<WingModel>.Instance.GetUpgradeMetaCostItem(id, nextLevel);
        _uiMid.listCostItems.numItems = _costItemList.Count;
    }

    void UpdateStarLevelCost(int id, int nextStarLevel){
        // Star-up counterpart of UpdateLevelCost. It overwrites the same shared cost list.
        _costItemList = Singleton<WingModel>.Instance.GetStarUpgradeMetaCostItem(id, nextStarLevel);
        _uiMid.listCostItems.numItems = _costItemList.Count;
    }
    
    void OnListAttrRenderer(int index, GObject item){
        int id = _wingMeta.WingIdx;
        int curLevel  = _cOneWing?.Level ?? 0;
        WingAttrChange attrChange = _wingAttrChangeList[index];

        Controller ctrlType  = item.asCom.GetController("ctrlType");
        GTextField textName  = item.asCom.GetChild("textName") as GTextField;
        GTextField textCurValue  = item.asCom.GetChild("textCurValue") as GTextField;
        GTextField textNextValue = item.asCom.GetChild("textNextValue") as GTextField;
        GTextField textMaxValue = item.asCom.GetChild("textMaxValue") as GTextField;

        int attrID       = attrChange.AttrID;
        int curValue     = attrChange.CurValue;
        int nextValue    = attrChange.NextValue;
        
        textName.text = Singleton<ToolManager>.Instance.GetPropNameById(attrID);

        // A next value of 0, or no change, selects the single-value page showing the current
        // value. This covers max level and ids missing from the next row: 50→0 shows 50. Otherwise
        // both values are shown. When the value rises, WingText_9 also gets the increase, so
        // 100→120 passes 120 and 20, each formatted by GetPropValueById. A fall shows the two
        // values with no difference.
        if(nextValue == 0 || curValue == nextValue){
            ctrlType.selectedIndex = 1;
            
            string maxValueDes = Singleton<ToolManager>.Instance.GetPropValueById((PropCode) attrID ,curValue);
            
            textMaxValue.text      = maxValueDes;
        }else{
            ctrlType.selectedIndex = 0;
            
            string curValueDes  = Singleton<ToolManager>.Instance.GetPropValueById((PropCode) attrID ,curValue);
            string nextValueDes = Singleton<ToolManager>.Instance.GetPropValueById((PropCode) attrID ,nextValue);

            if(nextValue > curValue){
                string changeValueDes = Singleton<ToolManager>.Instance.GetPropValueById((PropCode) attrID ,nextValue - curValue);
                
                textCurValue.text = curValueDes;
                textNextValue.text = LanguageManager.GetFormat("WingText_9", nextValueDes, changeValueDes);
            }else{
                textCurValue.text = curValueDes;
                textNextValue.text = nextValueDes;
            }
        }
    }

    void OnListItemRenderer(int index, GObject item){
        CommonItemCom commonItemCom = item.asCom.GetChild("comItem") as CommonItemCom;
        GTextField textCost = item.asCom.GetChild("textCost") as GTextField;

        ItemInfo costItem = _costItemList[index];

        int curItemCnt = (int)Singleton<ItemModel>.Instance.GetItemCount(costItem.itemId);
        // The icon is built with count -1 rather than the required count, and the owned and
        // required numbers go into textCost instead.
        ItemInfo showItem = new ItemInfo(costItem.itemId, -1);

        commonItemCom.SetData(showItem, true);
        commonItemCom.AddClickShowTip();

        // Example: needing 5 while owning 3 picks a73939 and formats 3 and 5; owning 5 or more
        // picks 628d3e.
        string color = curItemCnt >= costItem.itemCount ? "628d3e" : "a73939";
        textCost.text = LanguageManager.GetFormat("WingText_10", color, curItemCnt, costItem.itemCount);
    }

    void updateRedPoint(){
        // Each tab button's red point follows the model's check for the current wing state, using
        // the same _cOneWing that the tabs draw from.
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnType_1, Singleton<WingModel>.Instance.CheckWingCanUpLevel(_cOneWing), 20.0f, 0.0f);
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnType_2, Singleton<WingModel>.Instance.CheckWingCanUpStar(_cOneWing), 20.0f, 0.0f);
    }
 
}

/*
 * Shows the awakening ("illusion") screen for one gold-equipment grade. It reads the hero's job
 * and the grade's current illusion value and level from GoldEquipModel, then looks up the matching
 * GoldEquipIllusionMeta rows. From these it fills a level arrow, a progress bar, an attribute
 * comparison list and a preview of the next appearance reward. OnCreate binds the widgets once,
 * OnShow stores the grade and calls UpdateUI, and UpdateUI refills its backing lists before
 * setting each list's numItems so the item renderers read fresh data. The awaken button sends an
 * upgrade request only when the value reaches the next level's requirement, and the panel redraws
 * whenever GoldEquipIllusionUpgrade or OnBagChange is broadcast.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;

public class AwakenIllusionView : UIPanelBase {
    private MidAwakenIllusionView _uiMid;
    /// <summary>
    /// Rows for the attribute list. UpdateUI clears and refills it, and OnRenderPropItem reads it
    /// by index, so it must be complete before mPropList.numItems is set.
    /// </summary>
    private List<PropData> mPropDataList=new List<PropData>();
    /// <summary>
    /// Item ids of the nearest upcoming appearance reward. mRewardItemList and mNameList both
    /// render from this one list, so their rows line up by index.
    /// </summary>
    private List<int> mRewardDatas=new List<int>();
    /// <summary>
    /// Maps an attribute key to another AttributeDisplayDB id. When a current attribute key is
    /// found here, UpdateUI shows that id's display name with the raw value and stops adding rows.
    /// </summary>
    private readonly Dictionary<int, int> mSubByTheMain = new Dictionary<int, int>();
    
    /// <summary>
    /// Already-formatted strings for one attribute row, plus whether the next level raises the
    /// value.
    /// </summary>
    public class PropData {
        public string propName { get; set; }
        public string propNow { get; set; }
        public string propNext { get; set; }
        public string propAddNum { get; set; }
        public bool isUp { get; set; }
    }
    
        /// <summary>
        /// Maps an appearance slot to the property code that holds a try-on fashion for that slot.
        /// Any other slot gives PropCode.None, which UpdateModelInfoUI passes to SetIntValue
        /// unchanged.
        /// </summary>
        PropCode GetTryFashionPropCodeByApprType(EnumApprType apprType)
        {
            switch (apprType)
            {
                case EnumApprType.TotalBody:
                    return PropCode.Attr_Try_FashionTotalBodyID;
                case EnumApprType.Helm:
                    return PropCode.Attr_Try_FashionHelmID;
                case EnumApprType.Chest:
                    return PropCode.Attr_Try_FashionChestID;
                case EnumApprType.Hand:
                    return PropCode.Attr_Try_FashionHandID;
                case EnumApprType.Pants:
                    return PropCode.Attr_Try_FashionPantsID;
                case EnumApprType.Boots:
                    return PropCode.Attr_Try_FashionBootsID;
                case EnumApprType.Weapon:
                    return PropCode.Attr_Try_FashionWeaponID;
                case EnumApprType.Effect:
                    return PropCode.Attr_Try_FashionEffectID;
                default:
                    return PropCode.None;
            }
        }
    public override void OnInitUIMid() {
      _uiMid = new MidAwakenIllusionView(view);
    }
    
    public override void OnCreate(object obj = null) {
      base.InitMaskLayer();
      InitBtnClose(_uiMid.viewBg.GetChild("btnClose").asButton);
      // UpdateUI switches the three cMax controllers together (whole view, level arrow, model
      // info): index 1 at max level and 0 otherwise.
      mViewMax= _uiMid.cMax;
      
      var jiantouCom = _uiMid.jiantou.asCom;
      mNowlevel = jiantouCom.GetChild("nowlevel").asTextField;
      mNextlevel = jiantouCom.GetChild("nextlevel").asTextField;
      mLeveltipMax = jiantouCom.GetController("cMax");
      var modelInfoCom = _uiMid.modelInfo.asCom;
      modelCom = modelInfoCom.GetChild("com_model") as CommonModelCom;
      modelTouch = modelInfoCom.GetChild("modelTouch").asGraph;
      mRewardItemList = modelInfoCom.GetChild("rewardItemList").asList;
      // Renderers are assigned here, before UpdateUI sets any numItems, so each list draws through
      // them from its first fill.
      mRewardItemList.itemRenderer = OnRewardItemRender;
      mNameList = modelInfoCom.GetChild("nameList").asList;
      mNameList.itemRenderer = OnRewardItemNameRender;
      mModelInfoMax = modelInfoCom.GetController("cMax");
      modelNextLabel = modelInfoCom.GetChild("nextLabel").asTextField;
      mPropList= _uiMid.proplist.asList;
      mPropList.itemRenderer = OnRenderPropItem;
      mAwakenValue= _uiMid.awakenValue.asTextField;
      mValueBar= _uiMid.valueBar.asProgress;
      processText = mValueBar.GetChild("title").asTextField;
      mAwakenBtn = _uiMid.yes.asButton;
      mAwakenBtn.onClick.Add(OnClickBtn);
      yesBtnsText= mAwakenBtn.GetChild("title").asTextField;
      mBtnTips= _uiMid.btnTips.asButton;
      mBtnTips.onClick.Add(OnClickTipsBtn);
    }

    /// <summary>
    /// 动态奖励道具名字渲染
    /// </summary>
    private void OnRewardItemNameRender(int index, GObject obj)
    {
        var nameCom = obj.asCom;
        var itemId = mRewardDatas[index];
        var nameLabel = nameCom.GetChild("nameLabel").asTextField;
        // If the id has no ItemDB row, the label is left unchanged, so a reused row may keep an
        // earlier name.
        var itemDao = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (itemDao != null)
        {
            nameLabel.text = itemDao.Name;
        }
    }

    
    /// <summary>
    /// 动态奖励道具渲染
    /// </summary>
    private void OnRewardItemRender(int index, GObject item)
    {
        CommonItemCom com = (CommonItemCom)item;
        var itemId = mRewardDatas[index];
        com.SetData(itemId);
        
        // onClick.Set replaces the previous handler, so a recycled row opens the tip only for its
        // current item id.
        item.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(itemId, null, ItemEquipTipSource.Preview);
        });
    }

    /// <summary>
    /// Copies one precomputed PropData into a row. The arrow image is shown only when the next
    /// level's value is larger.
    /// </summary>
    void OnRenderPropItem(int index, GObject obj)
    {
        var com = obj.asCom;
        var propNameLabel = com.GetChild("propname").asTextField;
        var propNowLabel = com.GetChild("propnowlevel").asTextField;
        var propNextLabel = com.GetChild("propnextlevel").asTextField;
        var addPropNumLabel = com.GetChild("addnum").asTextField;
        var jiantouImage = com.GetChild("upjiantou").asImage;
        var data = mPropDataList[index];
        propNameLabel.text = data.propName;
        propNowLabel.text = data.propNow;
        propNextLabel.text = data.propNext;
        addPropNumLabel.text = data.propAddNum;
        jiantouImage.visible = data.isUp;
    }
    
    
    /// <summary>
    /// 提示
    /// </summary>
    private void OnClickTipsBtn()
    {
        // The tip body comes from the GlobalTextDB entry "GoldEquip1" and the title from the
        // "ToolManager_11" language key, anchored at the tips button.
        var commonTipDao = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "GoldEquip1") as GlobalTextMeta;
        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"),commonTipDao.TalkShow, mBtnTips, 300);
    }

    /// <summary>
    /// 点击觉醒按钮
    /// </summary>
    void OnClickBtn()
    {
        //当前装备职业
        var currentJob = (int)Singleton<HeroModel>.Instance.GetJob();
        //当前觉醒涌进
        int currentIllusion = Singleton<GoldEquipModel>.Instance.GetIllusionValue(grade);
        //当前觉醒等级
        int currentIllusionLevel = Singleton<GoldEquipModel>.Instance.GetIllusionLevel(grade);
        //当前觉醒等级信息
        var currentGoldEquipIllusionId = GoldEquipIllusionDao.ConvertId(currentJob, grade, currentIllusionLevel == 0 ? 1 : currentIllusionLevel);
        // Level 0 (not yet awakened) is looked up as level 1, so that a config row, and its LvMax,
        // exists.
        var currentGoldEquipIllusionMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, currentGoldEquipIllusionId) as GoldEquipIllusionMeta;
        //下一级觉醒等级信息
        var nextIllusionLevel = Math.Clamp(currentIllusionLevel + 1, 1, currentGoldEquipIllusionMeta.LvMax);
        var nextGoldEquipIllusionId = GoldEquipIllusionDao.ConvertId(currentJob, grade, nextIllusionLevel);
        var nextGoldEquipIllusionMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, nextGoldEquipIllusionId) as GoldEquipIllusionMeta;
        
        // At max level the click does nothing. Below it, a value of 80 against a GetIllusion of
        // 100 shows the "GoldEquipUI_15" tip instead of sending a request.
        if (currentIllusionLevel < currentGoldEquipIllusionMeta.LvMax)
        {
            //觉醒进度满了
            if (currentIllusion>=nextGoldEquipIllusionMeta.GetIllusion)
            {
                    // No local state changes here; UpdateUI runs again only when
                    // GoldEquipIllusionUpgrade or OnBagChange is broadcast.
                    Singleton<GoldEquipModule>.Instance.ReqGoldEquipIllusionUp(grade);
            }else
            {
                //进度不足
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("GoldEquipUI_15"));
            }
        }
        
    }
    
    /// <summary>
    /// Rebuilds every part of the panel for the current grade. It reads grade, so OnShow must have
    /// set it first.
    /// </summary>
    public void UpdateUI(object parm = null)
    {
        // Both lists are emptied first because every step below only appends to them.
        mPropDataList.Clear();
        mRewardDatas.Clear();
        
        //当前装备职业
        var currentJob = (int)Singleton<HeroModel>.Instance.GetJob();
        //当前觉醒涌进
        int currentIllusion = Singleton<GoldEquipModel>.Instance.GetIllusionValue(grade);
        //当前觉醒等级
        int currentIllusionLevel = Singleton<GoldEquipModel>.Instance.GetIllusionLevel(grade);
        //当前觉醒等级信息
        var currentGoldEquipIllusionId = GoldEquipIllusionDao.ConvertId(currentJob, grade, currentIllusionLevel == 0 ? 1 : currentIllusionLevel);
        var currentGoldEquipIllusionMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, currentGoldEquipIllusionId) as GoldEquipIllusionMeta;
        //下一级觉醒等级信息
        var nextIllusionLevel = Math.Clamp(currentIllusionLevel + 1, 1, currentGoldEquipIllusionMeta.LvMax);
        var nextGoldEquipIllusionId = GoldEquipIllusionDao.ConvertId(currentJob, grade, nextIllusionLevel);
        var nextGoldEquipIllusionMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, nextGoldEquipIllusionId) as GoldEquipIllusionMeta;
        // isMax compares against the current row's LvMax. For example, level 5 with LvMax 5 gives
        // true, and the next-level lookups then point at that same level-5 row.
        var isMax = currentIllusionLevel>=currentGoldEquipIllusionMeta.LvMax;
        mNowlevel.text=currentIllusionLevel.ToString();

        // Cleared first, so it stays empty when no later level grants an appearance.
        modelNextLabel.text = "";
        FashionMeta modelFashionMeta=null;;
        
        //循环拿到时装形象===========
        for (var i = 1; i <= currentGoldEquipIllusionMeta.LvMax; i++)
        {
            var id = GoldEquipIllusionDao.ConvertId(currentJob, grade, i);
            var cfgMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, id) as GoldEquipIllusionMeta;
            if (cfgMeta.ApprId.Count>0&&currentIllusionLevel<cfgMeta.IllusionLv)
            {
                modelNextLabel.text =mAwakenValue.text=LanguageManager.GetFormat("GoldEquipUI_14",cfgMeta.IllusionLv);
                for (int j = 0; j < cfgMeta.ApprId.Count; j++)
                {
                    var apprId=cfgMeta.ApprId[j];
                    // fashionId starts as the item id and is replaced by the first number parsed
                    // from the item's TypeValue when that is non-empty.
                    var fashionId = apprId;
                    var itemDao = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, apprId) as ItemMeta;
                    if (!string.IsNullOrEmpty(itemDao.TypeValue))
                    {
                        var apprIdTemp=Singleton<ToolManager>.Instance.ConverStringToDicListInt(itemDao.TypeValue);
                        fashionId=apprIdTemp[0][0];
                    }
                    mRewardDatas.Add(apprId);
                    // When one level has several appearance ids, each one replaces
                    // modelFashionMeta, so the model shows the last while all ids are listed as
                    // rewards.
                    modelFashionMeta= Singleton<DaoManager>.Instance.Query(DBName.FashionDB, fashionId) as FashionMeta;
                }
                break;
            }
        }

        // A null meta (no upcoming appearance) shows the plain hero look.
        UpdateModelInfoUI(modelFashionMeta);
        // The label depends on whether the next level itself grants an appearance; the max-level
        // branch below overrides it.
        if (nextGoldEquipIllusionMeta.ApprId.Count>0)
        {
            yesBtnsText.text = LanguageManager.Get("GoldEquipUI_11");
        }
        else
        {
            yesBtnsText.text = LanguageManager.Get("GoldEquipUI_12");
        }

        if (isMax)
        {
            mViewMax.selectedIndex = 1;
            mLeveltipMax.selectedIndex = 1;
            mModelInfoMax.selectedIndex = 1;
            mNextlevel.visible = false;
            yesBtnsText.text = LanguageManager.Get("Global_FullLevel");
            
            // At max level the bar is drawn empty and its title cleared.
            mValueBar.max = 1;
            mValueBar.value = 0;
            processText.text = "";
            mAwakenValue.text = "0/999999999";
        }
        else
        {
            mViewMax.selectedIndex = 0;
            mLeveltipMax.selectedIndex = 0;
            mModelInfoMax.selectedIndex = 0;
            mNextlevel.visible = true;
            mNextlevel.text=nextIllusionLevel.ToString();
            // Both branches show the same numbers; only the format key differs, chosen by whether
            // the requirement is met.
            if (currentIllusion>=nextGoldEquipIllusionMeta.GetIllusion)
            {
                mAwakenValue.text = LanguageManager.GetFormat("GoldEquipUI_9",currentIllusion,nextGoldEquipIllusionMeta.GetIllusion);
            }else
            {
                mAwakenValue.text = LanguageManager.GetFormat("GoldEquipUI_10",currentIllusion,nextGoldEquipIllusionMeta.GetIllusion);
            }
            
            mValueBar.max = nextGoldEquipIllusionMeta.GetIllusion;
            // Value and title are capped at the requirement: with GetIllusion 100 and a stored
            // value of 130, the bar is full and the title reads 100/100.
            mValueBar.value = currentIllusion >= mValueBar.max ? mValueBar.max : currentIllusion;
            processText.text = Math.Clamp(currentIllusion, 0, mValueBar.max) + "/" + mValueBar.max;
        }
        
        mRewardItemList.numItems = mRewardDatas.Count;
        mNameList.numItems =mRewardDatas.Count;
        
        //属性显示
        mEquipProp = Singleton<GoldEquipModel>.Instance.GetIllusionPropList(currentGoldEquipIllusionId,currentIllusionLevel);
        // Current and next attribute maps. The loop below indexes the next map with each current
        // key, so every current key is expected in it.
        mEquipPropNext = Singleton<GoldEquipModel>.Instance.GetIllusionPropList(nextGoldEquipIllusionId,nextIllusionLevel);
        foreach (var item in mEquipProp)
        {
            var data = new PropData();
            var dao = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, item.Key) as AttributeDisplayMeta;
            data.propName= dao.Display;
            data.propNow=Singleton<ToolManager>.Instance.GetPropValueById(dao.Attribute,item.Value);
            
            var totalGoldEquipNextPoint =mEquipPropNext[item.Key];
            data.propNext=Singleton<ToolManager>.Instance.GetPropValueById(dao.Attribute,totalGoldEquipNextPoint);
            // With current 50 and next 80 the row reads "(+30)" with the arrow shown; equal values
            // give "(+0)" and no arrow.
            data.propAddNum="(+"+(totalGoldEquipNextPoint- item.Value)+")";
            data.isUp = totalGoldEquipNextPoint - item.Value > 0;

            // A key found in mSubByTheMain ends the loop after its own row, so attributes after it
            // are not listed.
            if (!mSubByTheMain.ContainsKey(item.Key))
            {
                mPropDataList.Add(data);
            }
            else
            {
                var cfg = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, mSubByTheMain[item.Key]) as AttributeDisplayMeta;
                data.propName= cfg.Display;
                data.propNow = item.Value.ToString();
                mPropDataList.Add(data);
                break;
            }
        }
        mPropList.numItems = mPropDataList.Count;
    }
    
    //当前属性显示
    private Dictionary<int, int> mEquipProp = new Dictionary<int, int>();
    //下一级属性显示
    private Dictionary<int, int> mEquipPropNext = new Dictionary<int, int>();
    private Controller mViewMax;
    private GTextField mNowlevel;
    private GTextField mNextlevel;
    private Controller mLeveltipMax;
    private Controller mModelInfoMax;
    private GTextField mAwakenValue;
    private GProgressBar mValueBar;
    private GTextField processText;
    private GButton mAwakenBtn;
    private GTextField yesBtnsText;
    private GButton mBtnTips;
    private GList mPropList;
    private GList mRewardItemList;
    private GList mNameList;
    private GGraph modelTouch;

    private CommonModelCom modelCom; 
    private GTextField modelNextLabel;
    
    /// <summary>
    /// Creates the preview data once, with a fresh character id and an empty property list. On
    /// every call it copies job, sex, hair and face from the hero, fixes speed rate at 100 and
    /// calls RevertApprTry, before UpdateModelInfoUI applies one try-on slot.
    /// </summary>
    void UpdateModel()
    {
        PlayerPropertyData playerData;
        if (_showData == null)
        {
            var id = MonoSingleton<CharManager>.Instance.GetNewId();
            RepeatedField<PerProperty> p = new RepeatedField<PerProperty>();
            var appear = new ObjAppear();
            appear.ObjID = id;
            appear.ObjType = 0;
            appear.Rotation = 1;
            _showData = new PlayerPropertyData(p, id);
        }
        var heroData = Singleton<HeroModel>.Instance.heroData;
        playerData = heroData;

        _showData.SetIntValue(PropCode.Attr_Job, playerData.GetIntValue(PropCode.Attr_Job));
        _showData.SetIntValue(PropCode.Attr_Sex, playerData.GetIntValue(PropCode.Attr_Sex));
        _showData.SetIntValue(PropCode.Attr_SpeedRate, 100);
        _showData.SetIntValue(PropCode.Attr_Appr_Hair, playerData.GetIntValue(PropCode.Attr_Appr_Hair));
        _showData.SetIntValue(PropCode.Attr_Appr_Face, playerData.GetIntValue(PropCode.Attr_Appr_Face));
        _showData.RevertApprTry();
    }
    
    /// <summary>
    /// 更新模型UI
    /// </summary>
    public void UpdateModelInfoUI(FashionMeta fashionMeta)
    {
        UpdateModel();
        if (fashionMeta==null)
        {
            modelCom.ShowModel(ObjType.Player, _showData);
            return;
        }
        // The fashion's EquipPos picks the try-on property, which receives the fashion's ItemIdx;
        // a Weapon fashion, for example, sets Attr_Try_FashionWeaponID.
        _showData.SetIntValue(GetTryFashionPropCodeByApprType(fashionMeta.EquipPos), fashionMeta.ItemIdx);
        modelCom.ShowModel(ObjType.Player, _showData);
    }
    
    
    /// <summary>
    /// Kept across refreshes; UpdateModel creates it on first use.
    /// </summary>
    PlayerPropertyData _showData;
    /// <summary>
    /// 金装
    /// </summary>
    private int grade;

    public override void OnShow(int pageIdx, object obj = null) {
      // obj must be a boxed int; unboxing null or another type throws before UpdateUI runs.
      grade = (int)obj;
      UpdateUI();
      MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnEnable()
    {
        // Touches on modelTouch are forwarded to modelCom. OnDisable passes the same methods to
        // Remove, so the handlers detach.
        modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        modelTouch.onTouchMove.Add(OnTouchModelMove);
        modelTouch.onTouchEnd.Add(OnTouchModelEnd);
    }

    public override void OnDisable()
    {
        modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        modelTouch.onTouchMove.Remove(OnTouchModelMove);
        modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        // The model is cleared on disable; UpdateModelInfoUI shows it again on the next UpdateUI.
        modelCom.ClearModel();
    }

    void OnTouchModelBegin(EventContext eventContext)
    {
        modelCom.OnTouchBeginCall(eventContext);
    }
    void OnTouchModelMove(EventContext eventContext)
    {
        modelCom.OnTouchMoveCall(eventContext);
    }
    
    void OnTouchModelEnd(EventContext eventContext)
    {
        modelCom.OnTouchEndCall(eventContext);
    }
    
    
    public override void OnAddUIListener() {
      // Either event rebuilds the whole panel; OnRemoveUIListener removes the same pair.
      AddListener(UIEventType.GoldEquipIllusionUpgrade, UpdateUI);
      AddListener(UIEventType.OnBagChange, UpdateUI);
    }

    public override void OnRemoveUIListener() {
      RemoveListener(UIEventType.GoldEquipIllusionUpgrade, UpdateUI);
      RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }

    public AwakenIllusionView() {
      
    }
}

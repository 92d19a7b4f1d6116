/*
 * Shows the illusion upgrade panel for one challenger equipment grade and lets the player request
 * the next illusion level. OnShow stores the grade and calls UpdateUI, which reads the illusion
 * value and level for that grade from ChallengerEquipModel and the level rows from
 * ChallengerEquipIllusionDB. From these it fills the level labels, the progress bar, the attribute
 * comparison list, and the preview of the next appearance unlock (reward items plus a try-on
 * model). OnClickBtn repeats the same level lookup to decide whether to send the upgrade request.
 * The upgrade and bag-change UI events both re-run UpdateUI.
 */
using System.Collections.Generic;
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;
using UnityEngine;
using FairyGUI.Utils;
public class ChallengerEquipAwakenIllusionView : UIPanelBase
{
    private MidChallengerEquipAwakenIllusionView _uiMid;
    private CommonModelCom modelCom;
    private GTextField mNowlevel;
    private GTextField mNextlevel;
    private GTextField mAwakenValue;
    private GTextField processText;
    private GTextField yesBtnsText;
    private GTextField modelNextLabel;

    private GList mPropList;
    private GList mRewardItemList;
    private GList mNameList;
    private GButton mAwakenBtn;
    private GButton mBtnTips;
    private GGraph modelTouch;

    /// <summary>
    /// Rows rebuilt from scratch by each UpdateUI call and read by index in OnRenderPropItem, so
    /// the list count must be set after this list is filled.
    /// </summary>
    private List<PropData> mPropDataList = new List<PropData>();

    /// <summary>
    /// 幻形对应道具数据
    /// </summary>
    private List<int> mRewardDatas = new List<int>();

    /// <summary>
    /// One row of the current-versus-next attribute comparison; every value is already a display
    /// string when the row is rendered.
    /// </summary>
    public class PropData
    {
        public string propName { get; set; }
        public string propNow { get; set; }
        public string propNext { get; set; }
        public string propAddNum { get; set; }
        public bool isUp { get; set; }
    }

    /// <summary>
    ///装备属性id
    /// </summary>
    private Dictionary<int, int> mEquipProp;

    /// <summary>
    /// 下级装备属性id
    /// </summary>
    private Dictionary<int, int> mEquipPropNext;

    /// <summary>
    /// On all three controllers, index 1 is the max-level state and index 0 is the normal state, as
    /// set in UpdateUI.
    /// </summary>
    private Controller mViewMax;
    private Controller mLeveltipMax;
    private Controller mModelInfoMax;

    private GProgressBar mValueBar;

    /// <summary>
    /// Grade passed to OnShow; every model and table lookup in this panel is keyed by it, so it
    /// must be set before UpdateUI runs.
    /// </summary>
    private int grade;

    /// <summary>
    /// 缓存猎魔主形代替副形
    /// </summary>
    private readonly Dictionary<int, int> mSubByTheMain = new Dictionary<int, int>();

    /// <summary>
    /// Maps an appearance slot to the property code that holds a try-on fashion for that slot; any
    /// other slot gives PropCode.None.
    /// </summary>
    private PropCode GetTryFashionPropCodeByApprType(EnumApprType apprType)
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

    public override void OnInitUIMid()
    {
        // Builds the generated view wrapper that OnCreate reads all its children from.
        _uiMid = new MidChallengerEquipAwakenIllusionView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();

        // Looks up named children once and binds the list renderers; the renderers only draw rows
        // later, when numItems is set in UpdateUI.
        InitBtnClose(_uiMid.viewBg.GetChild("btnClose").asButton);

        mViewMax = _uiMid.cMax;

        var cJiantouCom = _uiMid.jiantou.asCom;
        mNowlevel = cJiantouCom.GetChild("nowlevel").asTextField;
        mNextlevel = cJiantouCom.GetChild("nextlevel").asTextField;

        
        mLeveltipMax = cJiantouCom.GetController("cMax");

        
        var propViewCom = _uiMid.modelInfo.asCom;
        modelCom = propViewCom.GetChild("com_model") as CommonModelCom;
        modelTouch = propViewCom.GetChild("modelTouch").asGraph;
        
        
        mRewardItemList = propViewCom.GetChild("rewardItemList").asList;
        mRewardItemList.itemRenderer = OnRewardItemRender;
        
        mNameList = propViewCom.GetChild("nameList").asList;
        mNameList.itemRenderer = OnRewardItemNameRender;


        mModelInfoMax = propViewCom.GetController("cMax");
        modelNextLabel = propViewCom.GetChild("nextLabel").asTextField;
        

        mPropList = _uiMid.proplist.asList;
        mPropList.itemRenderer = OnRenderPropItem;

        mAwakenValue = _uiMid.awakenValue.asTextField;

        mValueBar = _uiMid.valueBar.asProgress;
        processText = mValueBar.GetChild("title").asTextField;

        mAwakenBtn = _uiMid.yes.asButton;
        mAwakenBtn.onClick.Add(OnClickBtn);
        yesBtnsText = mAwakenBtn.GetChild("title").asTextField;

        mBtnTips = _uiMid.btnTips.asButton;
        mBtnTips.onClick.Add(OnClickTipsBtn);
    }
    
    private void OnRewardItemNameRender(int index, GObject obj)
    {
        var item = obj.asCom;
        // Shares its index with OnRewardItemRender because both lists are sized to
        // mRewardDatas.Count; if the item row is missing, the text is left as it was.
        var id = mRewardDatas[index];
        var nameTf = item.GetChild("nameLabel").asTextField;
        var metaData = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, id) as ItemMeta;

        if (metaData != null)
        {
            nameTf.text = metaData.Name;
        }
    }

    private void OnRewardItemRender(int index, GObject item)
    {
        var itemCom = (CommonItemCom)item;
        var itemId = mRewardDatas[index];
        itemCom.SetData(itemId, -1, false, true, false);
        // Uses Set rather than Add so a recycled list item keeps only one click handler, bound to
        // its current item id.
        itemCom.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(itemId, null, ItemEquipTipSource.Preview);
        });
    }


    private void OnRenderPropItem(int index, GObject obj)
    {
        var propCom = obj.asCom;
        var propNameText = propCom.GetChild("propname").asTextField;
        var propNowLevelText = propCom.GetChild("propnowlevel").asTextField;
        var propNextLevelText = propCom.GetChild("propnextlevel").asTextField;
        var propAddNumText = propCom.GetChild("addnum").asTextField;
        var upTip = propCom.GetChild("upjiantou").asImage;
        var PropData = mPropDataList[index];
        propNameText.text = PropData.propName;
        propNowLevelText.text = PropData.propNow;
        propNextLevelText.text = PropData.propNext;
        propAddNumText.text = PropData.propAddNum;
        upTip.visible = PropData.isUp;
    }

    private void OnClickTipsBtn()
    {
        var globalTextMeta = (GlobalTextMeta) Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "ChallengerEquip1");
        Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), globalTextMeta.TalkShow, mBtnTips, 300);
    }

    private void OnClickBtn()
    {
        var jobId = (int) Singleton<HeroModel>.Instance.GetJob();
        var value = Singleton<ChallengerEquipModel>.Instance.GetIllusionValue(grade);
        var curLevel = Singleton<ChallengerEquipModel>.Instance.GetIllusionLevel(grade);
        //当前等级id
        var nowLevelId = ChallengerEquipIllusionDao.ConvertId(jobId, grade, curLevel == 0 ? 1 : curLevel);
        var meta = (ChallengerEquipIllusionMeta) Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipIllusionDB, nowLevelId);
        // Same level math as UpdateUI: with level 0 the level-1 row is read, and the next level is
        // clamped into 1..LvMax, so at max the "next" row is the max row itself.
        var nextLevel = System.Math.Clamp(curLevel + 1, 1, meta.LvMax);
        var nextLevelId = ChallengerEquipIllusionDao.ConvertId(jobId, grade, nextLevel);
        var nextLevelMeta = (ChallengerEquipIllusionMeta) Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipIllusionDB, nextLevelId);
        // At max level the click does nothing; otherwise the request is only sent when the stored
        // value reaches the next level's GetIllusion, else a tip is shown.
        if (curLevel >= meta.LvMax)
        {
            return;
        }

        if (value < nextLevelMeta.GetIllusion)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ChallengerEquipUI_15"));
            return;
        }

        Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipIllusionUp(grade);
    }

    public void UpdateUI(object parm = null)
    {
        // Both lists are cleared first because every step below appends to them.
        mPropDataList.Clear();
        mRewardDatas.Clear();
        var jobId = (int) Singleton<HeroModel>.Instance.GetJob();

        var value = Singleton<ChallengerEquipModel>.Instance.GetIllusionValue(grade);
        var curLevel = Singleton<ChallengerEquipModel>.Instance.GetIllusionLevel(grade);
        //当前等级id
        var nowLevelId = ChallengerEquipIllusionDao.ConvertId(jobId, grade, curLevel == 0 ? 1 : curLevel);
        var nowLevelData = (ChallengerEquipIllusionMeta) Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipIllusionDB, nowLevelId);
        //下级等级
        var nextLevel = System.Math.Clamp(curLevel + 1, 1, nowLevelData.LvMax);
        var nextLevelId = ChallengerEquipIllusionDao.ConvertId(jobId, grade, nextLevel);
        var nextLevelData = (ChallengerEquipIllusionMeta) Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipIllusionDB, nextLevelId);

        // Example: with LvMax 10, curLevel 10 gives nextLevel = Clamp(11, 1, 10) = 10 and
        // isLevelMax true; curLevel 0 reads row 1 and gives nextLevel 1.
        var isLevelMax = curLevel >= nowLevelData.LvMax;


        mNowlevel.text = curLevel.ToString();
        modelNextLabel.text = "";
        FashionMeta modelMeta = null;
        // Scans levels from 1 upward for the first row that grants appearances and is above the
        // current level; only that row feeds the reward lists and the model, and the scan then
        // stops.
        for (var i = 1; i <= nowLevelData.LvMax; i++)
        {
            var id = ChallengerEquipIllusionDao.ConvertId(jobId, grade, i);
            var meta = (ChallengerEquipIllusionMeta) Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipIllusionDB, id);
            if (meta.ApprId.Count > 0 && curLevel < meta.IllusionLv)
            {
                modelNextLabel.text = mAwakenValue.text = LanguageManager.GetFormat("ChallengerEquipUI_14", meta.IllusionLv);
                for (int j = 0; j < meta.ApprId.Count; j++)
                {
                    var apprItemId = meta.ApprId[j];
                    var apprid = apprItemId;
                    var itemMeta = (ItemMeta) Singleton<DaoManager>.Instance.Query(DBName.ItemDB, apprItemId);
                    // If the item's TypeValue is set, its first entry, split on "|" and ":", gives
                    // the fashion id; otherwise the item id itself is used as the fashion id.
                    if (!string.IsNullOrEmpty(itemMeta.TypeValue))
                    {
                        var skinId = Singleton<ToolManager>.Instance.ConverStringToDicListInt(itemMeta.TypeValue, "|", ":");
                        apprid = skinId[0][0];
                    }

                    // RewardId is read at the same index as ApprId, so the two lists in the row
                    // are expected to line up.
                    mRewardDatas.Add(meta.RewardId[j]);

                    // When the row grants several appearances, the model shows only the last one
                    // in the loop.
                    modelMeta = Singleton<DaoManager>.Instance.Query(DBName.FashionDB, apprid) as FashionMeta;
                }

                break;
            }
        }

        // A null modelMeta, meaning no later appearance unlock, shows the plain player model.
        UpdateModelInfoUI(modelMeta);


        if (nextLevelData.ApprId.Count > 0)
        {
            yesBtnsText.text = LanguageManager.Get("ChallengerEquipUI_11");
        }
        else
        {
            yesBtnsText.text = LanguageManager.Get("ChallengerEquipUI_12");
        }

        // The max branch replaces the button text chosen above and shows an empty bar; the other
        // branch shows the next level and the progress toward its GetIllusion cost.
        if (isLevelMax)
        {
            mViewMax.selectedIndex = 1;
            mLeveltipMax.selectedIndex = 1;
            mModelInfoMax.selectedIndex = 1;
            mNextlevel.visible = false;
            yesBtnsText.text = LanguageManager.Get("Global_FullLevel");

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
            mNextlevel.text = nextLevel.ToString();
            if (value >= nextLevelData.GetIllusion)
            {
                mAwakenValue.text = LanguageManager.GetFormat("ChallengerEquipUI_9", value, nextLevelData.GetIllusion);
            }
            else
            {
                mAwakenValue.text = LanguageManager.GetFormat("ChallengerEquipUI_10", value, nextLevelData.GetIllusion);
            }

            mValueBar.max = nextLevelData.GetIllusion;
            // Example: value 150 with cost 100 fills the bar to 100 and shows "100/100"; value 40
            // shows "40/100".
            mValueBar.value = value >= mValueBar.max ? mValueBar.max : value;
            processText.text = System.Math.Clamp(value, 0d, mValueBar.max) + "/" + mValueBar.max;
        }

        mRewardItemList.numItems = mRewardDatas.Count;
        mNameList.numItems = mRewardDatas.Count;

        // Attribute maps for the current and next level, keyed by attribute display id; each key
        // of the current map must also exist in the next map or the indexer below throws.
        mEquipProp = Singleton<ChallengerEquipModel>.Instance.GetIllusionPropList(nowLevelId, curLevel);
        mEquipPropNext = Singleton<ChallengerEquipModel>.Instance.GetIllusionPropList(nextLevelId, nextLevel);
        foreach (var kvp in mEquipProp)
        {
            var propData = new PropData();
            var meta = (AttributeDisplayMeta) Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, kvp.Key);
            propData.propName = meta.Display;
            propData.propNow = Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute, kvp.Value);

            var nextValue = mEquipPropNext[kvp.Key];
            propData.propNext = Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute, nextValue);
            // The text always starts with "+": now 100 and next 150 give "(+50)" and isUp true,
            // while equal values give "(+0)" and isUp false.
            propData.propAddNum = "(+" + (nextValue - kvp.Value).ToString() + ")";
            propData.isUp = nextValue - kvp.Value > 0;


            // For a key found in mSubByTheMain, the row takes the substitute's display name and
            // the raw current value, and the break then ends the loop, so no attributes after it
            // are listed.
            if (mSubByTheMain.ContainsKey(kvp.Key))
            {
                var subMeta = (AttributeDisplayMeta) Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, mSubByTheMain[kvp.Key]);
                propData.propName = subMeta.Display;
                propData.propNow = kvp.Value.ToString();
                mPropDataList.Add(propData);
                break;
            }

            mPropDataList.Add(propData);
        }

        mPropList.numItems = mPropDataList.Count;
    }
    
    /// <summary>
    /// UpdateModel runs first so the try-on property written next is not reset by the RevertApprTry
    /// call inside it.
    /// </summary>
    public void UpdateModelInfoUI(FashionMeta fashionMeta)
    {
        UpdateModel();
        if (fashionMeta == null)
        {
            modelCom.ShowModel(ObjType.Player, _showData, true);
            return;
        }

        _showData.SetIntValue(GetTryFashionPropCodeByApprType(fashionMeta.EquipPos), fashionMeta.ItemIdx);
        modelCom.ShowModel(ObjType.Player, _showData, true);
    }

    /// <summary>
    /// Preview player data built once and reused on every refresh; only the fields set in
    /// UpdateModel and the try-on slot are written.
    /// </summary>
    PlayerPropertyData _showData;

    private void UpdateModel()
    {
        // The first call creates the data with a fresh character id and an empty property list;
        // later calls reuse it.
        if (_showData == null)
        {
            var id = MonoSingleton<CharManager>.Instance.GetNewId();

            var properties = new RepeatedField<PerProperty>();

            // 创建objAppear信息并设置角色
            var objInfo = new ObjAppear();
            objInfo.ObjID = id;
            objInfo.ObjType = 0;
            objInfo.Rotation = 1;

            _showData = new PlayerPropertyData(properties, id);
        }

        // Job, sex, hair and face are copied from the hero on every call, so the preview follows
        // the player's current look.
        var data = Singleton<HeroModel>.Instance.heroData;

        _showData.SetIntValue(PropCode.Attr_Job, data.GetIntValue(PropCode.Attr_Job));
        _showData.SetIntValue(PropCode.Attr_Sex, data.GetIntValue(PropCode.Attr_Sex));
        _showData.SetIntValue(PropCode.Attr_SpeedRate, 100);
        _showData.SetIntValue(PropCode.Attr_Appr_Hair, data.GetIntValue(PropCode.Attr_Appr_Hair));
        _showData.SetIntValue(PropCode.Attr_Appr_Face, data.GetIntValue(PropCode.Attr_Appr_Face));
        _showData.RevertApprTry();
    }


    public override void OnShow(int pageIdx, object obj = null)
    {
        // The open argument must be a boxed int grade; any other type makes this cast throw.
        grade = (int)obj;
        UpdateUI();

        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnEnable()
    {
        modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        modelTouch.onTouchMove.Add(OnTouchModelMove);
        modelTouch.onTouchEnd.Add(OnTouchModelEnd);
    }

    /// <summary>
    /// Detaches the touch handlers added in OnEnable and clears the displayed model, so each enable
    /// adds them only once.
    /// </summary>
    public override void OnDisable()
    {
        modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        modelTouch.onTouchMove.Remove(OnTouchModelMove);
        modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        modelCom.ClearModel();
    }

    private void OnTouchModelBegin(EventContext eventContext)
    {
        modelCom.OnTouchBeginCall(eventContext);
    }

    private void OnTouchModelMove(EventContext eventContext)
    {
        modelCom.OnTouchMoveCall(eventContext);
    }

    private void OnTouchModelEnd(EventContext eventContext)
    {
        modelCom.OnTouchEndCall(eventContext);
    }

    public override void OnAddUIListener()
    {
        // Both an illusion upgrade and a bag change can alter the value or level, so each triggers
        // a full UpdateUI rebuild.
        AddListener(UIEventType.ChallengerEquipIllusionUpgrade, UpdateUI);
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ChallengerEquipIllusionUpgrade, UpdateUI);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }
}

/*
 * Drives the gold-equipment strengthening sub-view: it shows the selected piece, what the next
 * strengthen level costs, the stat changes and the set's resonance bonuses, and it sends the
 * strengthen request. OnShow or an equip-click event sets the selected object id, InitProperData
 * resolves the piece, slot, grade and resonance groups, and UpdateUI then fills every widget from
 * the strengthen config row for the next level. That row is found the same way in several
 * handlers: the slot's current level plus one, clamped to 1..15, combined with job, grade and slot
 * into an id. UpdataSuccess keeps the extra-material counter within its limits and rebuilds the
 * success-rate text.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Proto;
using UnityEngine;

public class GoldEquipStrengthView : UISubViewBase
{
    /// <summary>
    /// Rows for the stat list, rebuilt by SetPropData and read by OnRenderPropItem through the list
    /// index.
    /// </summary>
    List<PropData> mPropDataList = new List<PropData>();
    public class PropData
    {
        public string propName { get; set; }
        public string propNow { get; set; }
        public string propNext { get; set; }
        public string propAddNum { get; set; }
        public bool isUp { get; set; }
    }
    /// <summary>
    /// Every resonance config row, reloaded on each InitProperData before it is grouped into
    /// mResonanceDatas.
    /// </summary>
    List<GoldEquipResonanceMeta> resonanceMetas = new List<GoldEquipResonanceMeta>();
    /// <summary>
    /// Grade of the selected piece, or 1 when nothing is selected; it is part of every
    /// strengthen-level lookup and config id.
    /// </summary>
    int _equipGrade = 1;
    #region 界面变量
    private GComponent mQhMaxTips;
    private GTextField mNoEquipTips;
    private GTextField mTips;
    private GTextField mNowequipname;
    private GButton mNowEquipBtn;
    private GComponent mNowequip;
    private GTextField mSuccess;
    private GTextField mExText;
    private GLoader mNeedItemIcon;
    private GTextField mNeedItemNum;
    private GLoader mProItemIcon;
    private GTextField mProItemNum;
    private GTextField mProNumText;
    private GTextField mNeedMoney;
    private GLoader mItemicon;
    private GTextField mNowlevel;
    private GTextField mNextlevel;
    private GList mPropList;

    //强化面板左侧道具
    private ItemPropertyData mPropertyData;
    private Int32 mEquipPos;
    /// <summary>
    /// Stat id to value at the current strengthen level; the key set drives the rows in the stat
    /// list.
    /// </summary>
    private Dictionary<int, int> mEquipProp;
    /// <summary>
    /// Stat id to value at the next level; at the level cap it is the same dictionary as
    /// mEquipProp, so every gain is 0.
    /// </summary>
    private Dictionary<int, int> mEquipPropNext;

    //界面下方普通道具提示
    private int needMatId;
    /// <summary>
    /// Item ids from the current config row; 0 means not yet loaded, and the click handlers then
    /// show no tip.
    /// </summary>
    private int addMatId;

    /// <summary>
    /// Prefix captured from the designer text of the success field before UpdataSuccess overwrites
    /// it, so it can be put back in front of each new rate.
    /// </summary>
    private string _successStr = string.Empty;
    #endregion
    #region 共鸣效果
    private GComponent mResonanceTips;
    private GTextField mResonanceLevel;
    private GTextField mResonanceLevelSeg;
    private GTextField mResonanceNum;
    private GButton mResonanceBtn;
    /// <summary>
    /// 外列表数据
    /// </summary>
    private GList mResonanceList;
    /// <summary>
    /// 重铸共鸣属性列表数据。
    /// <para> 外列表数据，第二层是每阶共鸣的数据内容。</para>
    /// </summary>
    private List<List<EquipStrengthView.ResonanceData>> mResonanceDatas;
    #endregion
    private GTextField mStrengthTips;
    private GButton mEquipStrengthBtn;
    //普通道具强化
    private readonly Dictionary<int, int> mSubByTheMain = new Dictionary<int, int>();
    public override void OnCreate(object obj = null)
    {
        mGroup = view.GetChild("strength").asGroup;
        mQhMaxTips = view.GetChild("qhMaxTips").asCom;
        mQhMaxTips.visible = false;
        mNoEquipTips = view.GetChild("NoEquipTips").asTextField;
        mNoEquipTips.visible = false;
        mTips = view.GetChild("tips").asTextField;
        _grade = view.GetChild("grade").asTextField;

        GComponent rightprop = view.GetChild("rightprop").asCom;

        mNowequipname = rightprop.GetChild("nowequipname").asTextField;
        mNowequip = rightprop.GetChild("nowequipicon").asCom;


        costvalue = rightprop.GetChild("costvalue").asCom;
        _goEvolve = rightprop.GetChild("GoEvolve").asButton;
        _ctunLock = rightprop.GetController("ctunLock");

        mSuccess = costvalue.GetChild("success").asTextField;
        // Must be read before any call to UpdataSuccess, because the first call replaces this
        // text.
        _successStr = mSuccess.text;
        mCostImg = costvalue.GetChild("n54").asImage;
        mCostImg.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.GoldCoin, null, ItemEquipTipSource.Preview);
        });

        _goEvolve.onClick.Add(OnGoEvolve);
        #region 强化卷轴和材料
        //强化卷轴
        GButton needItem = costvalue.GetChild("needitem").asButton;
        needItem.onClick.Add(() =>
        {
            if (needMatId != 0)
            {
                Singleton<ToolManager>.Instance.ShowItemTip(needMatId, null, ItemEquipTipSource.Preview);
            }
        });
        mNeedItemIcon = needItem.GetChild("needicon").asLoader;
        needComItem = needItem.GetChild("comItem") as CommonItemCom;
        needComItem.AddClickShowTip();
        mNeedItemNum = needItem.GetChild("num").asTextField;

        //强化材料
        GButton proItem = costvalue.GetChild("proitem").asButton;
        proItem.onClick.Add(() =>
        {
            if (addMatId != 0)
            {
                Singleton<ToolManager>.Instance.ShowItemTip(addMatId, null, ItemEquipTipSource.Preview);
            }
        });
        mProItemIcon = proItem.GetChild("needicon").asLoader;
        proComItem = proItem.GetChild("comItem") as CommonItemCom;
        proComItem.AddClickShowTip();
        mProItemNum = proItem.GetChild("num").asTextField;
        #endregion

        GComponent prpadd = costvalue.GetChild("proadd").asCom;
        prpadd.GetChild("jia").asButton.onClick.Add(OnClickAddBtn);
        prpadd.GetChild("jian").asButton.onClick.Add(OnClickSubBtn);
        mProNumText = prpadd.GetChild("addnum").asTextField;
        // Seeded with "0" because the add, subtract and UpdataSuccess code parse this text as the
        // selected extra-material count.
        mProNumText.text = "0";

        mNeedMoney = costvalue.GetChild("needmoney").asTextField;
        mItemicon = costvalue.GetChild("itemicon").asLoader;
        GComponent levelTips = rightprop.GetChild("leveltip").asCom;
        mNowlevel = levelTips.GetChild("nowlevel").asTextField;
        mNextlevel = levelTips.GetChild("nextlevel").asTextField;
        mStrengthTips = levelTips.GetChild("tips").asTextField;
        mPropList = rightprop.GetChild("proplist").asList;

        mPropList.itemRenderer = OnRenderPropItem;
        mEquipStrengthBtn = rightprop.GetChild("yes").asButton;
        mEquipStrengthBtn.onClick.Add(OnClickEquipBtn);
        mEquipStrengthBtn.GetChild("title").asTextField.text = LanguageManager.Get("EquipStrength");
        InitResonanceTips();
    }
    private void OnGoEvolve(EventContext context)
    {
        // Switches the parent feed panel to its page at index 3, only if that panel is open.
        if (MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.GoldEquipFeedView.name) is GoldEquipFeedView goldEquipFeedView)
        {
            goldEquipFeedView.ctPage.selectedIndex = 3;
        }
    }
    private void OnClickAddBtn()
    {
        if (this.addMatId != 0)
        {
            EnumJob enumJob = Singleton<HeroModel>.Instance.GetJob(true);
            // Next strengthen level: a slot at level 4 gives 5, and a slot already at 15 stays at
            // 15, so the config row never goes past level 15.
            var level = Math.Clamp(Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) + 1, 1, 15);
            var id = GoldEquipStrengthenDao.ConvertId((int)enumJob, _equipGrade, level, this.mEquipPos);
            GoldEquipStrengthenMeta goldEquipStrengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipStrengthenDB, id, true) as GoldEquipStrengthenMeta;
            // The raw increment may pass the limit; UpdataSuccess clamps it back, so clicking at
            // the cap leaves the count unchanged.
            this.mProNumText.text = (int.Parse(this.mProNumText.text) + 1).ToString();
            UpdataSuccess(goldEquipStrengthenMeta.MaxMatNum, goldEquipStrengthenMeta.SuccessRate);
        }
    }
    private void OnClickSubBtn()
    {
        EnumJob enumJob = Singleton<HeroModel>.Instance.GetJob(true);
        var level = Math.Clamp(Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) + 1, 1, 15);
        var id = GoldEquipStrengthenDao.ConvertId((int)enumJob, _equipGrade, level, this.mEquipPos);
        GoldEquipStrengthenMeta goldEquipStrengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipStrengthenDB, id, true) as GoldEquipStrengthenMeta;
        // Going below 0 is undone by the clamp in UpdataSuccess, which holds the count at 0.
        this.mProNumText.text = (int.Parse(this.mProNumText.text) - 1).ToString();
        UpdataSuccess(goldEquipStrengthenMeta.MaxMatNum, goldEquipStrengthenMeta.SuccessRate);
    }
    private void InitResonanceTips()
    {
        mResonanceTips = view.GetChild("resonanceTips").asCom;
        mResonanceBtn = view.GetChild("resonanceBtn").asButton;
        mResonanceBtn.onClick.Set(OnClickResonanceBtn);
        mResonanceNum = mResonanceBtn.GetChild("resonanceNum").asTextField;

        // Clicking the popup background is the only shown way to close the resonance popup.
        mResonanceTips.GetChild("bg").onClick.Add(() =>
        {
            mResonanceTips.visible = false;
        });
        mResonanceLevel = mResonanceTips.GetChild("resonanceLevel").asTextField;
        mResonanceLevelSeg = mResonanceTips.GetChild("levelSeg").asTextField;
        mResonanceList = mResonanceTips.GetChild("proplist").asList;
        mResonanceList.itemRenderer = OnRenderResonanceItem;
    }

    /// <summary>
    /// The group being rendered; it is set by the outer renderer so that the inner renderer for
    /// that group's attributes can read it.
    /// </summary>
    List<EquipStrengthView.ResonanceData> currentData;
    private void OnRenderResonanceItem(int index, GObject obj)
    {
        // currentData must be assigned before numItems is set below, because setting numItems
        // calls OnRenderAttrItem at once and it reads this field.
        currentData = mResonanceDatas[index];
        GComponent rightprop = obj.asCom;
        GTextField resonanceLevel = rightprop.GetChild("Level").asTextField;
        GList mResonanceList = rightprop.GetChild("propList").asList;

        mResonanceList.itemRenderer = OnRenderAttrItem;
        // Each attribute row is given 34 units of height, so a group of 3 starts at 102 before
        // ResizeToFit.
        mResonanceList.height = mResonanceDatas[index].Count * 34;
        mResonanceList.numItems = mResonanceDatas[index].Count;
        mResonanceList.ResizeToFit();
        // Groups whose resonance level is above the equipment grade get the first color format;
        // the rest get the second.
        if (_equipGrade < currentData[0].resonceLevel)
        {
            resonanceLevel.text = string.Format(LanguageManager.Get("EquipResoncePropColor1"), currentData[0].resonceLevel);
        }
        else
        {
            resonanceLevel.text = string.Format(LanguageManager.Get("EquipResoncePropColor"), currentData[0].resonceLevel);
        }
    }
    private void OnRenderAttrItem(int index, GObject obj)
    {
        GComponent prop = obj.asCom;
        GTextField propName = prop.GetChild("propname").asTextField;
        GTextField propVal = prop.GetChild("propvalue").asTextField;
        // Attribute rows are colored by the player's current resonance level compared with the
        // group's level, so unreached groups look different from reached ones.
        if (Singleton<GoldEquipModel>.Instance.GetGoldEquipResonceLevel() < currentData[0].resonceLevel)
        {
            propName.text = string.Format(LanguageManager.Get("EquipResoncePropColor1"), currentData[index].attrName);
            propVal.text = string.Format(LanguageManager.Get("EquipResoncePropColor1"), currentData[index].attrVal);
        }
        else
        {
            propName.text = string.Format(LanguageManager.Get("EquipResoncePropColor"), currentData[index].attrName);
            propVal.text = string.Format(LanguageManager.Get("EquipResoncePropColor2"), currentData[index].attrVal);
        }
    }
    /// <summary>
    /// 重铸共鸣属性
    /// </summary>
    /// <returns></returns>
    private List<List<EquipStrengthView.ResonanceData>> GetResonanceDatas()
    {
        // Builds one inner list per resonance key for the player's job and current resonance
        // grade; each inner list holds the attribute rows for one resonance level.
        List<List<EquipStrengthView.ResonanceData>> result = new List<List<EquipStrengthView.ResonanceData>>();
        Dictionary<int, List<EquipStrengthView.ResonanceData>> dict = new Dictionary<int, List<EquipStrengthView.ResonanceData>>();
        int job = (int)Singleton<HeroModel>.Instance.GetJob(true);
        int grade = Singleton<GoldEquipModel>.Instance.GetGoldEquipResonceGrade();
        foreach (var item in resonanceMetas)
        {
            // Key example: job 2, grade 3, resonance level 5 gives 2 + 30 + 5000 = 5032, so rows
            // with the same job, grade and level share one group.
            int key = item.Job + item.Grade * 10 + item.ResonanceLevel * 1000; ;
            // A matching row with an empty attribute string still creates its group, which can
            // then stay empty.
            if (!dict.ContainsKey(key) && item.Job == job && item.Grade == grade)
                dict.Add(key, new List<EquipStrengthView.ResonanceData>());

            if (item.Job == job && item.Grade == grade && item.ResonanceType != "")
            {
                // The attribute string is a '|'-separated list of "attributeId:value" pairs; the
                // id is looked up for the display name and the value is formatted for that
                // attribute.
                string[] propTypeArr = item.ResonanceType.Split('|');
                for (int i = 0; i < propTypeArr.Length; i++)
                {
                    string[] attrParts = propTypeArr[i].Split(':');

                    EquipStrengthView.ResonanceData data = new EquipStrengthView.ResonanceData();
                    data.resonceLevel = item.ResonanceLevel;
                    AttributeDisplayMeta attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, int.Parse(attrParts[0]), true) as AttributeDisplayMeta;
                    data.attrName = attrMeta.Display;
                    data.attrVal = Singleton<ToolManager>.Instance.GetPropValueById(attrMeta.Attribute, int.Parse(attrParts[1]));
                    data.levelSegment = 1;

                    dict[key].Add(data);
                }
            }
        }
        foreach (var kItem in dict)
        {
            result.Add(kItem.Value);
        }
        return result;
    }
    private void OnClickResonanceBtn()
    {
        mResonanceTips.visible = true;
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitProperData()
    {
        // Looks up the piece for the selected object id; with no piece the view falls back to the
        // first shown slot and grade 1.
        this.mPropertyData = Singleton<GoldEquipModel>.Instance.GetEquipDataByObjId(_selObjId);
        if (this.mPropertyData == null)
        {
            this.mEquipPos = GoldEquipModel.ShowEquipPos[0];
            _equipGrade = 1;
        }
        else
        {
            this.mEquipPos = (int)this.mPropertyData.GetEquipPosByMeta();
            _equipGrade = mPropertyData.GetEquipMeta().Grade;
        }

        //重铸共鸣属性
        resonanceMetas.Clear();
        // Reloads every resonance row each time, so mResonanceDatas always follows the player's
        // current job and resonance grade.
        foreach (GoldEquipResonanceMeta item in Singleton<DaoManager>.Instance.QueryAll(DBName.GoldEquipResonanceDB))
        {
            resonanceMetas.Add(item);
        }
        mResonanceDatas = GetResonanceDatas();
    }
    public override void OnShow(int pageType, object obj)
    {
        // The selection comes from the parent feed panel, and it must be set before
        // InitProperData, which UpdateUI depends on.
        GoldEquipFeedView goldEquipFeedView = MonoSingleton<UIMgr>.Instance.GetPanel("GoldEquipFeedView") as GoldEquipFeedView;
        _selObjId = goldEquipFeedView.GetSelObjId();
        InitProperData();
        UpdateUI();
    }
    private void OnRenderPropItem(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        GTextField propName = item.GetChild("propname").asTextField;
        GTextField propNowLevel = item.GetChild("propnowlevel").asTextField;
        GTextField propNextLevel = item.GetChild("propnextlevel").asTextField;
        GTextField addnum = item.GetChild("addnum").asTextField;
        GImage upjiantou = item.GetChild("upjiantou").asImage;
        PropData data = mPropDataList[index];
        propName.text = data.propName;
        propNowLevel.text = data.propNow;
        propNextLevel.text = data.propNext;
        addnum.text = data.propAddNum;
        upjiantou.visible = data.isUp;
    }
    private void OnClickEquipBtn()
    {
        if (mPropertyData == null)
        {
            return;
        }

        // The checks run in order: material stock, gold stock, then the level cap; the request
        // goes out only if all three pass.
        EnumJob enumJob = Singleton<HeroModel>.Instance.GetJob(true);

        var level = Math.Clamp(Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) + 1, 1, 15);
        var id = GoldEquipStrengthenDao.ConvertId((int)enumJob, _equipGrade, level, this.mEquipPos);
        GoldEquipStrengthenMeta goldEquipStrengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipStrengthenDB, id, true) as GoldEquipStrengthenMeta;
        // ExpendMat is "itemId:count"; the same format is parsed in UpdateUI for the cost display.
        string[] matParts = goldEquipStrengthenMeta.ExpendMat.Split(':');
        int materialID = int.Parse(matParts[0]);
        int itemUseNum = int.Parse(matParts[1]);
        if (!Singleton<ItemModel>.Instance.CheckItemCount(materialID, itemUseNum, true))
        {
            return;
        }


        if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, goldEquipStrengthenMeta.ExpendMoney, true))
        {
            return;
        }

        if (Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) >= goldEquipStrengthenMeta.Max)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipUpgradeMax"));
            return;
        }

        // The request carries the grade, the slot and the extra-material count chosen with the
        // plus and minus buttons.
        Singleton<GoldEquipModule>.Instance.ReqGoldEquipStrengthen(_equipGrade, this.mEquipPos, int.Parse(this.mProNumText.text));
    }

    public void SetPropData()
    {
        mPropDataList.Clear();

        // Uses mPropertyData without a null check, so it is called only from UpdateUI after its
        // null guard.
        int nowStarLv = Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade);
        int nextStarLv = nowStarLv + 1;
        mEquipProp = Singleton<GoldEquipModel>.Instance.GetStrengthenPropDict(mPropertyData.GetEquipMeta(), nowStarLv);
        if (nextStarLv > mPropertyData.GetEquipMeta().StrengthenLevelMax)
        {
            mEquipPropNext = mEquipProp;
        }
        else
        {
            mEquipPropNext = Singleton<GoldEquipModel>.Instance.GetStrengthenPropDict(mPropertyData.GetEquipMeta(), nextStarLv);
        }

        foreach (var item in mEquipProp)
        {
            PropData propData = new PropData();
            AttributeDisplayMeta attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, item.Key, true) as AttributeDisplayMeta;

            propData.propName = attrMeta.Display;
            propData.propNow = Singleton<ToolManager>.Instance.GetPropValueById(attrMeta.Attribute, item.Value);
            int nextValue = this.mEquipPropNext[item.Key];
            propData.propNext = Singleton<ToolManager>.Instance.GetPropValueById(attrMeta.Attribute, nextValue);
            // Example: current 120 and next 150 give "(+30)" with the up arrow shown; at the cap
            // both are equal, so "(+0)" shows and the arrow is hidden.
            propData.propAddNum = "(+" + (nextValue - item.Value).ToString() + ")";
            propData.isUp = (nextValue - item.Value > 0);
            if (!this.mSubByTheMain.ContainsKey(item.Key))
            {
                mPropDataList.Add(propData);
            }
            else
            {
                // For a mapped stat, the mapped attribute's name and the unformatted current value
                // are shown, and the method returns, so no stats after it are listed.
                AttributeDisplayMeta mainMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, this.mSubByTheMain[item.Key], true) as AttributeDisplayMeta;
                propData.propName = mainMeta.Display;
                propData.propNow = item.Value.ToString();
                mPropDataList.Add(propData);
                return;
            }
        }
    }
    /// <summary>
    /// Also registered for bag changes, so owned counts and costs refresh whenever the inventory
    /// changes.
    /// </summary>
    public void UpdateUI(object parm = null)
    {
        // With no piece selected, the whole strength group is hidden and only the no-equipment
        // hint stays visible.
        if (mPropertyData == null)
        {
            mGroup.visible = false;
            mNoEquipTips.visible = true;
            return;
        }
        EnumJob enumJob = Singleton<HeroModel>.Instance.GetJob(true);
        var level = Math.Clamp(Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) + 1, 1, 15);
        var id = GoldEquipStrengthenDao.ConvertId((int)enumJob, _equipGrade, level, this.mEquipPos);
        GoldEquipStrengthenMeta goldEquipStrengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipStrengthenDB, id, true) as GoldEquipStrengthenMeta;

        // At or past the config row's Max, the max-level tip shows and the cost panel is hidden;
        // below Max it is the other way round.
        mQhMaxTips.visible = Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) >= goldEquipStrengthenMeta.Max;
        mNoEquipTips.visible = false;
        costvalue.visible = Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) < goldEquipStrengthenMeta.Max;

        CommonEquipCom commonItemCom = this.mNowequip as CommonEquipCom;
        // Controller page 0 means the slot is unlocked up to this grade; page 1 marks it as
        // locked.
        if (Singleton<GoldEquipModel>.Instance.GetGridUnLockGrade(mEquipPos) >= _equipGrade)
        {
            _ctunLock.selectedIndex = 0;
        }
        else
        {
            _ctunLock.selectedIndex = 1;
        }
        if (this.mPropertyData != null)
        {
            ItemEquipMeta equipMeta = mPropertyData.GetEquipMeta();
            mNowequipname.text = equipMeta.Name;
            commonItemCom.SetData(mPropertyData, ItemEquipTipSource.Preview, true);
        }
        else
        {
            commonItemCom.Clear();
            commonItemCom.ShowBG2(false);
            commonItemCom.SetPosBg(mEquipPos);
            commonItemCom.SetEquipName(mEquipPos);
            commonItemCom.SetPosBg(mEquipPos);
        }
        mEquipStrengthBtn.enabled = mPropertyData != null;
        UpdataSuccess(goldEquipStrengthenMeta.MaxMatNum, goldEquipStrengthenMeta.SuccessRate);
        string[] matParts = goldEquipStrengthenMeta.ExpendMat.Split(':');
        int needMatID = int.Parse(matParts[0]);
        this.needMatId = needMatID;
        int needMatItemNum = int.Parse(matParts[1]);
        mNeedItemIcon.icon = Singleton<ItemModel>.Instance.GetItemImageById(needMatID);
        needComItem.SetData(needMatID, -1, false, true);
        // Shown as owned/required, for example "3/5" when 3 are held and 5 are needed.
        mNeedItemNum.text = Singleton<ItemModel>.Instance.GetItemCount(needMatID) + "/" + needMatItemNum;
        int proId = goldEquipStrengthenMeta.MatID;
        this.addMatId = proId;
        mProItemIcon.icon = Singleton<ItemModel>.Instance.GetItemImageById(proId);
        proComItem.SetData(proId, -1, false, true);
        mNeedMoney.text = goldEquipStrengthenMeta.ExpendMoney.ToString();
        SetPropData();
        // The list is resized after SetPropData has rebuilt mPropDataList, so the renderer indexes
        // fresh rows.
        mPropList.numItems = mPropDataList.Count;
        mNowlevel.text = Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade).ToString();
        
        if (Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) >= goldEquipStrengthenMeta.Max)
        {
            mNextlevel.visible = false;
            mEquipStrengthBtn.visible = false;
            mStrengthTips.visible = false;
        }
        else
        {
            mNextlevel.visible = true;
            // The next-level label is clamped to the row's Max, so it never shows a level above
            // the cap.
            mNextlevel.text = Mathf.Clamp(Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) + 1, 1, goldEquipStrengthenMeta.Max).ToString();
            mEquipStrengthBtn.visible = true;
            // The hint shows only when the config row's LevelReduce is 0.
            mStrengthTips.visible = (goldEquipStrengthenMeta.LevelReduce == 0);
            
        }

        int resonanceLevel = Singleton<GoldEquipModel>.Instance.GetGoldEquipResonceLevel();
        mResonanceNum.text = resonanceLevel.ToString();
        mResonanceLevel.text = string.Format(LanguageManager.Get("EquipResonceLevel"), resonanceLevel.ToString());
        mResonanceLevelSeg.text = LanguageManager.GetFormat("GoldEquipUI_41", LanguageManager.Get(String.Format("Global_Numb_{0}", Singleton<GoldEquipModel>.Instance.GetGoldEquipResonceGrade())));
        // Setting numItems re-renders every resonance group with the colors for the current
        // levels.
        mResonanceList.numItems = mResonanceDatas.Count;

        _grade.text = LanguageManager.GetFormat("GoldEquipUI_41", LanguageManager.Get(String.Format("Global_Numb_{0}", Singleton<GoldEquipModel>.Instance.GetGoldEquipResonceGrade())));

        mGroup.visible = true;
        mResonanceBtn.visible = true;
    }
    /// <summary>
    /// Clamps the selected extra-material count to 0..min(limitCount, 20) and writes it back, then
    /// shows owned/selected and the rate. SuccessRate is divided by 100 as an integer: 8500 shows
    /// "85%", and 3 extra materials add "(15%)", 5 per item.
    /// </summary>
    public void UpdataSuccess(int limitCount, int SuccessRate)
    {
        var useNum = (int)Singleton<ItemModel>.Instance.GetItemCount(addMatId);
        var maxNum = Mathf.Min(limitCount, 20);
        var count = Mathf.Clamp(int.Parse(mProNumText.text), 0, maxNum);
        mProNumText.text = count.ToString();
        mProItemNum.text = useNum + "/" + count.ToString();

        if (count == 0)
        {
            mSuccess.text = string.Format("{0}[color=#628D3E]{1}%[/color]", _successStr, (SuccessRate / 100));
        }
        else
        {
            mSuccess.text = string.Format("{0}[color=#628D3E]{1}%({2}%)[/color]", _successStr, (SuccessRate / 100), count * 5);
        }
    }
    private GGroup mGroup;
    private GImage mCostImg;
    private uint _selObjId;

    public void OnClickLeftEquip(object selObjId = null)
    {
        // The event payload is unboxed straight to uint, so the event must carry the object id.
        this._selObjId = (uint)selObjId;
		InitProperData();
		UpdateUI();
	}
    #region  外部回调接口
    public override void OnAddUIListener()
    {
        // Registered in OnAddUIListener and removed in OnRemoveUIListener with the same handlers,
        // so the two stay paired.
        AddListener(UIEventType.ClickGoldEquipItem, OnClickLeftEquip);
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ClickGoldEquipItem, OnClickLeftEquip);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }
    private GButton _goEvolve;
    private Controller _ctunLock;
    CommonItemCom needComItem;
    CommonItemCom proComItem;
    private GComponent costvalue;
    private GTextField _grade;
    #endregion



}

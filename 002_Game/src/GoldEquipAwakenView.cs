/*
 * Shows the awaken (star upgrade) page for one selected gold equipment piece: the current and next
 * star, the stats each star gives, the material and gold cost, which stars still unlock
 * attributes, base attribute progress bars and the grade's illusion level. OnShow or
 * OnClickLeftEquip sets _selObjId, InitProperData loads mPropertyData, and UpdateUI looks up the
 * current and next awaken rows and sets numItems on each list. Each list renderer then reads its
 * row from costDatas, tipDatas, mPropDataList or mBasePropDataList by index. UpdateUI sets
 * mEquipPos, and SetPropData and the awaken button use that value, so UpdateUI must run before
 * either. The awaken button checks the star cap, gold and materials, may ask for confirmation, and
 * then sends the awaken request.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class GoldEquipAwakenView : UISubViewBase
{
    /// <summary>
    /// One row of the top stat list, holding current and next-star values already formatted as
    /// display text; SetPropData fills it and OnRenderPropTopItem reads it.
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
    /// One row of the bottom progress list, holding raw integers: propNow is the value at the
    /// attribute's current level and propNext the value at its maximum level, so the bar shows
    /// progress toward the cap.
    /// </summary>
    public class AwakePropData
    {
        public int propCode { get; set; }
        public string propName { get; set; }
        public int propNow { get; set; }
        public int propNext { get; set; }
    }

    public enum EquipType
    {
        Equip = 1,
        Bag = 2,
    }

    int mEquipPos; //装备所在位置
    /// <summary>
    /// Star counts that unlock an attribute and are still above the current awaken star; UpdateUI
    /// rebuilds this list and OnRenderTipItem displays it.
    /// </summary>
    private List<int> tipDatas = new List<int>();
    /// <summary>
    /// Material entries in "itemId:count" form, taken from the next star's ExpendMat with empty
    /// pieces dropped.
    /// </summary>
    private List<string> costDatas = new List<string>();
    private List<PropData> mPropDataList = new List<PropData>();
    private List<AwakePropData> mBasePropDataList = new List<AwakePropData>();

    private readonly Dictionary<int, int> mSubByTheMain = new Dictionary<int, int>
    {
    };

    private GGroup _awaken;
    private GGroup mNoEquipTips;
    private GTextField mMaxTips;
    private GTextField mNowequipname;
    private GTextField mNeedMoney;
    private GTextField mNowlevel;
    private GTextField mNextlevel;
    private GTextField mTipBottom;
    private GTextField mIllusionLevel;

    private GComponent costvalue;
    private GComponent mNowequip;

    private Controller _cEvolve;

    private GList mGList;
    private GList mStarList;
    private GList mPropListTop;
    private GList mPropListBottom;
    private GList mTipList;
    /// <summary>
    /// Data of the selected equipment; when it is null, UpdateUI shows the no-equipment tip and the
    /// click handlers return early.
    /// </summary>
    private ItemPropertyData mPropertyData;

    private Dictionary<int, int> mEquipProp;
    private Dictionary<int, int> mEquipPropNext;
    private Dictionary<int, int> mBaseProp;
    private GButton mEquipAwakenBtn;
    private GButton mIllusionBtn;
    GTextField _grade;
    GTextField _gradeVal;
    private GImage mCostImg;
    private Controller leveltipMax;
    Controller _ctShowReView;

    AwakenSheetCom _awakenSheetCom;

    /// <summary>
    /// Object id of the selected equipment, read from GoldEquipFeedView on show or set by the
    /// left-list click event.
    /// </summary>
    private uint _selObjId;

    /// <summary>
    /// Looks up every widget once and binds the list renderers; list contents are filled later when
    /// UpdateUI sets numItems. Clicking the cost icon shows the gold coin item tip.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _awaken = view.GetChild("awaken").asGroup;
        mMaxTips = view.GetChild("MaxTips").asTextField;
        mMaxTips.visible = false;
        mNoEquipTips = view.GetChild("NoEquipTips").asGroup;
        mNoEquipTips.visible = false;
        var right = view.GetChild("rightprop").asCom;
        mNowequipname = right.GetChild("nowequipname").asTextField;
        mNowequip = right.GetChild("nowequipicon").asCom;
        _cEvolve = view.GetController("cEvolve");
        var levelTip = right.GetChild("leveltip").asCom;
        mNowlevel = levelTip.GetChild("nowlevel").asTextField;
        mNextlevel = levelTip.GetChild("nextlevel").asTextField;
        leveltipMax = levelTip.GetController("cMax");

        _awakenSheetCom = view.GetChild("sheetCom") as AwakenSheetCom;
        _ctShowReView = view.GetController("ctShowReView");
        _ctShowReView.onChanged.Add(OnCtShowReViewChange);

        costvalue = right.GetChild("costvalue").asCom;
        mNeedMoney = costvalue.GetChild("needmoney").asTextField;
        mCostImg = costvalue.GetChild("n54").asImage;
        mCostImg.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.GoldCoin);
        });
        mGList = costvalue.GetChild("costList").asList;
        mGList.itemRenderer = OnGListItemRender;
        mStarList = right.GetChild("starList").asList;
        mStarList.itemRenderer = OnRenderStarItem;
        mPropListTop = right.GetChild("proplist1").asList;
        mPropListTop.itemRenderer = OnRenderPropTopItem;
        mPropListBottom = right.GetChild("proplist2").asList;
        mPropListBottom.itemRenderer = OnRenderPropBottomItem;
        mTipList = right.GetChild("tipList").asList;
        mTipList.itemRenderer = OnRenderTipItem;
        mEquipAwakenBtn = right.GetChild("yes").asButton;
        mEquipAwakenBtn.onClick.Add(OnClickEquipBtn);
        mIllusionBtn = view.GetChild("resonanceBtn").asButton;
        mIllusionBtn.onClick.Add(OnClickIllusionBtn);
        mIllusionLevel = mIllusionBtn.GetChild("resonanceNum").asTextField;
        _grade = view.GetChild("grade").asTextField;
        _gradeVal = view.GetChild("gradeVal").asTextField;
        mEquipAwakenBtn.GetChild("title").asTextField.text = LanguageManager.Get("GoldEquipUI_5");
        mTipBottom = right.GetChild("tipBottom").asTextField;
    }

    /// <summary>
    /// Fills the sheet only when the review controller leaves page 0 and the selected equipment has
    /// a meta, passing hero job, equipment grade and equipment slot.
    /// </summary>
    void OnCtShowReViewChange(EventContext context)
    {
        if (_ctShowReView.selectedIndex == 0)
            return;

        if (mPropertyData == null)
        {
            return;
        }

        ItemEquipMeta equipMeta = mPropertyData.GetEquipMeta();

        if (equipMeta == null)
        {
            return;
        }

        _awakenSheetCom.SetData((int)Singleton<HeroModel>.Instance.GetJob(true), equipMeta.Grade, (int)equipMeta.EquipPos);
    }

    /// <summary>
    /// Opens the illusion panel and passes the selected equipment's grade as its parameter.
    /// </summary>
    private void OnClickIllusionBtn(EventContext context)
    {
        if (mPropertyData == null)
        {
            return;
        }

        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.AwakenIllusionView, 0, true,
            mPropertyData.GetEquipMeta().Grade);
    }

    /// <summary>
    /// Parses one "itemId:count" entry; "1001:5" gives id 1001 and count 5. If 5 or more are owned,
    /// the count uses the DragonEquipTips5 format, otherwise DragonEquipTips6. Clicking the item
    /// shows its tip.
    /// </summary>
    void OnGListItemRender(int index, GObject item)
    {
        var com = (CommonItemCom)item;
        int itemId = int.Parse(this.costDatas[index].Split(":")[0]);
        int itemNum = int.Parse(this.costDatas[index].Split(":")[1]);
        com.SetData(itemId, itemNum, false, true, false);
        com.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);
        });

        //数量
        int ownNum = (int)Singleton<ItemModel>.Instance.GetItemCount(itemId);
        if (ownNum >= itemNum)
        {
            com.SetCountText(string.Format(LanguageManager.Get("DragonEquipTips5"), ownNum, itemNum));
        }
        else
        {
            com.SetCountText(string.Format(LanguageManager.Get("DragonEquipTips6"), ownNum, itemNum));
        }
    }

    /// <summary>
    /// Each star item is marked by comparing its index with the current awaken star. Items with an
    /// index up to the star value get text "4" and the rest get "0"; only the item whose index
    /// equals the star gets cAni 1. With star 2, items 0 to 2 get "4" and item 2 is animated.
    /// </summary>
    void OnRenderStarItem(int index, GObject obj)
    {
        if (mPropertyData == null)
        {
            return;
        }

        var com = obj.asCom;
        var starTx = com.GetChild("star").asTextField;
        var starValue = this.mPropertyData.GetAwakenStar();
        starTx.text = index + 1 <= starValue + 1 ? "4" : "0";
        com.GetController("cAni").selectedIndex = index + 1 == starValue + 1 ? 1 : 0;
    }

    void OnRenderPropTopItem(int index, GObject obj)
    {
        var com = obj.asCom;
        var propName = com.GetChild("propname").asTextField;
        var propNowLevel = com.GetChild("propnowlevel").asTextField;
        var propNextLevel = com.GetChild("propnextlevel").asTextField;
        var addnum = com.GetChild("addnum").asTextField;
        var jiantou = com.GetChild("upjiantou").asImage;

        var data = this.mPropDataList[index];
        propName.text = data.propName;
        propNowLevel.text = data.propNow;
        propNextLevel.text = data.propNext;
        addnum.text = data.propAddNum;
        // The up arrow shows only when the next-star value is larger than the current one.
        jiantou.visible = data.isUp;
    }

    /// <summary>
    /// Renders one base attribute bar and colours the name green when GetSaveAwakenAttrTip returns
    /// true for this job, slot and attribute.
    /// </summary>
    void OnRenderPropBottomItem(int index, GObject obj)
    {
        var com = obj.asCom;
        var propName = com.GetChild("propname").asTextField;
        var progressBar = com.GetChild("bar").asProgress;
        var barTitle = progressBar.GetChild("title").asTextField;

        var data = this.mBasePropDataList[index];
        AttributeDisplayMeta attributeMeta =
            Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, data.propCode) as
                AttributeDisplayMeta;
        var job = Singleton<HeroModel>.Instance.GetJob(true);
        ItemEquipMeta itemEquipMeta = this.mPropertyData.GetEquipMeta();
        if (itemEquipMeta != null)
        {
            var equipPos = (int)itemEquipMeta.EquipPos;
            if (Singleton<GoldEquipModel>.Instance.GetSaveAwakenAttrTip((int)job, equipPos, (int)attributeMeta.Attribute))
            {
                propName.text = "[color=#529049]" + data.propName + "[/color]";
            }
            else
            {
                propName.text = data.propName;
            }
        }
        else
        {
            propName.text = data.propName;
        }

        var nowValue = data.propNow;
        // The bar's max is the value at max level, and the current value is clamped so a value
        // above max fills the bar.
        progressBar.max = data.propNext;
        progressBar.value = nowValue >= progressBar.max ? progressBar.max : nowValue;
        // When PercentDisplay is nonzero, stored values are divided by 100 and rounded to two
        // decimals, so 1250 of 3000 shows "12.5/30%".
        if (attributeMeta.PercentDisplay == 0)
        {
            barTitle.text = Singleton<ToolManager>.Instance.GetPropValueById(attributeMeta.Attribute, nowValue) + @"/" +
                            Singleton<ToolManager>.Instance.GetPropValueById(attributeMeta.Attribute,
                                data.propNext);
        }
        else
        {
            barTitle.text = $"{MathF.Round(nowValue * 0.01f, 2)}/{MathF.Round(data.propNext * 0.01f, 2)}%";
        }
    }

    /// <summary>
    /// Shows one locked-star tip, formatting GoldEquipUI_8 with the star count.
    /// </summary>
    void OnRenderTipItem(int index, GObject obj)
    {
        var tip = tipDatas[index];
        var txt = (obj as GComponent).GetChild("label") as GTextField;
        txt.text = LanguageManager.GetFormat("GoldEquipUI_8", tip);
    }

    /// <summary>
    /// 点击装备按钮
    /// </summary>
    private void OnClickEquipBtn()
    {
        if (mPropertyData == null)
        {
            return;
        }

        // Recomputes the current and next awaken rows the same way UpdateUI does and uses
        // mEquipPos from the last UpdateUI. Star 0 looks up the star-1 row, and the next star is
        // clamped to 1..MaxStar. With MaxStar 5 and star 5, the next star stays 5 and the check
        // below returns.
        var job = Singleton<HeroModel>.Instance.GetJob(true);
        var grade = mPropertyData.GetEquipMeta().Grade;
        var star = mPropertyData.GetAwakenStar();

        var nowid = GoldEquipAwakenDao.ConvertId((int)job, grade, star == 0 ? 1 : star, mEquipPos);
        GoldEquipAwakenMeta nowMeta =
            Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, nowid) as GoldEquipAwakenMeta;
        var maxstar = Math.Clamp(mPropertyData.GetAwakenStar() + 1, 1, nowMeta.MaxStar);

        var nextid = GoldEquipAwakenDao.ConvertId((int)job, grade, maxstar, mEquipPos);
        GoldEquipAwakenMeta nextMeta =
            Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, nextid) as GoldEquipAwakenMeta;

        if (star >= nextMeta.MaxStar)
        {
            return;
        }

        // Gold is checked first, then each material; the first shortfall returns with no request
        // sent.
        if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, nextMeta.ExpendMoney))
        {
            return;
        }


        // ExpendMat holds comma-separated "itemId:count" pairs; empty pieces, for example from a
        // trailing comma, are skipped.
        var mats = nextMeta.ExpendMat.Split(",");
        for (int m = 0; m < mats.Length; m++)
        {
            if (!String.IsNullOrEmpty(mats[m]))
            {
                var itemid = Convert.ToInt32(mats[m].Split(":")[0]);
                var itemNum = Convert.ToInt32(mats[m].Split(":")[1]);
                if (!Singleton<ItemModel>.Instance.CheckItemCount(itemid, itemNum))
                {
                    return;
                }
            }
        }

        // The first base attribute whose GetSaveAwakenAttrTip is false shows a confirmation dialog
        // and the method returns without sending. The dialog's confirm callback sends the same
        // request as the code below.
        if (mBasePropDataList != null)
        {
            if (mBasePropDataList.Count > 0)
            {
                for (int i = 0; i < mBasePropDataList.Count; i++)
                {
                    AwakePropData data = mBasePropDataList[i];
                    AttributeDisplayMeta attributeMeta =
                        Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, data.propCode) as
                            AttributeDisplayMeta;
                    ItemEquipMeta itemEquipMeta = this.mPropertyData.GetEquipMeta();
                    if (itemEquipMeta != null)
                    {
                        var equipPos = (int)itemEquipMeta.EquipPos;
                        if (!Singleton<GoldEquipModel>.Instance.GetSaveAwakenAttrTip((int)job, equipPos,
                                (int)attributeMeta.Attribute))
                        {
                            var tips = LanguageManager.Get("GoldEquipUI_48");
                            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), tips, () =>
                            {
                                if (this.mPropertyData.GetEquipPos() > 0)
                                {
                                    Singleton<GoldEquipModule>.Instance.ReqGoldEquipAwaken(grade, 12,
                                        this.mPropertyData.ObjId);
                                }
                                else if (this.mPropertyData.GetEquipPos() == 0)
                                {
                                    Singleton<GoldEquipModule>.Instance.ReqGoldEquipAwaken(grade, 1,
                                        this.mPropertyData.ObjId);
                                }
                            }, null, UIParamTipCheck.CtType.OK_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel,
                                "GoldEquipAwakenAttrNoTip");
                            return;
                        }
                    }
                }
            }
        }

        // The second argument is 12 when GetEquipPos() is positive and 1 when it is zero; a
        // negative position sends no request.
        if (this.mPropertyData.GetEquipPos() > 0)
        {
            Singleton<GoldEquipModule>.Instance.ReqGoldEquipAwaken(grade, 12, this.mPropertyData.ObjId);
        }
        else if (this.mPropertyData.GetEquipPos() == 0)
        {
            Singleton<GoldEquipModule>.Instance.ReqGoldEquipAwaken(grade, 1, this.mPropertyData.ObjId);
        }
    }

    /// <summary>
    /// Reads the selected object id from the GoldEquipFeedView panel, so that panel must be
    /// available, then reloads the data and redraws.
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        var gotequipFeedView = (MonoSingleton<UIMgr>.Instance.GetPanel("GoldEquipFeedView") as GoldEquipFeedView);
        _selObjId = gotequipFeedView.GetSelObjId();
        InitProperData();
        UpdateUI();
    }

    /// <summary>
    /// 储存装备属性数据
    /// </summary>
    public void SetPropData()
    {
        // Needs a non-null mPropertyData and mEquipPos already set by UpdateUI. Each current-star
        // attribute is paired with the next-star value under the same key, so every key in
        // mEquipProp must also exist in mEquipPropNext or the indexer throws.
        mPropDataList.Clear();
        var job = Singleton<HeroModel>.Instance.GetJob(true);
        var grade = mPropertyData.GetEquipMeta().Grade;
        var star = mPropertyData.GetAwakenStar();

        var nowid = GoldEquipAwakenDao.ConvertId((int)job, grade, star == 0 ? 1 : star, mEquipPos);
        GoldEquipAwakenMeta nowMeta =
            Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, nowid) as GoldEquipAwakenMeta;
        var maxstar = Math.Clamp(mPropertyData.GetAwakenStar() + 1, 1, nowMeta.MaxStar);

        var nextid = GoldEquipAwakenDao.ConvertId((int)job, grade, maxstar, mEquipPos);

        mEquipProp = Singleton<GoldEquipModel>.Instance.GetAwakenPropList(nowid, star);
        mEquipPropNext = Singleton<GoldEquipModel>.Instance.GetAwakenPropList(nextid, maxstar);
        foreach (var d in mEquipProp)
        {
            var data = new PropData();
            AttributeDisplayMeta attributeMeta =
                Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, d.Key) as
                    AttributeDisplayMeta;
            data.propName = attributeMeta.Display;
            data.propNow = Singleton<ToolManager>.Instance.GetPropValueById(attributeMeta.Attribute, d.Value);
            var nextV = mEquipPropNext[d.Key];
            data.propNext = Singleton<ToolManager>.Instance.GetPropValueById(attributeMeta.Attribute, nextV);
            // The added number is the raw difference, not a formatted value: 100 to 150 gives
            // "(+50)" with the arrow shown, and equal values give "(+0)" with the arrow hidden.
            data.propAddNum = "(+" + (nextV - d.Value) + ")";
            data.isUp = nextV - d.Value > 0;

            if (!mSubByTheMain.ContainsKey(d.Key))
            {
                mPropDataList.Add(data);
            }
            else
            {
                AttributeDisplayMeta attributedMeta =
                    Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, mSubByTheMain[d.Key]) as
                        AttributeDisplayMeta;
                data.propName = attributedMeta.Display;
                data.propNow = d.Value.ToString();
                mPropDataList.Add(data);
                break;
            }
        }

        mBasePropDataList.Clear();
        // Each entry maps a key to its current level. A row is looked up by ConvertId(1, grade,
        // key, level) and again at that row's LvMax, and their "type:value" Attribute strings give
        // the attribute type, the current value and the max value.
        mBaseProp = mPropertyData.GetGoldEquipAwakenAttrData();
        foreach (var d in mBaseProp)
        {
            var id = GoldEquipAttributeDatabaseDao.ConvertId(1, grade, d.Key, d.Value);
            GoldEquipAttributeDatabaseMeta nMeta =
                Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, id) as
                    GoldEquipAttributeDatabaseMeta;

            var maxid = GoldEquipAttributeDatabaseDao.ConvertId(1, grade, d.Key, nMeta.LvMax);
            GoldEquipAttributeDatabaseMeta maxMeta =
                Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, maxid) as
                    GoldEquipAttributeDatabaseMeta;

            var nAttrList = nMeta.Attribute.Split(":");
            var maxAttrList = maxMeta.Attribute.Split(":");
            var type = int.Parse(nAttrList[0]);
            var nnum = int.Parse(nAttrList[1]);
            var maxnum = int.Parse(maxAttrList[1]);

            var data = new AwakePropData();
            AttributeDisplayMeta attributeMeta =
                Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, type) as
                    AttributeDisplayMeta;
            data.propCode = type;
            data.propName = attributeMeta.Display;
            data.propNow = nnum;
            data.propNext = maxnum;

            if (!mSubByTheMain.ContainsKey(d.Key))
            {
                mBasePropDataList.Add(data);
            }
            else
            {
                AttributeDisplayMeta mainMeta =
                    Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, mSubByTheMain[type]) as
                        AttributeDisplayMeta;
                data.propCode = type;
                data.propName = mainMeta.Display;
                data.propNow = nnum;
                data.propNext = maxnum;
                mBasePropDataList.Add(data);
                break;
            }
        }
    }

    /// <summary>
    /// Resets the review controller to page 0 before reloading, so a new selection starts on the
    /// main page; the loaded data may be null.
    /// </summary>
    private void InitProperData()
    {
        _ctShowReView.selectedIndex = 0;
        mPropertyData = Singleton<GoldEquipModel>.Instance.GetEquipDataByObjId(this._selObjId);
    }

    public void UpdateUI(object parm = null)
    {
        if (this.mPropertyData == null)
        {
            this.mNoEquipTips.visible = true;
            this.mNoEquipTips.text = LanguageManager.Get("GoldEquipUI_6");
            this._awaken.visible = false;
            return;
        }

        this.mNoEquipTips.visible = false;
        this._awaken.visible = true;

        var equipMeta = this.mPropertyData.GetEquipMeta();
        // Set first because SetPropData and the awaken button build their awaken row ids from it.
        mEquipPos = (int)equipMeta.EquipPos;
        var job = Singleton<HeroModel>.Instance.GetJob(true);
        var grade = this.mPropertyData.GetEquipMeta().Grade;
        var star = this.mPropertyData.GetAwakenStar();

        var nowid = GoldEquipAwakenDao.ConvertId((int)job, grade, star == 0 ? 1 : star, mEquipPos);
        GoldEquipAwakenMeta nowMeta =
            Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, nowid) as GoldEquipAwakenMeta;
        var maxstar = Math.Clamp(this.mPropertyData.GetAwakenStar() + 1, 1, nowMeta.MaxStar);

        var nextid = GoldEquipAwakenDao.ConvertId((int)job, grade, maxstar, mEquipPos);
        GoldEquipAwakenMeta nextMeta =
            Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, nextid) as GoldEquipAwakenMeta;

        // Max is reached when the star is at least MaxStar; for example MaxStar 5 and star 5 hides
        // the cost, bottom tip and button and shows the max tip.
        var isMax = star >= nextMeta.MaxStar;
        this.mMaxTips.visible = isMax;
        this.costvalue.visible = !isMax;
        this.mTipBottom.visible = !isMax;
        this.mEquipAwakenBtn.visible = !isMax;

        var nowEquipCom = this.mNowequip as CommonEquipCom;
        this.mNowequipname.text = equipMeta.Name;
        nowEquipCom.SetData(mPropertyData, ItemEquipTipSource.Preview);

        this.costDatas.Clear();
        var mats = nextMeta.ExpendMat.Split(",");
        for (int m = 0; m < mats.Length; m++)
        {
            if (!String.IsNullOrEmpty(mats[m]))
            {
                this.costDatas.Add(mats[m]);
            }
        }

        this.mGList.numItems = this.costDatas.Count;
        // One star item is created per possible star, and OnRenderStarItem marks them from the
        // current star.
        this.mStarList.numItems = nextMeta.MaxStar;

        this.tipDatas.Clear();
        // For each star 1..MaxStar, asks which star unlocks an attribute and keeps positive
        // answers above the current star. At star 2, answers 3, 0 and 5 list 3 and 5; if two stars
        // return the same value, it is listed twice.
        for (int i = 0; i < nextMeta.MaxStar; i++)
        {
            var tip = Singleton<GoldEquipModel>.Instance.GetUnlockAttributeStar(
                GoldEquipAwakenDao.ConvertId((int)job, grade, i + 1, mEquipPos));
            if (tip > 0 && this.mPropertyData.GetAwakenStar() < tip)
            {
                this.tipDatas.Add(tip);
            }
        }

        this.mTipList.numItems = this.tipDatas.Count;

        mTipList.ResizeToFit();

        this.mNeedMoney.text = nextMeta.ExpendMoney.ToString();
        this.mNowlevel.text = this.mPropertyData.GetAwakenStar().ToString();
        if (isMax)
        {
            this.leveltipMax.selectedIndex = 1;
            this.mNextlevel.visible = false;
        }
        else
        {
            this.leveltipMax.selectedIndex = 0;
            this.mNextlevel.visible = true;
            // Gives the same value as maxstar above, computed with Unity's Mathf.
            this.mNextlevel.text = Mathf.Clamp(this.mPropertyData.GetAwakenStar() + 1, 1, nextMeta.MaxStar).ToString();
        }

        // Must run before the two prop lists get their numItems, because their renderers read
        // mPropDataList and mBasePropDataList by index.
        SetPropData();

        this.mPropListTop.numItems = this.mPropDataList.Count;

        this.mPropListBottom.numItems = this.mBasePropDataList.Count;

        // Sizes the bottom list to fit at most four items.
        mPropListBottom.ResizeToFit(4);

        this.mTipBottom.text = LanguageManager.GetFormat("GoldEquipUI_7", nextMeta.GetIllusion);
        this.mIllusionLevel.text = Singleton<GoldEquipModel>.Instance.GetIllusionLevel(grade).ToString();
        this._grade.text = LanguageManager.GetFormat("GoldEquipUI_41",
            LanguageManager.Get(string.Format("Global_Numb_{0}", grade)));

        // Illusion level 0 uses the level-1 row, and the next level is clamped to LvMax. _gradeVal
        // shows the grade's current illusion value against the next layer's requirement.
        var illusionlv = Singleton<GoldEquipModel>.Instance.GetIllusionLevel(grade);
        var illusionId = GoldEquipIllusionDao.ConvertId((int)job, grade, illusionlv == 0 ? 1 : illusionlv);
        GoldEquipIllusionMeta lastlayerMeta =
            Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, illusionId) as GoldEquipIllusionMeta;
        var nextIllusionlv = Math.Clamp(illusionlv + 1, 1, lastlayerMeta.LvMax);
        var nextIllusionId = GoldEquipIllusionDao.ConvertId((int)job, grade, nextIllusionlv);
        GoldEquipIllusionMeta nextlayerMeta =
            Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, nextIllusionId) as
                GoldEquipIllusionMeta;
        this._gradeVal.text = Singleton<ToolManager>.Instance.GetCostStr(
            Singleton<GoldEquipModel>.Instance.GetIllusionValue(grade),
            nextlayerMeta.GetIllusion, false);

        // The red point shows when the illusion value meets the next layer's requirement and the
        // level is still below LvMax.
        Singleton<RedManager>.Instance.SetBtnRedPointState(this.mIllusionBtn,
            Singleton<GoldEquipModel>.Instance.GetIllusionValue(grade) >= nextlayerMeta.GetIllusion &&
            Singleton<GoldEquipModel>.Instance.GetIllusionLevel(grade) < nextlayerMeta.LvMax);
    }

    /// <summary>
    /// Only re-renders the bottom rows so the name colours match the changed tip state;
    /// mBasePropDataList itself is not rebuilt.
    /// </summary>
    void OnGoldEquiqAwakenLockTipAttrChange(object obj)
    {
        this.mPropListBottom.numItems = this.mBasePropDataList.Count;
    }

    /// <summary>
    /// param must be a boxed uint, otherwise the cast throws.
    /// </summary>
    public void OnClickLeftEquip(object param)
    {
        this._selObjId = (uint)param;
        InitProperData();
        UpdateUI();
    }

    /// <summary>
    /// UpdateUI serves as the handler for illusion upgrades and bag changes; OnRemoveUIListener
    /// must remove the same handler pairs.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ClickGoldEquipAwakenItem, OnClickLeftEquip);
        AddListener(UIEventType.GoldEquipIllusionUpgrade, UpdateUI);
        AddListener(UIEventType.OnBagChange, UpdateUI);
        AddListener(UIEventType.GoldEquiqAwakenLockTipAttrChange, OnGoldEquiqAwakenLockTipAttrChange);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ClickGoldEquipAwakenItem, OnClickLeftEquip);
        RemoveListener(UIEventType.GoldEquipIllusionUpgrade, UpdateUI);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
        RemoveListener(UIEventType.GoldEquiqAwakenLockTipAttrChange, OnGoldEquiqAwakenLockTipAttrChange);
    }
}

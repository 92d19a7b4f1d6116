/*
 * Drives the equipment strengthening sub-panel: it shows the selected item's current and next
 * strengthen level, the required material, gold and optional extra material, the success rate, and
 * a property comparison, then sends a strengthen request. OnShow and equipment clicks call
 * InitProperData, which picks the selected equipment from EquipStrengthModel and builds the
 * resonance groups; UpdateUI then fills every widget from the next-level EquipStrengthenMeta row.
 * The extra-material counter text mProNumText is shared state: the plus and minus buttons change
 * it, UpdateUI clamps it, and the strengthen button sends it. Resonance groups are drawn by two
 * nested list renderers that share currentData.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class EquipSubStrengtingView : UISubViewBase
{
    private GComponent mQhMaxTips;
    private GTextField mNoEquipTips;
    private GTextField mTips;
    private GTextField mNowequipname;
    private GButton mNowEquipBtn;
    private GComponent mNowequip;
    private GRichTextField mSuccess;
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
    /// <summary>
    /// Equipment currently shown; null when the strengthen list is empty, and every display path
    /// checks this before using it.
    /// </summary>
    private ItemPropertyData mPropertyData;
    /// <summary>
    /// Attribute id to value at the current strengthen level; mEquipPropNext holds the next level's
    /// values, or the same dictionary once the level is at its maximum.
    /// </summary>
    private Dictionary<int, int> mEquipProp;
    private Dictionary<int, int> mEquipPropNext;
    /// <summary>
    /// Item ids of the required and the optional extra material; both stay 0 until UpdateUI runs,
    /// and the tip click handlers ignore 0.
    /// </summary>
    private int needMatId;
    private int addMatId;
    private GComponent mResonanceTips;
    private GTextField mResonanceLevel;
    private GTextField mResonanceLevelSeg;
    private GTextField mResonanceNum;
    private GButton mResonanceBtn;
    private GList mResonanceList;
    /// <summary>
    /// One inner list per resonance group; each inner list becomes one row of mResonanceList.
    /// </summary>
    private List<List<EquipStrengthView.ResonanceData>> mResonanceDatas;

    private GTextField mStrengthTips;

    private GButton mEquipStrengthBtn;



    /// <summary>
    /// Group being drawn by OnRenderResonanceItem, read by OnRenderAttrItem for its nested rows.
    /// </summary>
    private List<EquipStrengthView.ResonanceData> currentData;
    private GGroup mGroup;
    private GImage mCostImg;
    private CommonItemCom needComItem;
    private CommonItemCom proComItem;
    private GComponent costvalue;

    /// <summary>
    /// Caches every child widget once and wires the click handlers; the extra-material counter
    /// starts at "0", and the three tip panels start hidden until UpdateUI decides what to show.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        mGroup = view.GetChild("strength").asGroup;
        mQhMaxTips = view.GetChild("qhMaxTips").asCom;
        mQhMaxTips.visible = false;
        mNoEquipTips = view.GetChild("NoEquipTips").asTextField;
        mNoEquipTips.visible = false;
        mTips = view.GetChild("tips").asTextField;
        mTips.visible = false;

        var rightProp = view.GetChild("rightprop").asCom;
        mNowequipname = rightProp.GetChild("nowequipname").asTextField;
        mNowequip = rightProp.GetChild("nowequipicon").asCom;
        costvalue = rightProp.GetChild("costvalue").asCom;
        mSuccess = costvalue.GetChild("success").asRichTextField;
        mCostImg = costvalue.GetChild("n54").asImage;
        mCostImg.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.GoldCoin);
        });

        // The icon tips read needMatId and addMatId when clicked, so they show whatever material
        // the last UpdateUI set.
        var needItem = costvalue.GetChild("needitem").asButton;
        needItem.onClick.Add(() =>
        {
            if (needMatId != 0)
            {
                Singleton<ToolManager>.Instance.ShowItemTip(needMatId);
            }
        });
        mNeedItemIcon = needItem.GetChild("needicon").asLoader;
        needComItem = needItem.GetChild("comItem") as CommonItemCom;
        needComItem.AddClickShowTip();
        mNeedItemNum = needItem.GetChild("num").asTextField;
        var proItem = costvalue.GetChild("proitem").asButton;
        proItem.onClick.Add(() =>
        {
            if (addMatId != 0)
            {
                Singleton<ToolManager>.Instance.ShowItemTip(addMatId);
            }
        });
        mProItemIcon = proItem.GetChild("needicon").asLoader;
        proComItem = proItem.GetChild("comItem") as CommonItemCom;
        proComItem.AddClickShowTip();
        mProItemNum = proItem.GetChild("num").asTextField;
        var proNum = costvalue.GetChild("proadd").asCom;
        proNum.GetChild("jia").asButton.onClick.Add(OnClickAddBtn);
        proNum.GetChild("jian").asButton.onClick.Add(OnClickSubBtn);
        mProNumText = proNum.GetChild("addnum").asTextField;
        mProNumText.text = "0";
        mNeedMoney = costvalue.GetChild("needmoney").asTextField;
        mItemicon = costvalue.GetChild("itemicon").asLoader;
        var leveltips = rightProp.GetChild("leveltip").asCom;
        mNowlevel = leveltips.GetChild("nowlevel").asTextField;
        mNextlevel = leveltips.GetChild("nextlevel").asTextField;
        mStrengthTips = leveltips.GetChild("tips").asTextField;

        mPropList = rightProp.GetChild("proplist").asList;
        mPropList.itemRenderer = OnRenderPropItem;

        mEquipStrengthBtn = rightProp.GetChild("yes").asButton;
        mEquipStrengthBtn.onClick.Add(OnClickEquipBtn);
        mEquipStrengthBtn.GetChild("title").asTextField.text = LanguageManager.Get("EquipStrength");

        InitResonanceTips();


    }

    /// <summary>
    /// Raises the extra-material count by one, only when that material exists and the player owns
    /// at least one. The cap is the smaller of the row's MaxMatNum and 20, and the floor is 1: with
    /// text "3" and MaxMatNum 5 the count becomes 4, and at 5 it stays 5; with MaxMatNum 30 the cap
    /// is 20.
    /// </summary>
    private void OnClickAddBtn()
    {
        if (addMatId != 0)
        {
            int itemCount = (int)Singleton<ItemModel>.Instance.GetItemCount(addMatId);
            // The strengthen row for the next level supplies the limits and the base success rate.
            int nextKey = mPropertyData.GetEquipStrengthNextKey();
            EquipStrengthenMeta next = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, nextKey) as EquipStrengthenMeta;
            int maxNum = Mathf.Min(next.MaxMatNum, 20);
            if (itemCount > 0)
            {
                var rateLabel = LanguageManager.Get("EquipStrengthen_1");
                var baseRate = (next.SuccessRate / 100).ToString() + "%";
                var bonusRate = "";
                var finalNum = Mathf.Clamp(int.Parse(mProNumText.text) + 1, 1, maxNum);
                mProNumText.text = finalNum.ToString();
                mProItemNum.text = itemCount.ToString() + "/" + finalNum.ToString();
                if (int.Parse(mProNumText.text) == 0)
                {
                    bonusRate = "";
                }
                else
                {
                    // Each extra material unit shows as 5% bonus, so 4 units display "(20%)" after
                    // the base rate.
                    bonusRate = "(" + (int.Parse(mProNumText.text) * 5).ToString() + "%)";
                }
                // A SuccessRate of 8000 appears as 80%, so with 4 units the text reads 80%(20%) in
                // the green color tag.
                mSuccess.text = $"{rateLabel}[color=#628D3E]{baseRate}{bonusRate}[/color]";
            }
        }
    }

    /// <summary>
    /// Lowers the extra-material count by one with a floor of 0 and the same cap as the add button,
    /// then rebuilds the success-rate text; at 0 the bracketed bonus is left out.
    /// </summary>
    private void OnClickSubBtn()
    {
        var itemCount = (int)Singleton<ItemModel>.Instance.GetItemCount(addMatId);
        int nextKey = mPropertyData.GetEquipStrengthNextKey();
        EquipStrengthenMeta next = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, nextKey) as EquipStrengthenMeta;
        int maxNum = Mathf.Min(next.MaxMatNum, 20);
        int finalNum = Mathf.Clamp(int.Parse(mProNumText.text) - 1, 0, maxNum);
        mProNumText.text = finalNum.ToString();
        mProItemNum.text = itemCount.ToString() + "/" + finalNum.ToString();
            
        var rateLabel = LanguageManager.Get("EquipStrengthen_1");
        var baseRate = (next.SuccessRate / 100).ToString() + "%";
        var bonusRate = (int.Parse(mProNumText.text) * 5).ToString() + "%";
        if (int.Parse(mProNumText.text) == 0)
        {
            bonusRate = "";
        }
        else
        {
            bonusRate = "(" + (int.Parse(mProNumText.text) * 5).ToString() + "%)";
        }
        mSuccess.text = $"{rateLabel}[color=#628D3E]{baseRate}{bonusRate}[/color]";
    }

    /// <summary>
    /// Wires the resonance popup: the button opens it, a click on its background closes it, and
    /// each row of its list is drawn by OnRenderResonanceItem.
    /// </summary>
    private void InitResonanceTips()
    {
        mResonanceTips = view.GetChild("resonanceTips").asCom;
        mResonanceBtn = view.GetChild("resonanceBtn").asButton;
        mResonanceBtn.onClick.Set(OnClickResonanceBtn);
        mResonanceNum = mResonanceBtn.GetChild("resonanceNum").asTextField;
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
    /// Draws one resonance group. currentData must be assigned before numItems is set on the nested
    /// list, because OnRenderAttrItem reads it while that list draws its rows.
    /// </summary>
    private void OnRenderResonanceItem(int index, GObject obj)
    {
        currentData = mResonanceDatas[index];
        GComponent com = obj.asCom;
        var level = com.GetChild("Level").asTextField;
        var list = com.GetChild("propList").asList;
        list.itemRenderer = OnRenderAttrItem;
        // Each property row is given 34 units of height, so a group of 3 entries starts at 102
        // before ResizeToFit adjusts it.
        list.height = mResonanceDatas[index].Count * 34;
        list.numItems = mResonanceDatas[index].Count;
        list.ResizeToFit();
        int tipsLevel = Singleton<EquipModel>.Instance.GetEquipResonceLevel();
        int tipLevelSeg = Singleton<EquipModel>.Instance.GetEquipResonceLevelSegment();
        // The group's level comes from its first entry; all entries in a group share one
        // ResonanceLevel because they are grouped by a key built from it.
        if (tipsLevel < currentData[0].resonceLevel)
        {
            // A group above the player's resonance level uses the EquipResoncePropColor1 format,
            // which marks it as not reached.
            level.text = string.Format(LanguageManager.Get("EquipResoncePropColor1"), currentData[0].resonceLevel);
        }
        else
        {
            level.text = string.Format(LanguageManager.Get("EquipResoncePropColor"), currentData[0].resonceLevel);
        }
    }

    /// <summary>
    /// Formats one property of the current group. Unreached groups use the EquipResoncePropColor1
    /// format for both name and value; reached groups use EquipResoncePropColor for the name and
    /// EquipResoncePropColor2 for the value.
    /// </summary>
    private void OnRenderAttrItem(int index, GObject obj)
    {
        GComponent com = obj.asCom;
        var name = com.GetChild("propname").asTextField;
        var value = com.GetChild("propvalue").asTextField;
        if (Singleton<EquipModel>.Instance.GetEquipResonceLevel() < currentData[0].resonceLevel)
        {
            name.text = string.Format(LanguageManager.Get("EquipResoncePropColor1"), currentData[index].attrName);
            value.text = string.Format(LanguageManager.Get("EquipResoncePropColor1"), currentData[index].attrVal);
        }
        else
        {
            name.text = string.Format(LanguageManager.Get("EquipResoncePropColor"), currentData[index].attrName);
            value.text = string.Format(LanguageManager.Get("EquipResoncePropColor2"), currentData[index].attrVal);
        }
    }

    /// <summary>
    /// Turns the filtered resonanceMetas into display groups keyed by EquipResonanceDao.ConvertId
    /// of segment and level. Each meta adds one entry per attribute in ResonanceType and one more
    /// for a non-empty SpecialEntryClient.
    /// </summary>
    private List<List<EquipStrengthView.ResonanceData>> GetResonanceDatas()
    {
        List<List<EquipStrengthView.ResonanceData>> list = new List<List<EquipStrengthView.ResonanceData>>();
        Dictionary<int, List<EquipStrengthView.ResonanceData>> dict = new Dictionary<int, List<EquipStrengthView.ResonanceData>>();
        foreach (EquipResonanceMeta item in resonanceMetas)
        {
            int groupKey = EquipResonanceDao.ConvertId(item.LevelSegment, item.ResonanceLevel);
            if (!dict.ContainsKey(groupKey))
            {
                dict.Add(groupKey, new List<EquipStrengthView.ResonanceData>());
            }
            if (item.ResonanceType != "")
            {
                // ResonanceType holds pairs separated by "|", each as display id and raw value
                // separated by ":"; for example "101:50|102:30" yields two entries, looked up in
                // AttributeDisplayDB by 101 and 102.
                string[] attrs = item.ResonanceType.Split("|");
                foreach (string attr in attrs)
                {
                    string[] attrParts = attr.Split(":");
                    EquipStrengthView.ResonanceData data = new EquipStrengthView.ResonanceData();
                    data.resonceLevel = item.ResonanceLevel;
                    AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, int.Parse(attrParts[0])) as AttributeDisplayMeta;
                    data.attrName = meta.Display;
                    // The raw number is formatted by GetPropValueById according to the display
                    // row's Attribute.
                    data.attrVal = Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute, int.Parse(attrParts[1]));
                    data.levelSegment = item.LevelSegment;
                    dict[groupKey].Add(data);
                }
            }
            if (item.SpecialEntryClient != "")
            {
                EquipStrengthView.ResonanceData data = new EquipStrengthView.ResonanceData();
                data.resonceLevel = item.ResonanceLevel;
                data.attrName = item.SpecialEntryClient;
                // A special entry is shown by its text alone, with an empty value column.
                data.attrVal = "";
                data.levelSegment = item.LevelSegment;
                dict[groupKey].Add(data);
            }
        }
        foreach (var item in dict)
        {
            list.Add(item.Value);
        }
        return list;
    }

    private void OnClickResonanceBtn()
    {
        mResonanceTips.visible = true;
    }

    /// <summary>
    /// Resonance rows kept for the popup, refilled on every InitProperData.
    /// </summary>
    private List<EquipResonanceMeta> resonanceMetas = new List<EquipResonanceMeta>();
    /// <summary>
    /// Picks the selected equipment and rebuilds the resonance data; it must run before UpdateUI
    /// whenever the selection or the player's level segment may have changed.
    /// </summary>
    private void InitProperData()
    {
        if (Singleton<EquipStrengthModel>.Instance.mEquipList.Count > 0)
        {
            var ind = Singleton<EquipStrengthModel>.Instance.mSelectIndex;
            mPropertyData = Singleton<EquipStrengthModel>.Instance.mEquipList[ind];
        }
        else
        {
            mPropertyData = null;
        }

        int currLevel = Singleton<EquipModel>.Instance.GetEquipResonceLevelSegment();
        resonanceMetas.Clear();
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.EquipResonanceDB);
        int count = 0;
        // Walking the table from its end, it keeps at most 9 rows whose LevelSegment does not
        // exceed the player's segment; further matches are counted but not added.
        for (int i = metas.Count - 1; i >= 0; i--)
        {
            EquipResonanceMeta meta = metas[i] as EquipResonanceMeta;
            if (currLevel >= meta.LevelSegment)
            {
                count++;
                if (count <= 9)
                {
                    resonanceMetas.Add(meta);
                }
            }
        }
        // The kept rows are then ordered by ResonanceLevel so the popup lists groups from the
        // lowest level up.
        resonanceMetas.Sort((EquipResonanceMeta a, EquipResonanceMeta b) =>
        {
            return a.ResonanceLevel.CompareTo(b.ResonanceLevel);
        });
        mResonanceDatas = GetResonanceDatas();
    }

    /// <summary>
    /// Showing the page always rebuilds the data before redrawing.
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        InitProperData();
        UpdateUI();
    }
    /// <summary>
    /// Maps an attribute id to another AttributeDisplay id; a property whose id is present is shown
    /// under the mapped name.
    /// </summary>
    readonly Dictionary<int, int> mSubByTheMain = new Dictionary<int, int>();
    private List<PropData> mPropDataList = new List<PropData>();
    /// <summary>
    /// Copies one prepared PropData row into the property list cell; the arrow image is shown only
    /// for properties that grow at the next level.
    /// </summary>
    private void OnRenderPropItem(int index, GObject obj)
    {
        GComponent com = obj.asCom;
        var name = com.GetChild("propname").asTextField;
        var now = com.GetChild("propnowlevel").asTextField;
        var next = com.GetChild("propnextlevel").asTextField;
        var add = com.GetChild("addnum").asTextField;
        var jiantou = com.GetChild("upjiantou").asImage;
        var data = mPropDataList[index];
        name.text = data.propName;
        now.text = data.propNow;
        next.text = data.propNext;
        add.text = data.propAddNum;
        jiantou.visible = data.isUp;
    }

    /// <summary>
    /// Preformatted texts for one row of the property comparison list.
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
    /// Sends a strengthen request after local checks: the ExpendMat material ("id:count"), the
    /// ExpendMoney gold and the level cap, in that order; the first failing check ends the click.
    /// The request carries the equipment's ObjId and the current extra-material count.
    /// </summary>
    private void OnClickEquipBtn()
    {
        if (mPropertyData == null)
        {
            return;
        }

        int nextKey = mPropertyData.GetEquipStrengthNextKey();
        EquipStrengthenMeta next = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, nextKey) as EquipStrengthenMeta;
        int matId = int.Parse(next.ExpendMat.Split(":")[0]);
        int matNum = int.Parse(next.ExpendMat.Split(":")[1]);
        if (!Singleton<ItemModel>.Instance.CheckItemCount(matId, matNum))
        {
            return;
        }
        if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, next.ExpendMoney))
        {
            return;
        }
        // Reaching Max shows the EquipUpgradeMax line tip instead of sending.
        if (mPropertyData.GetEquipStrengthenLv() >= next.Max)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipUpgradeMax"));
            return;
        }
        Singleton<EquipStrengthModule>.Instance.ReqEquipStrengthen((int)mPropertyData.ObjId, int.Parse(mProNumText.text));
    }

    /// <summary>
    /// Builds mPropDataList from the current and next property dictionaries; it expects
    /// mPropertyData to be non-null, so it is only called from UpdateUI after that check. Every key
    /// of the current dictionary is read from the next one.
    /// </summary>
    public void SetPropData()
    {
        mPropDataList.Clear();
        mEquipProp = Singleton<EquipStrengthModel>.Instance.GetStrengthenPropDict(mPropertyData, false);
        // At the strengthen cap the next values equal the current ones, so every row shows "(+0)"
        // and no arrow.
        if (mPropertyData.GetEquipStrengthenLv() >= mPropertyData.GetEquipMeta().StrengthenLevelMax)
        {
            mEquipPropNext = mEquipProp;
        }
        else
        {
            mEquipPropNext = Singleton<EquipStrengthModel>.Instance.GetStrengthenPropDict(mPropertyData, true);
        }

        foreach (var item in mEquipProp)
        {
            var data = new PropData();
            var attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, item.Key) as AttributeDisplayMeta;
            data.propName = attrMeta.Display;
            data.propNow = Singleton<ToolManager>.Instance.GetPropValueById(attrMeta.Attribute, item.Value);
            int value = mEquipPropNext[item.Key];
            data.propNext = Singleton<ToolManager>.Instance.GetPropValueById(attrMeta.Attribute, value);
            // For a current value of 100 and a next value of 120 the row shows "(+20)" and the
            // arrow.
            data.propAddNum = "(+" + (value - item.Value).ToString() + ")";
            data.isUp = value - item.Value > 0;
            if (!mSubByTheMain.ContainsKey(item.Key))
            {
                mPropDataList.Add(data);
            }
            else
            {
                var mappedAttrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, mSubByTheMain[item.Key]) as AttributeDisplayMeta;
                data.propName = mappedAttrMeta.Display;
                data.propNow = item.Value.ToString();
                mPropDataList.Add(data);
                break;
            }
            
        }
    }

    /// <summary>
    /// Refreshes the whole panel from mPropertyData and the next-level row; it also handles the
    /// EquipStrength and OnBagChange events, so it must not depend on the selection having changed.
    /// </summary>
    public void UpdateUI(object parm = null)
    {
        // With no equipment the main group is hidden and the EquipNoStrength message is shown
        // instead.
        if (mPropertyData == null)
        {
            mGroup.visible = false;
            mNoEquipTips.visible = true;
            mNoEquipTips.text = LanguageManager.Get("EquipNoStrength");
            return;
        }

        int nextKey = mPropertyData.GetEquipStrengthNextKey();
        // Equipment with StrengthenLevelMax 0 cannot be strengthened, so only the StrengthNo
        // message is shown.
        if (mPropertyData.GetEquipMeta().StrengthenLevelMax == 0)
        {
            mGroup.visible = false;
            mNoEquipTips.visible = true;
            mNoEquipTips.text = LanguageManager.Get("StrengthNo");
            return;
        }
        EquipStrengthenMeta next = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, nextKey) as EquipStrengthenMeta;
        // At the cap the max tip replaces the cost panel; the two visibility checks use the same
        // comparison so exactly one of them is shown.
        mQhMaxTips.visible = mPropertyData.GetEquipStrengthenLv() >= next.Max;
        mNoEquipTips.visible = false;
        costvalue.visible = mPropertyData.GetEquipStrengthenLv() < next.Max;
        var itemMeta = mPropertyData.GetEquipMeta();

        mNowequipname.text = itemMeta.Name;
        (mNowequip as CommonEquipCom).SetData(mPropertyData, ItemEquipTipSource.Preview, true);
        var rateLabel = LanguageManager.Get("EquipStrengthen_1");
        var baseRate = (next.SuccessRate / 100).ToString() + "%";
        var bonusRate = "";
        var maxNum = Mathf.Min(next.MaxMatNum, 20);
        // The kept counter is clamped to the new row's limit, since the next level can allow fewer
        // units: a count of 8 becomes 5 when MaxMatNum drops to 5.
        var finalConsumeNum = Mathf.Clamp(int.Parse(mProNumText.text), 0, maxNum);
        mProNumText.text = finalConsumeNum.ToString();
        if (int.Parse(mProNumText.text) == 0)
        {
            bonusRate = "";
        }
        else
        {
            bonusRate = "(" + (int.Parse(mProNumText.text) * 5).ToString() + "%)";
        }

        mSuccess.text = $"{rateLabel}[color=#628D3E]{baseRate}{bonusRate}[/color]";
        // ExpendMat is parsed as "id:count"; the id also feeds the required-material tip through
        // needMatId.
        var matid = int.Parse(next.ExpendMat.Split(":")[0]);
        needMatId = matid;
        var matNum = int.Parse(next.ExpendMat.Split(":")[1]);
        mNeedItemIcon.icon = Singleton<ItemModel>.Instance.GetItemImageById(matid);
        needComItem.SetData(matid, -1, false);
        mNeedItemNum.text = Singleton<ItemModel>.Instance.GetItemCount(matid).ToString() + "/" + matNum.ToString();
        addMatId = next.MatID;
        mProItemIcon.icon = Singleton<ItemModel>.Instance.GetItemImageById(next.MatID);
        // Owned over chosen amount, e.g. 12 owned with 3 chosen shows "12/3".
        mProItemNum.text = Singleton<ItemModel>.Instance.GetItemCount(next.MatID).ToString() + "/" + finalConsumeNum.ToString();
        proComItem.SetData(next.MatID, -1, false);
        mNeedMoney.text = next.ExpendMoney.ToString();
        SetPropData();
        // Setting numItems after SetPropData makes the list redraw from the fresh rows.
        mPropList.numItems = mPropDataList.Count;
        mNowlevel.text = mPropertyData.GetEquipStrengthenLv().ToString();
        if (mPropertyData.GetEquipStrengthenLv() >= next.Max)
        {
            mNextlevel.visible = false;
            mEquipStrengthBtn.visible = false;
            mStrengthTips.visible = false;
        }
        else
        {
            mNextlevel.visible = true;
            // The next level is current plus one kept within 1 to Max; at level 4 with Max 10 it
            // shows 5.
            mNextlevel.text = Mathf.Clamp(mPropertyData.GetEquipStrengthenLv() + 1, 1, next.Max).ToString();
            mEquipStrengthBtn.visible = true;
            // The extra tip is shown only for rows whose LevelReduce is 0.
            mStrengthTips.visible = next.LevelReduce == 0;
        }


        int resonanceLevel = Singleton<EquipModel>.Instance.GetEquipResonceLevel();
        mResonanceNum.text = resonanceLevel.ToString();
        mResonanceLevel.text = string.Format(LanguageManager.Get("EquipResonceLevel"), resonanceLevel.ToString());
        mResonanceLevelSeg.text = string.Format(LanguageManager.Get("EquipResonceLevel"), Singleton<EquipModel>.Instance.GetEquipResonceLevelSegment());
        // Resonance rows come from mResonanceDatas, which only InitProperData rebuilds.
        mResonanceList.numItems = mResonanceDatas.Count;

        mGroup.visible = true;
        // The resonance button is shown only when EquipStrengthView.mSelectType is 1.
        mResonanceBtn.visible = EquipStrengthView.mSelectType == 1;

    }

    /// <summary>
    /// Handles a click on equipment in the left list by reloading the selection before the redraw.
    /// </summary>
    public void OnClickLeftEquip(object parm = null)
    {
        InitProperData();
        UpdateUI(parm);
    }

    /// <summary>
    /// Clicks reload the selection; strengthen results and bag changes only redraw with the current
    /// one. OnRemoveUIListener removes the same three pairs.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ClickEquipItem, OnClickLeftEquip);
        AddListener(UIEventType.EquipStrength, UpdateUI);
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ClickEquipItem, OnClickLeftEquip);
        RemoveListener(UIEventType.EquipStrength, UpdateUI);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }
}

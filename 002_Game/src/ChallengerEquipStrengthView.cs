/*
 * Drives the strengthen page of the challenger equipment panel. For the equipment selected in the
 * parent ChallengerEquipFeedView, it looks up the strengthen row for the next level, shows the
 * cost, success rate and current and next stats, and sends a strengthen request. OnShow or a
 * ClickChallengerEquipItem event sets _selObjId, InitProperData resolves slot, grade and resonance
 * tiers from it, and UpdateUI then fills the widgets; OnBagChange re-runs UpdateUI so item counts
 * refresh. The add and subtract buttons change the chosen count of extra material kept in
 * mProNumText, which UpdateUI re-clamps and OnClickEquipBtn sends, while resonance tiers render
 * through two nested list renderers that share currentData.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using NetCmd;
using System.Linq;

public class ChallengerEquipStrengthView : UISubViewBase
{
    private GComponent mQhMaxTips;
    private GTextField mNoEquipTips;
    private GTextField mTips;
    private GTextField mNowequipname;
    private List<PropData> mPropDataList = new List<PropData>();
    private List<ChallengerEquipResonanceMeta> resonanceMetas = new List<ChallengerEquipResonanceMeta>();
    private GButton mNowEquipBtn;
    private GComponent mNowequip;
    private GTextField mSuccess;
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
    private ItemPropertyData mPropertyData;
    /// <summary>
    /// Equipment slot taken from the selected item, or ShowEquipPos[0] when nothing is found;
    /// together with _equipGrade it keys every strength level lookup.
    /// </summary>
    private int mEquipPos;
    /// <summary>
    /// Grade of the selected equipment, reset to 1 when none is found; it is part of the strengthen
    /// row id and is compared with the slot's unlock grade.
    /// </summary>
    private int _equipGrade = 1;
    private Dictionary<int, int> mEquipProp;
    private Dictionary<int, int> mEquipPropNext;
    /// <summary>
    /// Item ids of the required and the optional extra material of the current strengthen row, set
    /// by UpdateUI; while still 0 the cost slot click handlers show no tip.
    /// </summary>
    private int needMatId = 0;
    private int addMatId = 0;

    private GComponent mResonanceTips;
    private GTextField mResonanceLevel;
    private GTextField mResonanceLevelSeg;
    private GTextField mResonanceNum;
    private GButton mResonanceBtn;
    private GList mResonanceList;
    /// <summary>
    /// One inner list per resonance tier, each holding that tier's attribute rows; rebuilt by
    /// InitProperData on every selection.
    /// </summary>
    private List<List<EquipStrengthView.ResonanceData>> mResonanceDatas;
    /// <summary>
    /// Maps an attribute key to the attribute id whose display name SetPropData shows in its place;
    /// reaching such a key also ends the stat list.
    /// </summary>
    private readonly Dictionary<int, int> mSubByTheMain = new Dictionary<int, int>();
    private GTextField mStrengthTips;
    private GButton mEquipStrengthBtn;
    /// <summary>
    /// Tier being rendered, set by OnRenderResonanceItem before it sets numItems on the inner list,
    /// so that OnRenderAttrItem, called while numItems is set, reads the same tier.
    /// </summary>
    private List<EquipStrengthView.ResonanceData> currentData;
    private GGroup mGroup;
    private GImage mCostImg;
    private GButton _goEvolve;
    private Controller _ctunLock;
    private CommonItemCom needComItem;
    private CommonItemCom proComItem;
    private GComponent costvalue;
    private GTextField _grade;
    /// <summary>
    /// Object id of the selected equipment; it comes from the feed panel on show or from the click
    /// event payload.
    /// </summary>
    private uint _selObjId;
    /// <summary>
    /// Looks up each widget once and wires the handlers; UpdateUI and the renderers use these
    /// fields without null checks, so this must run before OnShow.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        mGroup = view.GetChild("strength").asGroup;
        mQhMaxTips = view.GetChild("qhMaxTips").asCom;
        // Both tips start hidden; UpdateUI decides which of them shows.
        mQhMaxTips.visible = false;
        mNoEquipTips = view.GetChild("NoEquipTips").asTextField;
        mNoEquipTips.visible = false;
        mTips = view.GetChild("tips").asTextField;
        _grade = view.GetChild("grade").asTextField;

        var rightProp = view.GetChild("rightprop").asCom;

        mNowequipname = rightProp.GetChild("nowequipname").asTextField;
        mNowequip = rightProp.GetChild("nowequipicon").asCom;

        costvalue = rightProp.GetChild("costvalue").asCom;

        _goEvolve = rightProp.GetChild("GoEvolve").asButton;
        _ctunLock = rightProp.GetController("ctunLock");

        mSuccess = costvalue.GetChild("success").asTextField;
        mCostImg = costvalue.GetChild("n54").asImage;
        // onClick.Set replaces earlier handlers, so the gold coin tip is the only action of the
        // cost image.
        mCostImg.onClick.Set(() => { Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.GoldCoin); });

        _goEvolve.onClick.Add(OnGoEvolve);

        var needItem = costvalue.GetChild("needitem").asButton;
        // Shows the required material's tip only once UpdateUI has stored its id.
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
        var proAdd = costvalue.GetChild("proadd").asCom;
        // jia and jian step the chosen extra-material count up and down.
        proAdd.GetChild("jia").asButton.onClick.Add(OnClickAddBtn);
        proAdd.GetChild("jian").asButton.onClick.Add(OnClickSubBtn);
        mProNumText = proAdd.GetChild("addnum").asTextField;
        // The chosen count starts at 0; OnClickAddBtn, OnClickSubBtn, UpdateUI and OnClickEquipBtn
        // all parse this text, which is the only store of that count.
        mProNumText.text = "0";
        mNeedMoney = costvalue.GetChild("needmoney").asTextField;
        mItemicon = costvalue.GetChild("itemicon").asLoader;
        var levelTip = rightProp.GetChild("leveltip").asCom;
        mNowlevel = levelTip.GetChild("nowlevel").asTextField;
        mNextlevel = levelTip.GetChild("nextlevel").asTextField;
        mStrengthTips = levelTip.GetChild("tips").asTextField;
        mPropList = rightProp.GetChild("proplist").asList;
        mPropList.itemRenderer = OnRenderPropItem;
        mEquipStrengthBtn = rightProp.GetChild("yes").asButton;
        mEquipStrengthBtn.onClick.Add(OnClickEquipBtn);
        mEquipStrengthBtn.GetChild("title").asTextField.text = LanguageManager.Get("EquipStrength");
        InitResonanceTips();
    }

    /// <summary>
    /// Switches the parent feed panel's ctPage controller to index 3; does nothing when GetPanel
    /// returns null.
    /// </summary>
    private void OnGoEvolve(EventContext context)
    {
        ChallengerEquipFeedView feedView = UIMgr.Instance.GetPanel(UIDefine.ChallengerEquipFeedView.name)as ChallengerEquipFeedView;
        if (feedView != null)
        {
            feedView.ctPage.selectedIndex = 3;
        }
    }

    /// <summary>
    /// Raises the extra-material count by one and rewrites the owned/chosen text and the success
    /// line. The count is only raised when at least one material is owned; otherwise only the
    /// success line is rebuilt, without a bonus.
    /// </summary>
    private void OnClickAddBtn()
    {
        if (addMatId != 0)
        {
            int count = (int)Singleton<ItemModel>.Instance.GetItemCount(addMatId);
            EnumJob job = Singleton<HeroModel>.Instance.GetJob();
            // Row for the next level: current level plus one, kept within 1..15, so at level 15
            // the row for 15 is used. The same lookup recurs in OnClickSubBtn, OnClickEquipBtn and
            // UpdateUI.
            int level = Math.Clamp(Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) + 1, 1, 15);
            int id = ChallengerEquipStrengthenDao.ConvertId((int)job, _equipGrade, level, mEquipPos);
            ChallengerEquipStrengthenMeta strengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipStrengthenDB, id) as ChallengerEquipStrengthenMeta;

            string successLabel = LanguageManager.Get("ChallengerEquipUI_52");
            // SuccessRate is divided by 100 for display, e.g. 8000 shows as 80%.
            string rate = (strengthenMeta.SuccessRate / 100).ToString() + "%";
            string bonusText = "";
            // The chosen count never exceeds the row's MaxMatNum or 20, whichever is lower; a
            // MaxMatNum of 30 caps it at 20.
            int maxMatNum = Mathf.Min(strengthenMeta.MaxMatNum, 20);
            if (count > 0)
            {
                // From 0 the first press gives 1; with a cap of 4, a press at 4 stays at 4. The
                // cap does not depend on the owned count, so the chosen count can exceed what is
                // owned.
                var chosenNum = Mathf.Clamp(int.Parse(mProNumText.text) + 1, 1, maxMatNum);
                mProNumText.text = chosenNum.ToString();
                mProItemNum.text = count.ToString() + "/" + chosenNum.ToString();
                if (int.Parse(mProNumText.text) == 0)
                {
                    bonusText = "";
                }
                else
                {
                    // Each chosen material adds 5 shown points, e.g. 3 gives (15%).
                    bonusText = "(" + (int.Parse(mProNumText.text) * 5).ToString() + "%)";
                }
            }
            // Label, then base rate and bonus inside one green color tag, e.g. the label followed
            // by 80%(15%).
            mSuccess.text = string.Format("{0}[color=#628D3E]{1}{2}[/color]", successLabel, rate, bonusText);
        }
    }
    /// <summary>
    /// Lowers the extra-material count by one, down to 0, and rebuilds the same texts as
    /// OnClickAddBtn; unlike adding, it runs even when none is owned or addMatId is still 0.
    /// </summary>
    private void OnClickSubBtn()
    {
        int count = (int)Singleton<ItemModel>.Instance.GetItemCount(addMatId);
        EnumJob job = Singleton<HeroModel>.Instance.GetJob();
         int level = Math.Clamp(Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) + 1, 1, 15);
        int id = ChallengerEquipStrengthenDao.ConvertId((int)job, _equipGrade, level, mEquipPos);
        ChallengerEquipStrengthenMeta strengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipStrengthenDB, id) as ChallengerEquipStrengthenMeta;
        int maxMatNum = Mathf.Min(strengthenMeta.MaxMatNum, 20);
        // From 1 this gives 0 and the bonus text is dropped; from 0 it stays at 0.
        var chosenNum = Mathf.Clamp(int.Parse(mProNumText.text) - 1, 0, maxMatNum);
        mProNumText.text = chosenNum.ToString();
        mProItemNum.text = count.ToString() + "/" + chosenNum.ToString();
        string successLabel = LanguageManager.Get("ChallengerEquipUI_52");
        string rate = (strengthenMeta.SuccessRate / 100).ToString() + "%";
        string bonusText = (int.Parse(mProNumText.text) * 5).ToString() + "%";
        if (int.Parse(mProNumText.text) == 0)
        {
            bonusText = "";
        }
        else
        {
            bonusText = "(" + (int.Parse(mProNumText.text) * 5).ToString() + "%)";
        }
        mSuccess.text = string.Format("{0}[color=#628D3E]{1}{2}[/color]", successLabel, rate, bonusText);
    }

    /// <summary>
    /// Wires the resonance popup: the button shows it and clicking its background hides it.
    /// </summary>
    private void InitResonanceTips()
    {
        mResonanceTips = view.GetChild("resonanceTips").asCom;
        mResonanceBtn = view.GetChild("resonanceBtn").asButton;
        mResonanceBtn.onClick.Set(OnClickResonanceBtn);
        mResonanceNum = mResonanceBtn.GetChild("resonanceNum").asTextField;
        mResonanceTips.GetChild("bg").onClick.Add(() => { mResonanceTips.visible = false; });
        mResonanceLevel = mResonanceTips.GetChild("resonanceLevel").asTextField;
        mResonanceLevelSeg = mResonanceTips.GetChild("levelSeg").asTextField;
        mResonanceList = mResonanceTips.GetChild("proplist").asList;
        mResonanceList.itemRenderer = OnRenderResonanceItem;
    }

    /// <summary>
    /// Renders one resonance tier: sizes the inner list at 34 units per attribute row (3 rows give
    /// 102), fills it, then sets the tier title. The title uses the EquipResoncePropColor1 format
    /// when _equipGrade is below the tier's resonance level, otherwise EquipResoncePropColor. It
    /// reads currentData[0], which GetResonanceDatas always provides, since a non-empty
    /// ResonanceType splits into at least one pair.
    /// </summary>
    private void OnRenderResonanceItem(int index, GObject obj)
    {
        currentData = mResonanceDatas[index];
        GComponent item = obj.asCom;
        GTextField levelTxt = item.GetChild("Level").asTextField;
        GList propList = item.GetChild("propList").asList;
        propList.itemRenderer = OnRenderAttrItem;
        propList.height = mResonanceDatas[index].Count * 34;
        propList.numItems = mResonanceDatas[index].Count;
        propList.ResizeToFit();
        if (_equipGrade < currentData[0].resonceLevel)
        {
            levelTxt.text = string.Format(LanguageManager.Get("EquipResoncePropColor1"), currentData[0].resonceLevel);
        }
        else
        {
            levelTxt.text = string.Format(LanguageManager.Get("EquipResoncePropColor"), currentData[0].resonceLevel);
        }

    }

    /// <summary>
    /// Renders one attribute row of currentData. When the model's resonance level is below the
    /// tier's level, name and value use the EquipResoncePropColor1 format; otherwise the name uses
    /// EquipResoncePropColor and the value EquipResoncePropColor2.
    /// </summary>
    private void OnRenderAttrItem(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        GTextField attrNameTxt = item.GetChild("propname").asTextField;
        GTextField attrValueTxt = item.GetChild("propvalue").asTextField;
        if (Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipResonceLevel() < currentData[0].resonceLevel)
        {
            attrNameTxt.text = string.Format(LanguageManager.Get("EquipResoncePropColor1"), currentData[index].attrName);
            attrValueTxt.text = string.Format(LanguageManager.Get("EquipResoncePropColor1"), currentData[index].attrVal);
        }
        else
        {
            attrNameTxt.text = string.Format(LanguageManager.Get("EquipResoncePropColor"), currentData[index].attrName);
            attrValueTxt.text = string.Format(LanguageManager.Get("EquipResoncePropColor2"), currentData[index].attrVal);
        }
    }

    /// <summary>
    /// 获取谐振信息
    /// </summary>
    /// <returns></returns>
    private List<List<EquipStrengthView.ResonanceData>> GetResonanceDatas()
    {
        // Builds one list per resonance tier from resonanceMetas, keeping only rows for the hero's
        // job and the model's resonance grade, and parses each row's ResonanceType as attrId:value
        // pairs separated by '|'.
        List<List<EquipStrengthView.ResonanceData>> tiers = new List<List<EquipStrengthView.ResonanceData>>();
        Dictionary<int, List<EquipStrengthView.ResonanceData>> dict = new Dictionary<int, List<EquipStrengthView.ResonanceData>>();
        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        int equipGrade = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipResonceGrade();
        foreach (var meta in resonanceMetas)
        {
            // Tier key packs job, grade and resonance level: job 2, grade 3, level 4 give 2 + 30 +
            // 4000 = 4032, so rows sharing all three merge into one tier.
            int key = meta.Job + meta.Grade * 10 + meta.ResonanceLevel * 1000;
            // An entry is created under exactly the job, grade and type test used below, so
            // dict[key] at the Add further down always exists. A tier with an empty ResonanceType
            // gets no entry.
            if (!dict.ContainsKey(key) && meta.Job == job && meta.Grade == equipGrade && meta.ResonanceType != "")
            {
                dict.Add(key, new List<EquipStrengthView.ResonanceData>());
            }
            if (meta.Job == job && meta.Grade == equipGrade && meta.ResonanceType != "")
            {
                string[] pairs = meta.ResonanceType.Split("|");
                foreach (var pair in pairs)
                {
                    string[] pairFields = pair.Split(":");
                    EquipStrengthView.ResonanceData resonanceData = new EquipStrengthView.ResonanceData();
                    resonanceData.resonceLevel = meta.ResonanceLevel;
                    // The attribute id selects the display row, which supplies the shown name and
                    // the attribute that GetPropValueById uses to format the raw value.
                    AttributeDisplayMeta attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, int.Parse(pairFields[0])) as AttributeDisplayMeta;
                    resonanceData.attrName = attrMeta.Display;
                    resonanceData.attrVal = Singleton<ToolManager>.Instance.GetPropValueById(attrMeta.Attribute, int.Parse(pairFields[1]));
                    resonanceData.levelSegment = 1;
                    dict[key].Add(resonanceData);
                }
            }
        }
        // Tiers come out in the dictionary's enumeration order; no sort by level is applied.
        foreach (var entry in dict)
        {
            tiers.Add(entry.Value);
        }
        return tiers;
    }

    private void OnClickResonanceBtn()
    {
        mResonanceTips.visible = true;
    }

    /// <summary>
    /// Resolves the selection. When no equipment is found for _selObjId, the slot falls back to the
    /// first shown slot and the grade to 1, and UpdateUI then shows the no-equipment tip. Resonance
    /// rows are reloaded from the database on every call and regrouped into mResonanceDatas.
    /// </summary>
    private void InitProperData()
    {
        mPropertyData = Singleton<ChallengerEquipModel>.Instance.GetEquipDataByObjId(_selObjId);
        if (mPropertyData == null)
        {
            mEquipPos = ChallengerEquipModel.ShowEquipPos[0];
            _equipGrade = 1;
        }
        else
        {
            mEquipPos = (int)mPropertyData.GetEquipPosByMeta();
            _equipGrade = mPropertyData.GetEquipMeta().Grade;
        }
        resonanceMetas.Clear();
        foreach (ChallengerEquipResonanceMeta meta in Singleton<DaoManager>.Instance.QueryAll(DBName.ChallengerEquipResonanceDB))
        {
            resonanceMetas.Add(meta);
        }
        mResonanceDatas = GetResonanceDatas();
    }
    /// <summary>
    /// Takes the selection from the open feed panel, so that panel must exist when this page is
    /// shown; then resolves the data and redraws.
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        ChallengerEquipFeedView feedView = UIMgr.Instance.GetPanel("ChallengerEquipFeedView") as ChallengerEquipFeedView;
        _selObjId = feedView.GetSelObjId();
        InitProperData();
        UpdateUI();

    }


    /// <summary>
    /// Copies one prepared PropData into a stat row; the up arrow shows only when the next value is
    /// larger.
    /// </summary>
    private void OnRenderPropItem(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        GTextField propName = item.GetChild("propname").asTextField;
        GTextField propNowLv = item.GetChild("propnowlevel").asTextField;
        GTextField propNextLv = item.GetChild("propnextlevel").asTextField;
        GTextField addNum = item.GetChild("addnum").asTextField;
        GImage upJiantou = item.GetChild("upjiantou").asImage;
        var data = mPropDataList[index];
        propName.text = data.propName;
        propNowLv.text = data.propNow;
        propNextLv.text = data.propNext;
        addNum.text = data.propAddNum;
        upJiantou.visible = data.isUp;
    }



    /// <summary>
    /// Sends a strengthen request for the current slot and grade with the chosen extra-material
    /// count. It returns early with nothing selected, when the required material or gold is short
    /// of the row's cost, or when the slot has already reached the row's Max, in which case a max
    /// tip is shown.
    /// </summary>
    private void OnClickEquipBtn()
    {
        if (mPropertyData == null) return;
        EnumJob job = Singleton<HeroModel>.Instance.GetJob();
        int level = Math.Clamp(Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) + 1, 1, 15);
        int id = ChallengerEquipStrengthenDao.ConvertId((int)job, _equipGrade, level, mEquipPos);
        ChallengerEquipStrengthenMeta strengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipStrengthenDB, id) as ChallengerEquipStrengthenMeta;
        // ExpendMat holds itemId:count; both parts must be present and numeric.
        int expendMatId = int.Parse(strengthenMeta.ExpendMat.Split(":")[0]);
        int expendNum = int.Parse(strengthenMeta.ExpendMat.Split(":")[1]);

        if (!Singleton<ItemModel>.Instance.CheckItemCount(expendMatId, expendNum)) return;
        if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, strengthenMeta.ExpendMoney)) return;
        if (Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) >= strengthenMeta.Max)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipUpgradeMax"));
            return;
        }
        Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipStrengthen(_equipGrade, mEquipPos, int.Parse(mProNumText.text));
    }

    /// <summary>
    /// Builds the stat rows comparing the current strength level with the next one. Past
    /// StrengthenLevelMax the next values equal the current ones, so each difference is 0 and no
    /// arrow shows; otherwise, e.g., 120 now and 150 next give (+30).
    /// </summary>
    public void SetPropData()
    {
        mPropDataList.Clear();
        int nowLv = Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade);
        int nextLv = nowLv + 1;
        mEquipProp = Singleton<ChallengerEquipModel>.Instance.GetStrengthenPropDict(mPropertyData.GetEquipMeta(), nowLv);

        if (nextLv > mPropertyData.GetEquipMeta().StrengthenLevelMax)
        {
            mEquipPropNext = mEquipProp;
        }
        else
        {
            mEquipPropNext = Singleton<ChallengerEquipModel>.Instance.GetStrengthenPropDict(mPropertyData.GetEquipMeta(), nextLv);
        }
        foreach (var p in mEquipProp)
        {
            PropData propData = new PropData();
            AttributeDisplayMeta attrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, p.Key) as AttributeDisplayMeta;
            propData.propName = attrMeta.Display;
            propData.propNow = Singleton<ToolManager>.Instance.GetPropValueById(attrMeta.Attribute, p.Value);
            // Every key of the current dictionary must also exist in the next one.
            int next = mEquipPropNext[p.Key];
            propData.propNext = Singleton<ToolManager>.Instance.GetPropValueById(attrMeta.Attribute, next);
            propData.propAddNum = "(+" + (next - p.Value).ToString() + ")";
            propData.isUp = (next - p.Value) > 0;
            // A key mapped in mSubByTheMain is shown under the mapped attribute's name with its
            // raw value, and the loop stops there, so entries after it get no row.
            if (!mSubByTheMain.ContainsKey(p.Key))
            {
                mPropDataList.Add(propData);
            }
            else
            {
                AttributeDisplayMeta mainAttrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, mSubByTheMain[p.Key]) as AttributeDisplayMeta;
                propData.propName = mainAttrMeta.Display;
                propData.propNow = p.Value.ToString();
                mPropDataList.Add(propData);
                break;
            }
        }
    }

    /// <summary>
    /// Redraws the page from mPropertyData and the next-level strengthen row. It is also the
    /// OnBagChange handler, which is why item counts and the clamped material count are re-read
    /// each time. With no equipment it only hides the strength group and shows the no-equipment
    /// tip.
    /// </summary>
    public void UpdateUI(object parm = null)
    {
        if (mPropertyData == null)
        {
            mGroup.visible = false;
            mNoEquipTips.visible = true;
            return;
        }
        EnumJob job = Singleton<HeroModel>.Instance.GetJob();
        int level = Math.Clamp(Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) + 1, 1, 15);
        int id = ChallengerEquipStrengthenDao.ConvertId((int)job, _equipGrade, level, mEquipPos);
        
        ChallengerEquipStrengthenMeta strengthenMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipStrengthenDB, id) as ChallengerEquipStrengthenMeta;
        // At or above the row's Max, the max tip replaces the cost block.
        mQhMaxTips.visible = Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) >= strengthenMeta.Max;
        mNoEquipTips.visible = false;
        costvalue.visible = Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) < strengthenMeta.Max;
        CommonEquipCom nowEquipCom = mNowequip as CommonEquipCom;

        // Controller index 0 when the slot's unlock grade reaches this equipment's grade, 1
        // otherwise.
        if(Singleton<ChallengerEquipModel>.Instance.GetGridUnLockGrade(mEquipPos) >= _equipGrade)
        {
            _ctunLock.selectedIndex = 0;
        }
        else
        {
            _ctunLock.selectedIndex = 1;
        }
        if (mPropertyData != null)
        {
            ItemEquipMeta equipMeta = mPropertyData.GetEquipMeta();
            mNowequipname.text = equipMeta.Name;
            nowEquipCom.SetData(mPropertyData, ItemEquipTipSource.Preview,true);
        }
        else
        {
            nowEquipCom.Clear(); nowEquipCom.ShowBG2(false);
            nowEquipCom.SetPosBg(mEquipPos);
            nowEquipCom.SetEquipName(mEquipPos);
            nowEquipCom.SetPosBg(mEquipPos);
        }
        string successLabel = LanguageManager.Get("ChallengerEquipUI_52");
        mEquipStrengthBtn.enabled = mPropertyData != null;
        string rate = (strengthenMeta.SuccessRate / 100).ToString() + "%";
        int maxMatNum = Mathf.Min(strengthenMeta.MaxMatNum, 20);
        // The chosen count is re-clamped for the new row, e.g. 12 chosen and then a row allowing 5
        // gives 5.
        mProNumText.text = Mathf.Clamp(int.Parse(mProNumText.text), 0, maxMatNum).ToString();
        string bonusText = "";
        if (int.Parse(mProNumText.text) == 0)
        {
            bonusText = "";
        }
        else
        {
            bonusText = "(" + (int.Parse(mProNumText.text) * 5).ToString() + "%)";
        }
        mSuccess.text = string.Format("{0}[color=#628D3E]{1}{2}[/color]", successLabel, rate, bonusText);
       
        int expendMatId = int.Parse(strengthenMeta.ExpendMat.Split(":")[0]);
        // Stores the required material id so the cost slot click handler shows this row's item.
        needMatId = expendMatId;
        int expendNum = int.Parse(strengthenMeta.ExpendMat.Split(":")[1]);
        mNeedItemIcon.icon = Singleton<ItemModel>.Instance.GetItemImageById(expendMatId);
        needComItem.SetData(expendMatId, (-1),false,true,false);
        mNeedItemNum.text = Singleton<ItemModel>.Instance.GetItemCount(expendMatId).ToString() + "/" + expendNum.ToString();
        // Stores the extra material id, which the add button and the cost slot click handler read.
        addMatId = strengthenMeta.MatID;
        mProItemIcon.icon = Singleton<ItemModel>.Instance.GetItemImageById(strengthenMeta.MatID);
        // Shows owned/chosen for the extra material, e.g. 7/3.
        mProItemNum.text = Singleton<ItemModel>.Instance.GetItemCount(strengthenMeta.MatID).ToString() + "/" + mProNumText.text;
        proComItem.SetData(strengthenMeta.MatID,(-1),false,true,false);
        mNeedMoney.text = strengthenMeta.ExpendMoney.ToString();
        // SetPropData fills mPropDataList before numItems calls OnRenderPropItem for each row.
        SetPropData();
        mPropList.numItems = mPropDataList.Count;
        mNowlevel.text = Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade).ToString();
        if (Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) >= strengthenMeta.Max)
        {
            mNextlevel.visible = false;
            mEquipStrengthBtn.visible = false;
            mStrengthTips.visible = false;
        }
        else
        {
            mNextlevel.visible = true;
            // Next level shown as current plus one, capped by the row's Max.
            mNextlevel.text = Mathf.Clamp(Singleton<ChallengerEquipModel>.Instance.GetGridStrengthLv(mEquipPos, _equipGrade) + 1, 1, strengthenMeta.Max).ToString();
            mEquipStrengthBtn.visible = true;
            // The strength tip shows only when the row's LevelReduce is 0.
            mStrengthTips.visible = (strengthenMeta.LevelReduce == 0);
        }
        //谐振信息
        int resonanceLevel = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipResonceLevel();
        // The button shows the resonance level, while the popup segment text and _grade show the
        // resonance grade through Global_Numb_ text keys.
        mResonanceNum.text = resonanceLevel.ToString();
        mResonanceLevel.text = string.Format(LanguageManager.Get("EquipResonceLevel"), resonanceLevel.ToString());
        mResonanceLevelSeg.text = LanguageManager.GetFormat("ChallengerEquipUI_41", LanguageManager.Get($"Global_Numb_{Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipResonceGrade()}"));
        mResonanceList.numItems = mResonanceDatas.Count;
        _grade.text= LanguageManager.GetFormat("ChallengerEquipUI_41", LanguageManager.Get($"Global_Numb_{Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipResonceGrade()}"));
        mGroup.visible=true;
        mResonanceBtn.visible = true;
    }

    /// <summary>
    /// Handler for a clicked equipment; the payload must be a boxed uint, since the cast throws on
    /// null or any other type.
    /// </summary>
    public void OnClickLeftEquip(object selObjId = null)
    {
        _selObjId = (uint)selObjId;
        InitProperData();
        UpdateUI();
    }

    /// <summary>
    /// The listeners added here must match those removed in OnRemoveUIListener.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ClickChallengerEquipItem, OnClickLeftEquip);
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ClickChallengerEquipItem, OnClickLeftEquip);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }

    /// <summary>
    /// Display strings for one stat row, filled by SetPropData and read by OnRenderPropItem.
    /// </summary>
    public class PropData
    {
        public string propName { get; set; }
        public string propNow { get; set; }
        public string propNext { get; set; }
        public string propAddNum { get; set; }

        public bool isUp { get; set; }
    }
}

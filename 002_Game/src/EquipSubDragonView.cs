/*
 * Shows the dragon claw upgrade panel for the equip currently selected in EquipStrengthModel:
 * current and next attributes, success rate, material and currency costs, and the level labels.
 * OnShow and the ClickEquipItem event call InitProperData to pick the selected equip. UpdateUI
 * then loads the DragonClawMeta for its item and clamped level, splits its cost strings into
 * itemDatas and moneyDatas, and fills the two lists, whose renderers read those fields and
 * mPropDataList. OnClickEquipBtn reuses the same cost lists and meta to check the bag before
 * sending the level-up request, so UpdateUI must have run for the current equip first. Strengthen,
 * level-up and bag-change events redraw the panel.
 */
using System.Collections.Generic;
using FairyGUI;
using Proto;
using UnityEngine;

public class EquipSubDragonView : UISubViewBase {
    /// <summary>
    /// Row model for one attribute line in mPropList. Every value is a preformatted string except
    /// isUp, which shows or hides the arrow image.
    /// </summary>
    public class PropData {
        public string propName { get; set; }
        public string propNow { get; set; }
        public string propNext { get; set; }
        public string propAddNum { get; set; }
        public bool isUp { get; set; }
    }

    private GComponent mQhMaxTips;
    private GTextField mNoEquipTips, mTips;
    private GTextField mNowequipname;
    private GComponent mNowequip;
    private GRichTextField mSuccess;
    private GTextField mNowlevel, mNextlevel;
    private GList mPropList;
    private ItemPropertyData mPropertyData;
    /// <summary>
    /// Attribute id to value at the current strengthen level, filled by SetPropData from
    /// DragonClawDao.
    /// </summary>
    private Dictionary<int, int> mEquipProp;
    /// <summary>
    /// Attribute id to value at the next step: either the next level of the same item, or level 0
    /// of the item named in ChangeId.
    /// </summary>
    private Dictionary<int, int> mEquipPropNext;
    private GTextField mStrengthTips;
    private List<PropData> mPropDataList = new List<PropData>();
    private GTextField _textDes;
    private GButton mEquipStrengthBtn;
    private GList mGList;
    private GGroup _groupCostMoney;
    private CommonItemCountCom _comCost;
    private GButton mPreviewBtn;
    private GTextField mDescText;
    private GTextField mLevelNowText, mLevelNextText;
    private DragonClawDao dragonClawDao;
    private DragonClawMeta dragonClawMeta;
    private GGroup mGroup;
    /// <summary>
    /// Material cost entries as raw "id:count" or "id:count:level" strings. A third part means the
    /// cost is another dragon claw of at least that strengthen level. Rebuilt on every UpdateUI.
    /// </summary>
    private List<string> itemDatas = new List<string>();
    /// <summary>
    /// Currency cost entries in the same "id:count" form. UpdateUI puts only ids 1, 2 and 3 here.
    /// </summary>
    private List<string> moneyDatas = new List<string>();
    /// <summary>
    /// Maps a main attribute id to another attribute id whose display name replaces it in
    /// SetPropData.
    /// </summary>
    private readonly Dictionary<int, int> mSubByTheMain = new Dictionary<int, int>();
    private bool isNext; //下一级属性单选框
    /// <summary>
    /// Index 1 when at full level and 0 otherwise, set in UpdateUI.
    /// </summary>
    private Controller cIsMaxLevel; //当前是否满级状态
    private GTextField mBtnText;
    private GButton mGetDragon;

    /// <summary>
    /// Resolves all child widgets once and wires the renderers and click handlers. The tips start
    /// hidden, and UpdateUI decides their visibility later.
    /// </summary>
    public override void OnCreate(object obj = null) {
        mQhMaxTips = view.GetChild("qhMaxTips").asCom;
        mQhMaxTips.visible = false;

        mNoEquipTips = view.GetChild("NoEquipTips").asTextField;
        mNoEquipTips.visible = false;
        mTips = view.GetChild("tips").asTextField;
        mTips.visible = false;

        GComponent mRightPropview = view.GetChild("rightprop").asCom;
        cIsMaxLevel = mRightPropview.GetController("isMaxLevel");
        mNowequipname = mRightPropview.GetChild("nowequipname").asTextField;

        mNowequip = mRightPropview.GetChild("nowequipicon").asCom;
        mSuccess = mRightPropview.GetChild("success").asRichTextField;
        mGList = mRightPropview.GetChild("costList").asList;
        mGList.itemRenderer = OnGListItemRender;

        _groupCostMoney = mRightPropview.GetChild("groupCostMoney").asGroup;
        _comCost = mRightPropview.GetChild("comCost") as CommonItemCountCom;

        mPreviewBtn = mRightPropview.GetChild("previewBtn").asButton;
        mPreviewBtn.onClick.Set(OnClickPreviewBtn);

        mDescText = mRightPropview.GetChild("descText").asTextField;
        _textDes = mRightPropview.GetChild("TextDes").asTextField;

        GComponent levelTip = mRightPropview.GetChild("comLevelTip").asCom;
        mLevelNowText = levelTip.GetChild("levelNow").asTextField;
        mLevelNextText = levelTip.GetChild("levelNext").asTextField;

        GComponent mLeveltips = mRightPropview.GetChild("leveltip").asCom;
        mNowlevel = mLeveltips.GetChild("nowlevel").asTextField;
        mNextlevel = mLeveltips.GetChild("nextlevel").asTextField;
        mStrengthTips = mLeveltips.GetChild("tips").asTextField;
        mPropList = mRightPropview.GetChild("proplist").asList;
        mPropList.itemRenderer = OnRenderPropItem;

        mEquipStrengthBtn = mRightPropview.GetChild("yes").asButton;
        mEquipStrengthBtn.onClick.Add(OnClickEquipBtn);
        mBtnText = mEquipStrengthBtn.GetChild("title").asTextField;
        mBtnText.text = LanguageManager.Get("EquipStrength");

        mGroup = view.GetChild("mGroup").asGroup;
        
        mGetDragon = view.GetChild("getDragon").asButton;
        // If the compose function is open, opens ComposeView with the topSelectIndex:2 parameter.
        // CheckFunOpen with false makes the handler return early otherwise.
        mGetDragon.onClick.Set(() =>
        {
            if (!FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.Compose, false))
            {
                return;
            }
            InterfaceJumpManager.Instance.ShowUIByNameParam(nameof(ComposeView), "", "topSelectIndex:2");
        });
    }

    private bool UpdateDragonClawRed() {
        return EquipStrengthModel.Instance.IsDragonClawHaveRed();
    }

    /// <summary>
    /// Toggles isNext and redraws the whole panel, which swaps the description text at the end of
    /// UpdateUI.
    /// </summary>
    private void OnClickPreviewBtn(EventContext context) {
        if (!isNext) {
            isNext = true;
        }
        else {
            isNext = false;
        }

        UpdateUI();
    }

    /// <summary>
    /// Draws one material cost cell from itemDatas. For a plain "id:count" entry, the owned count
    /// comes from ItemModel. For an entry with a level, it counts only bag equips in the dragon
    /// claw slot that have the same item id, are not the one being upgraded, are at or above that
    /// level, and are not lock-equipped. Example: entry "id:1:5" with two such claws at levels 6
    /// and 3 shows 1 of 1.
    /// </summary>
    private void OnGListItemRender(int index, GObject item) {
        var costCom = (CommonItemCostCom)item;
        var itemId = int.Parse(itemDatas[index].Split(":")[0]);
        var itemCount = int.Parse(itemDatas[index].Split(":")[1]);
        costCom.SetData(itemId, itemCount);
        if (itemDatas[index].Split(":").Length >= 3) {
            var lv = itemDatas[index].Split(":")[2];
            costCom.comItem.SetStrengthenLv(int.Parse(lv));
        }
        else {
            costCom.comItem.SetStengLvVisible();
        }

        // Default owned count, overwritten below when the entry carries a level requirement.
        var curCount = (int)ItemModel.Instance.GetItemCount(itemId);

        var items = ItemModel.Instance.GetBagItemsByKind(EnumItemKind.EQUIP);
        if (itemDatas[index].Split(":").Length >= 3) {
            bool isContinue = false;
            var lv = int.Parse(itemDatas[index].Split(":")[2]);
            var qualifyingCount = 0;
            for (int i = 0; i < items.Count; i++) {
                var vo = items[i];
                if (vo.GetEquipMeta().EquipPos == EnumEquipPos.DragonClaw && vo.GetItemId() == itemId && vo.ObjId != mPropertyData.ObjId && vo.GetEquipStrengthenLv() >= lv && !EquipModel.Instance.IsLockEquiped(vo.GetUniqueId())) {
                    isContinue = true;
                    qualifyingCount++;
                }
            }

            if (!isContinue) {
                curCount = 0;
            }
            else {
                curCount = qualifyingCount;
            }
        }

        costCom.SetCount(curCount, itemCount);
    }

    /// <summary>
    /// Picks the equip to show from EquipStrengthModel. An out-of-range index is reset to 0, so a
    /// shrunken list still shows its first entry. An empty list leaves mPropertyData null, which
    /// UpdateUI shows as the no-equip state.
    /// </summary>
    private void InitProperData() {
        if (EquipStrengthModel.Instance.mEquipList.Count > 0) {
            if (EquipStrengthModel.Instance.mSelectIndex >= EquipStrengthModel.Instance.mEquipList.Count) {
                EquipStrengthModel.Instance.mSelectIndex = 0;
            }

            mPropertyData = EquipStrengthModel.Instance.mEquipList[EquipStrengthModel.Instance.mSelectIndex];
        }
        else {
            mPropertyData = null;
        }
    }


    //重载显示界面
    public override void OnShow(int pageType, object obj) {
        InitProperData();
        UpdateUI();
    }

    /// <summary>
    /// Copies one PropData row into the list item's text fields. Relies on mPropList.numItems being
    /// set from mPropDataList.Count after SetPropData.
    /// </summary>
    private void OnRenderPropItem(int index, GObject obj) {
        var item = obj.asCom;
        var mPropname = item.GetChild("propname").asTextField;
        var mPropnowlevel = item.GetChild("propnowlevel").asTextField;
        var mPropnextlevel = item.GetChild("propnextlevel").asTextField;
        var mPropaddnum = item.GetChild("addnum").asTextField;
        var mUpImg = item.GetChild("upjiantou").asImage;

        var propData = mPropDataList[index];
        mPropname.text = propData.propName;
        mPropnowlevel.text = propData.propNow;
        mPropnextlevel.text = propData.propNext;
        mPropaddnum.text = propData.propAddNum;
        mUpImg.visible = propData.isUp;
    }

    /// <summary>
    /// Checks costs in order before sending the level-up: each material, then each currency, then
    /// the full-level rule. Any failure returns without a request. It then chooses the bag type and
    /// either levels the equip in place or, when ChangeId is set, converts it to the new item
    /// behind confirmation prompts.
    /// </summary>
    private void OnClickEquipBtn() {
        if (mPropertyData == null) {
            return;
        }

        for (int i = 0; i < itemDatas.Count; i++) {
            var toolList = ToolManager.Instance.ConvertStringToListInt(itemDatas[i], ":");
            var itemId = toolList[0];
            var itemCount = toolList[1];

            // CheckItemCount runs even for entries with a level, so the raw count must be enough
            // before the level scan.
            if (!ItemModel.Instance.CheckItemCount(itemId, itemCount)) {
                return;
            }

            if (toolList.Count > 2) {
                var lv = toolList[2];
                var items = ItemModel.Instance.GetBagItemsByKind(EnumItemKind.EQUIP);
                bool isContinue = false;
                bool isFind = false;
                // isFind records any other dragon claw with this item id. isContinue needs one
                // that also meets the level and is not lock-equipped. The two tips therefore
                // separate a missing material from one that is owned but unusable.
                for (int j = 0; j < items.Count; j++) {
                    var vo = items[j];
                    if (vo.GetEquipMeta().EquipPos == EnumEquipPos.DragonClaw && vo.GetItemId() == itemId && vo.ObjId != mPropertyData.ObjId) {
                        isFind = true; //是否背包有符合的道具配方
                        if (vo.GetEquipStrengthenLv() >= lv && !EquipModel.Instance.IsLockEquiped(vo.GetUniqueId())) {
                            isContinue = true; //是否有符合消耗的道具
                            break;
                        }
                    }
                }

                if (!isFind) {
                    ToolManager.Instance.ShowLineTip(LanguageManager.Get("DragonEquipTips8"));
                    return;
                }

                if (!isContinue) {
                    ToolManager.Instance.ShowLineTip(LanguageManager.Get("DragonEquipTips3"));
                    return;
                }
            }
        }


        for (int i = 0; i < moneyDatas.Count; i++) {
            var toolList = ToolManager.Instance.ConvertStringToListInt(moneyDatas[i], ":");
            var itemId = toolList[0];
            var itemCount = toolList[1];

            if (!ItemModel.Instance.CheckItemCount(itemId, itemCount)) {
                return;
            }
        }

        // Same full-level rule as UpdateUI: the top level with no Breakthrough cost means no
        // further step exists.
        if (dragonClawMeta.Level == dragonClawDao.GetDragClawMaxLevel(mPropertyData.GetItemId()) && string.IsNullOrEmpty(dragonClawMeta.Breakthrough)) {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("EquipUpgradeMax"));
            return;
        }

        // Maps EquipStrengthView.mSelectType to the request's bag type: 1 gives 2, 2 gives 1, and
        // any other value keeps 2.
        var bagType = 2;
        if (EquipStrengthView.mSelectType == 1) {
            bagType = 2;
        }
        else if (EquipStrengthView.mSelectType == 2) {
            bagType = 1;
        }

        // Without a ChangeId the equip levels in place, and the request omits the new item id.
        if (string.IsNullOrEmpty(dragonClawMeta.ChangeId)) {
            EquipStrengthModule.Instance.ReqDragonEquipLevelUp(bagType, (int)mPropertyData.ObjId, 0);
        }
        else {
            // The new item id is the first ':' field of ChangeId. Its NeedLv is compared with the
            // hero's level below.
            var newItemIdx = int.Parse(dragonClawMeta.ChangeId.Split(":")[0]);
            var itemMeta = DaoManager.Instance.Query<ItemMeta>(DBName.ItemDB, newItemIdx);

            var needLv = itemMeta.NeedLv;
            // A lock-equipped item first asks for confirmation with EquipTips_5. Inside that
            // callback it applies the same hero-level prompt as the unlocked path.
            if (EquipModel.Instance.IsLockEquiped(mPropertyData.GetUniqueId())) {
                ToolManager.Instance.ShowCheck("", LanguageManager.Get("EquipTips_5"), () =>
                {
                    // With bagType 2 and a NeedLv above the hero's level, a second confirmation is
                    // needed before the request is sent.
                    if (bagType == 2 && needLv > HeroModel.Instance.GetLevel()) {
                        ToolManager.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("DragonEquipTips4"), () =>
                        {
                            EquipStrengthModule.Instance.ReqDragonEquipLevelUp(bagType, (int)mPropertyData.ObjId, 0, newItemIdx);
                            return;
                        });
                        return;
                    }
                    
                    EquipStrengthModule.Instance.ReqDragonEquipLevelUp(bagType, (int)mPropertyData.ObjId, 0, newItemIdx);
                });
            }
            else {
                if (bagType == 2 && needLv > HeroModel.Instance.GetLevel()) {
                    ToolManager.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("DragonEquipTips4"), () =>
                    {
                        EquipStrengthModule.Instance.ReqDragonEquipLevelUp(bagType, (int)mPropertyData.ObjId, 0, newItemIdx);
                        return;
                    });
                    return;
                }
            
                EquipStrengthModule.Instance.ReqDragonEquipLevelUp(bagType, (int)mPropertyData.ObjId, 0, newItemIdx);
            }
        }
    }

    /// <summary>
    /// Builds mPropDataList by pairing each current attribute with its next-step value. Needs
    /// dragonClawDao and dragonClawMeta already set by UpdateUI for this equip.
    /// </summary>
    public void SetPropData() {
        mPropDataList.Clear();
        mEquipProp = dragonClawDao.GetDragClawPropDict(mPropertyData.GetItemId(), mPropertyData.GetEquipStrengthenLv());
        var dragonBreakMaxLv = dragonClawDao.GetDragClawMaxLevel(mPropertyData.GetItemId());
        // Past the item's max level with a ChangeId, the next values come from the converted item
        // at level 0. Otherwise the next level is clamped into 1..max. Example: level 3 of max 10
        // reads level 4; level 10 with a ChangeId reads the new item at 0; level 10 without one
        // reads level 10 again, giving a +0 row.
        if (mPropertyData.GetEquipStrengthenLv() + 1 > dragonBreakMaxLv && !string.IsNullOrEmpty(dragonClawMeta.ChangeId)) {
            var newLv = 0;
            var idx = int.Parse(dragonClawMeta.ChangeId.Split(":")[0]);
            mEquipPropNext = dragonClawDao.GetDragClawPropDict(idx, newLv);
        }
        else {
            mEquipPropNext = dragonClawDao.GetDragClawPropDict(mPropertyData.GetItemId(), Mathf.Clamp(mPropertyData.GetEquipStrengthenLv() + 1, 1, dragonBreakMaxLv));
        }

        foreach (var kv in mEquipProp) {
            var addData = new PropData();
            var attrDispatchMeta = DaoManager.Instance.Query<AttributeDisplayMeta>(DBName.AttributeDisplayDB, kv.Key);
            addData.propName = attrDispatchMeta.Display;
            addData.propNow = ToolManager.Instance.GetPropValueById(attrDispatchMeta.Attribute, kv.Value);
            var value = mEquipPropNext[kv.Key];
            addData.propNext = ToolManager.Instance.GetPropValueById(attrDispatchMeta.Attribute, value);
            // isUp is true only for a strictly positive difference. For example, 120 now and 150
            // next give "(+30)" and an arrow.
            addData.propAddNum = "(+" + (value - kv.Value) + ")";
            addData.isUp = value - kv.Value > 0;

            // An attribute mapped in mSubByTheMain takes the mapped attribute's display name, but
            // keeps the main attribute's value formatting.
            if (!mSubByTheMain.ContainsKey(kv.Key)) {
                mPropDataList.Add(addData);
            }
            else {
                var attrDispatchMetaSub = DaoManager.Instance.Query<AttributeDisplayMeta>(DBName.AttributeDisplayDB, mSubByTheMain[kv.Key]);
                //子属性
                addData.propName = attrDispatchMetaSub.Display;
                addData.propNow = ToolManager.Instance.GetPropValueById(attrDispatchMeta.Attribute, kv.Value);
                mPropDataList.Add(addData);
                return;
            }
        }
    }

    /// <summary>
    /// Redraws the whole panel for mPropertyData. A null equip shows the no-equip tip and the
    /// get-dragon button; a non-dragon-claw equip shows the tip only. Otherwise it loads the meta
    /// and rebuilds the cost and attribute data, then sets each list's item count so its renderer
    /// reads fresh data. The parm argument lets this method serve as an event listener and is not
    /// read.
    /// </summary>
    public void UpdateUI(object parm = null) {
        if (mPropertyData == null) {
            mNoEquipTips.visible = true;
            mNoEquipTips.text = LanguageManager.Get("EquipNoStrength");
            mGroup.visible = false;
            mGetDragon.visible = true;
            return;
        }

        if (mPropertyData.GetEquipMeta().EquipPos != EnumEquipPos.DragonClaw) {
            mNoEquipTips.visible = true;
            mNoEquipTips.text = LanguageManager.Get("EquipNoStrength");
            mGroup.visible = false;
            return;
        }

        mGetDragon.visible = false;

        dragonClawDao = DaoManager.Instance.GetDao(DBName.DragonClawDB) as DragonClawDao;
        var maxLevel = dragonClawDao.GetDragClawMaxLevel(mPropertyData.GetItemId());
        // The strengthen level is clamped into 0..maxLevel before ConvertId builds the meta key,
        // so a stored level above the table's range still finds the top row.
        var level = Mathf.Clamp(mPropertyData.GetEquipStrengthenLv(), 0, maxLevel);
        var id = DragonClawDao.ConvertId(mPropertyData.GetItemId(), level);
        dragonClawMeta = DaoManager.Instance.Query<DragonClawMeta>(DBName.DragonClawDB, id);
        // A missing meta row leaves the earlier widget state untouched.
        if (dragonClawMeta == null) {
            return;
        }

        // Full level means the top of the table with no Breakthrough cost. A max-level row that
        // has a Breakthrough still allows one more step, shown below as the conversion state.
        var isFullLevel = dragonClawMeta.Level == maxLevel && string.IsNullOrEmpty(dragonClawMeta.Breakthrough); //是否满级
        cIsMaxLevel.selectedIndex = isFullLevel ? 1 : 0;
        mQhMaxTips.visible = isFullLevel;
        mNoEquipTips.visible = false;
        mGroup.visible = true;

        ItemEquipMeta vo = mPropertyData.GetEquipMeta();
        mNowequipname.text = vo.Name;

        (mNowequip as CommonEquipCom).SetData(mPropertyData, ItemEquipTipSource.Preview, true);

        string tips = LanguageManager.Get("EquipStrengthen_1");
        // Probability is divided by 100 for display, so a value of 5000 shows as 50%.
        string proNum = (dragonClawMeta.Probability / 100).ToString() + "%";
        mSuccess.text = string.Format("{0}[color=#628D3E]{1}[/color]", tips, proNum);

        itemDatas.Clear();
        moneyDatas.Clear();
        // Rising holds '|'-separated cost entries, and empty pieces from a trailing '|' are
        // skipped. Ids 1, 2 and 3 go to moneyDatas and all others to itemDatas. Example:
        // "1001:2:5|1:500" gives itemDatas ["1001:2:5"] and moneyDatas ["1:500"].
        var items = dragonClawMeta.Rising.Split("|");
        for (int i = 0; i < items.Length; i++) {
            if (!string.IsNullOrEmpty(items[i])) {
                var itemId = int.Parse(items[i].Split(":")[0]);
                if (itemId is not 2 and not 3 and not 1) {
                    itemDatas.Add(items[i]);
                }
                else {
                    moneyDatas.Add(items[i]);
                }
            }
        }

        // Every Breakthrough entry is treated as a material, whatever its id.
        if (!string.IsNullOrEmpty(dragonClawMeta.Breakthrough)) {
            var breakthroughItems = dragonClawMeta.Breakthrough.Split("|");
            for (int i = 0; i < breakthroughItems.Length; i++) {
                if (!string.IsNullOrEmpty(breakthroughItems[i])) {
                    itemDatas.Add(breakthroughItems[i]);
                }
            }
        }

        //强化消耗货币
        if (moneyDatas.Count > 0) {
            // Only the first currency entry is displayed, although OnClickEquipBtn checks all of
            // them.
            var item = moneyDatas[0].Split(":");
            _comCost.SetData(int.Parse(item[0]), int.Parse(item[1]));
        }

        // The description text takes the place of the cost group when there is no currency cost.
        _groupCostMoney.visible = moneyDatas.Count > 0;
        _textDes.visible = moneyDatas.Count <= 0;

        //强化材料
        mGList.numItems = itemDatas.Count;

        // Must run before mPropList.numItems is set, because the rows are rendered from
        // mPropDataList.
        SetPropData();

        mPropList.numItems = mPropDataList.Count;

        mNowlevel.text = mPropertyData.GetEquipStrengthenLv().ToString();
        mStrengthTips.visible = false;

        if (isFullLevel) {
            mNextlevel.visible = false;
            mEquipStrengthBtn.visible = false;
        }
        else {
            mNextlevel.visible = true;
            // At max level but not full level, the next step converts to the ChangeId item. The
            // labels and button switch to the DragonEquipTips7 text, and the next required level
            // comes from that item's NeedLv.
            if (mPropertyData.GetEquipStrengthenLv() == maxLevel) {
                mNextlevel.text = LanguageManager.Get("DragonEquipTips7");
                mBtnText.text = LanguageManager.Get("DragonEquipTips7");
                var newItemIdx = int.Parse(dragonClawMeta.ChangeId.Split(":")[0]);
                var itemMeta = DaoManager.Instance.Query<ItemMeta>(DBName.ItemDB, newItemIdx);

                mLevelNextText.text = itemMeta.NeedLv.ToString();
            }
            else {
                // The next level is clamped into 1..maxLevel, and the required level shown stays
                // the current item's NeedLv.
                mNextlevel.text = Mathf.Clamp(mPropertyData.GetEquipStrengthenLv() + 1, 1, maxLevel).ToString();
                mBtnText.text = LanguageManager.Get("EquipStrength");
                mLevelNextText.text = mPropertyData.GetItemMeta().NeedLv.ToString();
            }

            mEquipStrengthBtn.visible = true;
        }

        mLevelNowText.text = mPropertyData.GetItemMeta().NeedLv.ToString();

        // isNext, toggled by the preview button, picks one of two fixed description strings.
        if (isNext) {
            mDescText.text = "技能描述1";
        }
        else {
            mDescText.text = "技能描述2";
        }

        // The red point on the upgrade button follows the model's dragon claw red state.
        RedManager.Instance.SetBtnRedPointState(this.mEquipStrengthBtn.asCom, UpdateDragonClawRed(), 25, 0);
    }

    /// <summary>
    /// Handles a selection change in the left equip list by re-reading the selected index before
    /// redrawing.
    /// </summary>
    public void OnClickLeftEquip(object parm = null) {
        InitProperData();
        UpdateUI(parm);
    }

    /// <summary>
    /// Each event redraws the panel, and only ClickEquipItem reselects the equip first.
    /// OnRemoveUIListener must remove the same four event and handler pairs.
    /// </summary>
    public override void OnAddUIListener() {
        AddListener(UIEventType.ClickEquipItem, OnClickLeftEquip);
        AddListener(UIEventType.EquipStrength, UpdateUI);
        AddListener(UIEventType.DragonEquipLevelUp, UpdateUI);
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }

    public override void OnRemoveUIListener() {
        RemoveListener(UIEventType.ClickEquipItem, OnClickLeftEquip);
        RemoveListener(UIEventType.EquipStrength, UpdateUI);
        RemoveListener(UIEventType.DragonEquipLevelUp, UpdateUI);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }
}

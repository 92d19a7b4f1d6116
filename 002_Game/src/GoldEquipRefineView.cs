/*
 * Shows the refine panel for one gold equipment piece and sends the refine and replace requests
 * for it. OnShow or a list click passes an objId to OnClickLeftEquip, which looks up the piece,
 * decides whether it is worn or in the bag, and calls UpdateUI. UpdateUI reads the refine cost row
 * and the current and candidate attribute sets, then fills the cost, old and new attribute lists
 * and the power comparison. The refine button checks materials and gold before sending a request,
 * and may ask for confirmation first through a queued check panel. Server refine and replace
 * events and bag changes redraw the panel from the same held piece.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;

public class GoldEquipRefineView : UISubViewBase
{
    private GGroup mGroup;
    private GTextField mNoEquipTips;
    private GTextField mNowEquipname;
    private GTextField oldPower;
    private GTextField newPower;
    private GTextField mNeedMoney;
    private GComponent mNowEquip;
    private GComponent rightProp;
    private GComponent powerChange;
    private GComponent propOld;
    private GComponent propNew;
    private Controller propOldCon;
    private Controller propNewCon;
    private GList mOldPropList;
    private GList mNewPropList;
    private GList mCostList;
    private GImage upjiantou;
    private GButton mChangeBtn;
    private GButton mRefineBtn;
    /// <summary>
    /// Each entry is one non-empty "itemId:count" segment of the refine row's ExpendMat, in table
    /// order, and is read back by OnCostListItemRender.
    /// </summary>
    private List<string> mCostDatas = new List<string>();
    private List<PropData> mOldPropDataList = new List<PropData>();
    private List<PropData> mNewPropDataList = new List<PropData>();
    public enum AttrType
    {
        Old,
        New
    }

    /// <summary>
    /// One displayed attribute row. PropLv picks the quality style, Order sets the sort order,
    /// PropNow is the formatted value text, and IsUp is only read by the new-attribute list.
    /// </summary>
    public class PropData
    {
        public int PropCode { get; set; }

        public int PropLv { get; set; }
        public int Order { get; set; }

        public string PropName { get; set; }

        public string PropNow { get; set; }

        public bool IsUp { get; set; }
    }

    /// <summary>
    /// Null when nothing is selected or the objId lookup fails, and UpdateUI then shows the empty
    /// tip instead of the panel.
    /// </summary>
    private ItemPropertyData mPropertyData;

    /// <summary>
    /// Set only by UpdateUI from the equipment meta, so the refine button relies on UpdateUI having
    /// run for the current piece before it builds the refine row id.
    /// </summary>
    private int mEquipPos;
    /// <summary>
    /// Static, so every instance shares it. It is set on each selection and decides which HeroPos a
    /// request sends: Equip sends JadePos and Bag sends GoldPos.
    /// </summary>
    public static int mSelectType = (int)EquipType.Equip;

    public enum EquipType
    {
        Equip = 1,
        Bag = 2
    }

    /// <summary>
    /// Caches the FairyGUI children once and wires the list renderers and button handlers. The "c1"
    /// controllers on propOld and propNew switch between the empty text and the list.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        mGroup = view.GetChild("refine").asGroup;
        mNoEquipTips = view.GetChild("NoEquipTips").asTextField;
        mNoEquipTips.visible = false;

        rightProp = view.GetChild("rightProp").asCom;
        mNowEquipname = this.rightProp.GetChild("nowequipname").asTextField;
        mNowEquip = this.rightProp.GetChild("nowequipicon").asCom;
        powerChange = this.rightProp.GetChild("powerChange").asCom;
        oldPower = this.powerChange.GetChild("oldPower").asTextField;
        newPower = this.powerChange.GetChild("newPower").asTextField;
        upjiantou = this.powerChange.GetChild("upjiantou").asImage;
        propOld = this.rightProp.GetChild("propOld").asCom;
        this.propOldCon = this.propOld.GetController("c1");
        this.propOld.GetChild("noAttr").asTextField.text = LanguageManager.Get("GoldEquipUI_17");
        this.mOldPropList = this.propOld.GetChild("proplist").asList;
        this.mOldPropList.itemRenderer = this.OnOldPropListItemRender;
        propNew = this.rightProp.GetChild("propNew").asCom;
        this.propNew.GetChild("noAttr").asTextField.text = LanguageManager.Get("GoldEquipUI_18");
        mNewPropList = this.propNew.GetChild("proplist").asList;
        this.mNewPropList.itemRenderer = this.OnNewPropListItemRender;
        this.propNewCon = this.propNew.GetController("c1");
        mCostList = this.rightProp.GetChild("costList").asList;
        this.mCostList.itemRenderer = this.OnCostListItemRender;
        mNeedMoney = this.rightProp.GetChild("needmoney").asTextField;
        mChangeBtn = this.rightProp.GetChild("change").asButton;
        mChangeBtn.onClick.Add(OnClickChangeBtn);
        mRefineBtn = this.rightProp.GetChild("yes").asButton;
        mRefineBtn.onClick.Add(OnClickRefineBtn);
    }


    /// <summary>
    /// Pending check-panel requests in FIFO order. A request waits here while a user guide runs or
    /// the panel is already open.
    /// </summary>
    private Queue<UIParamTipCheck> _tipsCheckViewDataList = new Queue<UIParamTipCheck>();

    /// <summary>
    /// Always enqueues first, then dequeues the oldest entry, not necessarily this one, and shows
    /// it, but only when no guide is running and the panel is closed. Otherwise the entry stays
    /// queued until a later call finds the panel closed.
    /// </summary>
    public void ShowCheckView(string title, string content, Action funcOk, Action funcCancel, UIParamTipCheck.CtType cType, string okStr = "", string cancelStr = "",
    int keepTime = 0, UIParamTipCheck.KeepType keepType = UIParamTipCheck.KeepType.Cancel, string checkboxkey = "", int isShowItemId = 0, string content2 = "", List<ItemInfo> itemList = null, List<ItemPropertyData> itemList2 = null)
    {
        _tipsCheckViewDataList.Enqueue(new UIParamTipCheck(title, content, funcOk, funcCancel, cType, okStr, cancelStr,
        keepTime, keepType, checkboxkey, isShowItemId, content2, itemList, itemList2));

        if (Singleton<UserGuideModule>.Instance.IsUserGuiding())
        {
            return;
        }

        if (!MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.GoldEquipCheckView))
        {
            UIParamTipCheck teamParam;
            if (_tipsCheckViewDataList.TryDequeue(out teamParam))
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipCheckView, 0, false, teamParam);
            }
        }
    }

    // 提示
    public void ShowCheck(string title, string content, Action funcOk, Action funcCancel, UIParamTipCheck.CtType cType, string okStr = "", string cancelStr = "",
    int keepTime = 0, UIParamTipCheck.KeepType keepType = UIParamTipCheck.KeepType.Cancel)
    {
        // Same queueing as ShowCheckView, with the checkbox key, item id, second text and item
        // lists left empty.
        _tipsCheckViewDataList.Enqueue(new UIParamTipCheck(title, content, funcOk, funcCancel, cType, okStr, cancelStr,
        keepTime, keepType, "", 0, "",null,null));

        if (Singleton<UserGuideModule>.Instance.IsUserGuiding())
        {
            return;
        }

        if (!MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.GoldEquipCheckView))
        {
            UIParamTipCheck teamParam;
            if (_tipsCheckViewDataList.TryDequeue(out teamParam))
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipCheckView, 0, false, teamParam);
            }
        }
    }
    //洗练
    private void OnClickRefineBtn(EventContext context)
    {
        if (this.mPropertyData == null)
        {
            return;
        }
        EnumJob job = Singleton<HeroModel>.Instance.GetJob();
        int grade = this.mPropertyData.GetEquipMeta().Grade;
        int id = GoldEquipRefineDao.ConvertId((int)job, grade, this.mEquipPos);
        GoldEquipRefineMeta refineMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipRefineDB, id) as GoldEquipRefineMeta;
        // ExpendMat is a comma list of "itemId:count" pairs, and empty segments are skipped. For
        // example "1001:2,1002:5," yields checks for 2 of 1001 and 5 of 1002, and the trailing
        // empty segment is ignored.
        string[] needMat = refineMeta.ExpendMat.Split(",");
        for (int i = 0; i < needMat.Length; i++)
        {
            if (!string.IsNullOrEmpty(needMat[i]))
            {
                int itemId = int.Parse(needMat[i].Split(":")[0]);
                int itemCount = int.Parse(needMat[i].Split(":")[1]);
                if (!Singleton<ItemModel>.Instance.CheckItemCount(itemId, itemCount))
                {
                    return;
                }
            }
        }
        if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, refineMeta.ExpendMoney))
        {
            return;
        }

        var oldPowerNum = this.mPropertyData.GetGoldEquipRefineOldAttrPower();
 
        // A refine would replace the current candidates, and the prompt guards against losing a
        // better roll. Cancelling sets mCheckTips to false, so the next click refines without
        // asking. Confirming sends the request but leaves mCheckTips unchanged.
        if (this.mPropertyData.GetGoldEquipRefineNewAttrPower() > oldPowerNum && this.mCheckTips)
        {
            ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("GoldEquipUI_21"), () => {
                if (GoldEquipRefineView.mSelectType == (int)GoldEquipRefineView.EquipType.Equip)
                {
                    Singleton<GoldEquipModule>.Instance.ReqGoldEquipRefine(grade, (int)HeroPos.JadePos, this.mPropertyData.ObjId);
                }
                else if (GoldEquipRefineView.mSelectType == (int)GoldEquipRefineView.EquipType.Bag)
                {
                    Singleton<GoldEquipModule>.Instance.ReqGoldEquipRefine(grade, (int)HeroPos.GoldPos, this.mPropertyData.ObjId);
                }
            } , () =>
            {
                this.mCheckTips = false;
            } , UIParamTipCheck.CtType.OkAndCancel, "", "",
                0, UIParamTipCheck.KeepType.Cancel);
            return;
        }

        if (GoldEquipRefineView.mSelectType == (int)GoldEquipRefineView.EquipType.Equip)
        {
            Singleton<GoldEquipModule>.Instance.ReqGoldEquipRefine(grade, (int)HeroPos.JadePos,  this.mPropertyData.ObjId);
        }
        else if (GoldEquipRefineView.mSelectType == (int)GoldEquipRefineView.EquipType.Bag)
        {
            Singleton<GoldEquipModule>.Instance.ReqGoldEquipRefine(grade, (int)HeroPos.GoldPos, this.mPropertyData.ObjId);
        }

        // Reached only by a click that needed no prompt. It restores the prompt for later better
        // candidates.
        this.mCheckTips = true;
    }

    /// <summary>
    /// Asks the server to swap the candidate attributes in. It needs no cost check, and the button
    /// is disabled by UpdateUI when there are no candidates.
    /// </summary>
    private void OnClickChangeBtn(EventContext context)
    {
        if (this.mPropertyData == null)
        {
            return;
        }
        EnumJob job = Singleton<HeroModel>.Instance.GetJob();
        int grade = this.mPropertyData.GetEquipMeta().Grade;
        if (GoldEquipRefineView.mSelectType == (int)GoldEquipRefineView.EquipType.Equip)
        {
            Singleton<GoldEquipModule>.Instance.ReqGoldEquipRefineReplace(grade, (int)HeroPos.JadePos, this.mPropertyData.ObjId);
        }
        else if (GoldEquipRefineView.mSelectType == (int)GoldEquipRefineView.EquipType.Bag)
        {
            Singleton<GoldEquipModule>.Instance.ReqGoldEquipRefineReplace(grade, (int)HeroPos.GoldPos, this.mPropertyData.ObjId);
        }
    }
    /// <summary>
    /// Splits the stored "itemId:count" pair again, shows the owned amount against the required
    /// amount, and picks the text template by whether the owned count reaches the requirement.
    /// Clicking an entry opens that item's tip.
    /// </summary>
    private void OnCostListItemRender(int index, GObject item)
    {
        CommonItemCom com = (CommonItemCom)item;
        int itemId = int.Parse(mCostDatas[index].Split(":")[0]);
        int itemCount = int.Parse(mCostDatas[index].Split(":")[1]);
        com.SetData(itemId, itemCount, false, true);
        com.onClick.Set(()=> { Singleton<ToolManager>.Instance.ShowItemTip(itemId); });
        // The owned count is truncated to int before the comparison, so a count of 4.0 against a
        // need of 4 uses the sufficient template.
        var selfCoutn = (int)Singleton<ItemModel>.Instance.GetItemCount(itemId);
        if (selfCoutn >= itemCount)
        {
            com.SetCountText(string.Format(LanguageManager.Get("DragonEquipTips5"),selfCoutn, itemCount));
        }
        else
        {
            com.SetCountText(string.Format(LanguageManager.Get("DragonEquipTips6"), selfCoutn, itemCount));
        }
    }

    void OnNewPropListItemRender(int index, GObject obj)
    {
        GComponent com = obj.asCom;
        GTextField propNameTxt = com.GetChild("propName").asTextField;
        GTextField numTxt = com.GetChild("propNum").asTextField;
        GImage upGo = com.GetChild("upjiantou").asImage;
        Controller controller = com.GetController("cLv");
        PropData propData = mNewPropDataList[index];
        // cLv has six styles. Levels 1 to 6 map to indexes 0 to 5, and any level of 7 or more also
        // uses 5, so level 3 gives 2 and level 9 gives 5.
        controller.selectedIndex = propData.PropLv < 7 ? propData.PropLv - 1 : 5;
        propNameTxt.text = propData.PropName;
        numTxt.text = propData.PropNow;
        upGo.visible = propData.IsUp;
    }

    void OnOldPropListItemRender(int index, GObject obj)
    {
        GComponent com = obj.asCom;
        GTextField propNameTxt = com.GetChild("propName").asTextField;
        GTextField numTxt = com.GetChild("propNum").asTextField;
        GImage upGo = com.GetChild("upjiantou").asImage;
        Controller controller = com.GetController("cLv");
        PropData propData = mOldPropDataList[index];
        controller.selectedIndex = propData.PropLv < 7 ? propData.PropLv - 1 : 5;
        propNameTxt.text = propData.PropName;
        numTxt.text = propData.PropNow;
        // Current attributes never show the up arrow, because the arrow only marks a candidate
        // that beats the current value.
        upGo.visible = false;
    }

    /// <summary>
    /// Redraws everything from mPropertyData and is also the handler for refine, replace and
    /// bag-change events. It does not re-fetch the piece by objId.
    /// </summary>
    public void UpdateUI(object parm = null)
    {
        if (this.mPropertyData == null)
        {
            this.mNoEquipTips.visible = true;
            this.mNoEquipTips.text = LanguageManager.Get("GoldEquipUI_19");
            this.mGroup.visible = false;
            return;
        }

        mNoEquipTips.visible = false;
        this.mGroup.visible = true;
        var itemMeta = this.mPropertyData.GetEquipMeta();
        this.mEquipPos = (int)itemMeta.EquipPos;
        var item = this.mNowEquip as CommonEquipCom;
        this.mNowEquipname.text = itemMeta.Name;
        item.SetData(this.mPropertyData, ItemEquipTipSource.Preview, true);
        EnumJob job = Singleton<HeroModel>.Instance.GetJob();
        int grade = this.mPropertyData.GetEquipMeta().Grade;
        // The refine row depends on the player's job, the equipment grade and the slot position,
        // so two pieces of the same grade in different slots can cost differently.
        int id = GoldEquipRefineDao.ConvertId((int)job, grade, this.mEquipPos);
        GoldEquipRefineMeta refineMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipRefineDB, id) as GoldEquipRefineMeta;
        this.mNeedMoney.text = refineMeta.ExpendMoney.ToString();
        // Cleared before refilling so a redraw after a bag change does not add to the previous
        // cost entries.
        this.mCostDatas.Clear();
        string[] needMat = refineMeta.ExpendMat.Split(",");
        for (int i = 0; i < needMat.Length; i++)
        {
            if (!string.IsNullOrEmpty(needMat[i]))
            {
                this.mCostDatas.Add(needMat[i]);
            }
        }
        this.mCostList.numItems = this.mCostDatas.Count;
        // Must run before the controllers and numItems below, which read the list counts it
        // produces.
        this.SetPropData();
        // Index 1 shows the list and index 0 shows the empty text set in OnCreate.
        this.propOldCon.selectedIndex = this.mOldPropDataList.Count > 0 ? 1 : 0;
        this.propNewCon.selectedIndex = this.mNewPropDataList.Count > 0 ? 1 : 0;
        this.mOldPropList.numItems = this.mOldPropDataList.Count;
        this.mNewPropList.numItems = this.mNewPropDataList.Count;
        this.mChangeBtn.enabled = this.mNewPropDataList.Count > 0;
        var oldPowerNum = this.mPropertyData.GetGoldEquipRefineOldAttrPower();
        var newPowerNum = this.mPropertyData.GetGoldEquipRefineNewAttrPower();
        this.oldPower.text = LanguageManager.GetFormat("GoldEquipUI_20", oldPowerNum);
        this.newPower.text = LanguageManager.GetFormat("GoldEquipUI_20", newPowerNum);
        this.upjiantou.visible = newPowerNum > oldPowerNum;
        // The change button's c1 controller uses index 2 when candidates raise power. Otherwise it
        // uses 1 when candidates exist and 0 when there are none.
        if (newPowerNum > oldPowerNum)
        {
            this.mChangeBtn.GetController("c1").selectedIndex = 2;
        }
        else
        {
            this.mChangeBtn.GetController("c1").selectedIndex = this.mNewPropDataList.Count > 0 ? 1 : 0;
        }

    }

    /// <summary>
    /// Rebuilds both attribute lists from GetGoldEquipRefineAttrData. Key 0 holds the current
    /// attributes and key 1 holds the refined candidates, and each inner entry maps an attribute
    /// key to its level. Each entry resolves through the attribute database row to an attribute
    /// code and value, and then through the display table to a name, a format and an order.
    /// </summary>
    public void SetPropData()
    {
        this.mOldPropDataList.Clear();
        this.mNewPropDataList.Clear();
        EnumJob job = Singleton<HeroModel>.Instance.GetJob();
        int grade = this.mPropertyData.GetEquipMeta().Grade;
        Dictionary<int, Dictionary<int, int>> propData = new Dictionary<int, Dictionary<int, int>>();
        Dictionary<int, int> oldProp = new Dictionary<int, int>();
        Dictionary<int, int> newProp = new Dictionary<int, int>();
        List<PropData> newUpProp = new List<PropData>();
        propData = this.mPropertyData.GetGoldEquipRefineAttrData();
        if (propData.ContainsKey(0))
        {
            foreach (var prop in propData[0])
            {
                // The row id combines the hero core, the grade, the attribute key and the level.
                // The level is the dictionary value, which is also kept as PropLv.
                int id = GoldEquipAttributeDatabaseDao.ConvertId(EquipCore.HeroSelf, grade, prop.Key, prop.Value);
                GoldEquipAttributeDatabaseMeta dataBase = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, id) as GoldEquipAttributeDatabaseMeta;
                PropData valueData = new PropData();
                int lv = prop.Value;
                string[] propStr = dataBase.Attribute.Split(":");
                int attrCode = int.Parse(propStr[0]);
                int attrValue = int.Parse(propStr[1]);
                AttributeDisplayMeta displayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attrCode) as AttributeDisplayMeta;
                valueData.PropCode = attrCode;
                valueData.PropLv = lv;
                valueData.PropName = displayMeta.Display;
                valueData.PropNow = Singleton<ToolManager>.Instance.GetPropValueById(displayMeta.Attribute, attrValue);
                valueData.Order = displayMeta.Order;
                this.mOldPropDataList.Add(valueData);
                // Dictionary.Add throws when two current entries resolve to the same attribute
                // code. The map is used later to compare candidate values by code.
                oldProp.Add(attrCode, attrValue);
            }


            // Current attributes display in the display table's Order, ascending.
            this.mOldPropDataList.Sort((x, y) => x.Order.CompareTo(y.Order));
        }

        if (propData.ContainsKey(1))
        {
            foreach (var prop in propData[1])
            {
                
                int id = GoldEquipAttributeDatabaseDao.ConvertId(EquipCore.HeroSelf, grade, prop.Key, prop.Value);
                GoldEquipAttributeDatabaseMeta dataBase = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, id) as GoldEquipAttributeDatabaseMeta;
                PropData valueData = new PropData();
                int lv = prop.Value;
                string[] propStr = dataBase.Attribute.Split(":");
                int attrCode = int.Parse(propStr[0]);
                int attrValue = int.Parse(propStr[1]);
                AttributeDisplayMeta displayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attrCode) as AttributeDisplayMeta;
                valueData.PropCode = attrCode;
                valueData.PropLv = lv;
                valueData.PropName = displayMeta.Display;
                valueData.PropNow = Singleton<ToolManager>.Instance.GetPropValueById(displayMeta.Attribute, attrValue);
                valueData.Order = displayMeta.Order;
                // A candidate whose code also exists in the current set goes in the first group,
                // with the arrow shown only when its value is strictly higher. For example,
                // current 100 and candidate 120 shows the arrow, and equal values do not.
                if (oldProp.ContainsKey(attrCode))
                {
                    valueData.IsUp = oldProp[attrCode] < attrValue;
                    this.mNewPropDataList.Add(valueData);
                }
                else
                {
                    
                    // A candidate code absent from the current set is always marked as an increase
                    // and is held back so it lists after the matched ones.
                    valueData.IsUp = true;
                    newUpProp.Add(valueData);
                }
                newProp.Add(attrCode, attrValue);
                // Re-sorting on every pass leaves each group ordered by Order. Matched candidates
                // come first, and then the entirely new codes in their own Order.
                this.mNewPropDataList.Sort((x, y) => x.Order.CompareTo(y.Order));
                newUpProp.Sort((x, y) => x.Order.CompareTo(y.Order));
            }
            for (int i = 0; i < newUpProp.Count; i++)
            {
                this.mNewPropDataList.Add(newUpProp[i]);
            }
            
        }

    }

    /// <summary>
    /// The list broadcasts the selected piece's objId (a uint). A worn piece refines in place
    /// (Equip), one in the bag from the bag (Bag).
    /// </summary>
    public void OnClickLeftEquip(object param)
    {
        // The event argument is unboxed, so it must be a boxed uint, or the cast throws.
        InitProperData((uint)param);
        // An equip position of 0 means the piece is in the bag. A null lookup also falls to Equip,
        // and UpdateUI then shows the empty tip.
        mSelectType = this.mPropertyData != null && this.mPropertyData.GetEquipPos() == 0 ? (int)EquipType.Bag : (int)EquipType.Equip;
        UpdateUI();
    }
    private void InitProperData(uint objId)
    {
        mPropertyData = Singleton<GoldEquipModel>.Instance.GetEquipDataByObjId(objId);
    }

    /// <summary>
    /// The obj from opening the panel is treated exactly like a list click, so it must also be a
    /// boxed objId.
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        // Opening the view clears the refine red dot. The feed view shows it with the list's
        // selected objId.
        Singleton<GoldEquipModel>.Instance.SetRefineRedDotState(false);
        OnClickLeftEquip(obj);
    }

    public override void OnHide()
    {
        // Closes an open check panel with this view. Requests still waiting in the queue are kept.
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.GoldEquipCheckView);
    }
    /// <summary>
    /// True when a better set of candidates should trigger a confirmation before refining. It is
    /// cleared only by cancelling that prompt.
    /// </summary>
    public bool mCheckTips = true;
    /// <summary>
    /// Every listener added here is removed in OnRemoveUIListener with the same handler, so the two
    /// lists must stay in step.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ClickGoldEquipRefineItem, OnClickLeftEquip);
        AddListener(UIEventType.GoldEquipRefine, UpdateUI);
        AddListener(UIEventType.GoldEquipRefineReplace, UpdateUI);
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {

        RemoveListener(UIEventType.ClickGoldEquipRefineItem, OnClickLeftEquip);
        RemoveListener(UIEventType.GoldEquipRefine, UpdateUI);
        RemoveListener(UIEventType.GoldEquipRefineReplace, UpdateUI);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }

}

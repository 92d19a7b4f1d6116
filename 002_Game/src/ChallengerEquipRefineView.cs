/*
 * Drives the refine tab for a challenger-series equipment piece. The selected object id comes from
 * the feed panel or from a click event, and the item's property data is then loaded. UpdateUI
 * redraws four areas: the equipment icon, the old and new attribute lists, the material costs and
 * the hint text. Up to two old attributes can be locked. Their keys, plus a per-lock material
 * cost, are sent with each refine request. A successful refine or replace comes back as a UI event
 * that triggers a redraw. Replace requests that need confirmation go through a local queue so that
 * only one check panel is open at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;

/// <summary>
/// Sub-view inside a tabbed panel. OnCreate must run before any other member, because every widget
/// field is bound there.
/// </summary>
public class ChallengerEquipRefineView : UISubViewBase
{
    private CommonItemCom mItemCost_1;
    private CommonItemCom mItemCost_2;
    private GButton mChangeBtn;
    private GButton mRefineBtn;

    private GComponent mNowEquip;

    private GGroup mGroup;
    private GList mNewPropList;
    private GList mOldPropList;

    private GTextField mNoEquipTips;
    private GTextField mNowEquipname;

    private GTextField newNoAttr;
    private GTextField oldNoAttr;

    private List<PropData> mOldPropDataList = new List<PropData>();
    private List<PropData> mNewPropDataList = new List<PropData>();

    private GTextField textOldStar;
    private GTextField textNewStar;
    private GTextField textDes;

    private GImage imageTipUp;
    private GImage imageTipDown;

    private ChallengerEquipRefineSheetCom _refineSheetCom;
    private Controller _ctShowReView;
    /// <summary>
    /// Pending confirmation dialogs. ShowCheck adds to this queue and opens at most one check panel
    /// per call.
    /// </summary>
    private Queue<UIParamTipCheck> _tipsCheckViewDataList = new Queue<UIParamTipCheck>();
    // 锁定的词条
    private Dictionary<int, PropData> _dicLockPropData = new Dictionary<int, PropData>();

    /// <summary>
    /// Property data of the selected item. It is null when the selected id resolves to nothing, and
    /// UpdateUI then shows only the no-equipment tip.
    /// </summary>
    private ItemPropertyData mPropertyData;

    /// <summary>
    /// Slot position from the item's equipment meta, cached by UpdateEquip. Every refine-meta
    /// lookup uses it, so UpdateEquip must run before the cost, hint or lock code reads it.
    /// </summary>
    private int mEquipPos;
    private uint _selObjId;
    /// <summary>
    /// Refine throttle. After a request is sent, the flag goes false and the server time is stored.
    /// A new request is then blocked until the refine response event arrives or 0.5 seconds pass.
    /// </summary>
    private bool _canRefine = true;
    private double _RefineTime = 0;

    /// <summary>
    /// Looks up each named child once and attaches the list renderers and click handlers. A renamed
    /// child in the UI package makes the matching field null here.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        mGroup = view.GetChild("refine").asGroup;

        mNoEquipTips = view.GetChild("NoEquipTips").asTextField;
        mNoEquipTips.visible = false;

        mNowEquipname = view.GetChild("nowequipname").asTextField;

        mNowEquip = view.GetChild("nowequipicon").asCom;

        oldNoAttr = view.GetChild("oldNoAttr").asTextField;
        textDes = view.GetChild("textDes").asTextField;
        // The empty-list captions are fixed text, so they are set once here and not on every
        // redraw.
        oldNoAttr.text = LanguageManager.Get("ChallengerEquipUI_17");

        mOldPropList = view.GetChild("oldProplist").asList;
        mOldPropList.itemRenderer = OnOldPropListItemRender;

        newNoAttr = view.GetChild("newNoAttr").asTextField;
        newNoAttr.text = LanguageManager.Get("ChallengerEquipUI_18");
        textOldStar = view.GetChild("textOldStar").asTextField;
        textNewStar = view.GetChild("textNewStar").asTextField;

        mNewPropList = view.GetChild("newProplist").asList;
        mNewPropList.itemRenderer = OnNewPropListItemRender;

        mChangeBtn = view.GetChild("change").asButton;
        mChangeBtn.onClick.Add(OnClickChangeBtn);

        mRefineBtn = view.GetChild("yes").asButton;
        mItemCost_1 = view.GetChild("itemCost_1") as CommonItemCom;
        mItemCost_2 = view.GetChild("itemCost_2") as CommonItemCom;

        mRefineBtn.onClick.Add(OnClickRefineBtn);

        _refineSheetCom = view.GetChild("sheetCom") as ChallengerEquipRefineSheetCom;
        _ctShowReView = view.GetController("ctShowReView");
        // Switching this controller away from page 0 fills the refine sheet; see
        // OnCtShowReViewChange.
        _ctShowReView.onChanged.Add(OnCtShowReViewChange);

        imageTipUp = view.GetChild("imageTipUp").asImage;
        imageTipDown = view.GetChild("imageTipDown").asImage;
    }

    /// <summary>
    /// Reads the current selection from the feed panel each time the tab opens. Locks belong to one
    /// item, so they are dropped only when the id differs from the last one shown. Returning to the
    /// same item keeps them.
    /// </summary>
    public override void OnShow(int pageType, object obj)
    {
        ChallengerEquipFeedView panel = MonoSingleton<UIMgr>.Instance.GetPanel("ChallengerEquipFeedView") as ChallengerEquipFeedView;
        uint oldObjId = _selObjId;

        _selObjId = panel.GetSelObjId();
        if (oldObjId != _selObjId)
            ClearDicLockPropData();

        InitProperData();
        UpdateUI();
    }

    /// <summary>
    /// Resets the throttle so a stale timestamp cannot block the next visit. It also closes any
    /// check panel this view opened and clears the refine red dot.
    /// </summary>
    public override void OnHide()
    {
        _canRefine = true;
        _RefineTime = 0;
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.ChallengerEquipCheckView);
        Singleton<ChallengerEquipModel>.Instance.SetRefineRedDotState(false);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ClickChallengerEquipRefineItem, OnClickLeftEquip);
        AddListener(UIEventType.ChallengerEquipRefine, onChallengerEquipRefine);
        AddListener(UIEventType.ChallengerEquipRefineReplace, OnChallengerEquipRefineReplace);
        AddListener(UIEventType.ChallengerEquipLockAttrChange, OnChallengerEquipLockAttrChange);
        // Any bag change redraws the view, because the cost counters compare required amounts with
        // current holdings.
        AddListener(UIEventType.OnBagChange, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ClickChallengerEquipRefineItem, OnClickLeftEquip);
        RemoveListener(UIEventType.ChallengerEquipRefine, onChallengerEquipRefine);
        RemoveListener(UIEventType.ChallengerEquipRefineReplace, OnChallengerEquipRefineReplace);
        RemoveListener(UIEventType.ChallengerEquipLockAttrChange, OnChallengerEquipLockAttrChange);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
    }

    /// <summary>
    /// Page 0 is the default page that InitProperData selects. Only other pages fill the sheet,
    /// using the hero job, the slot, the grade and the current awaken star.
    /// </summary>
    private void OnCtShowReViewChange(EventContext context)
    {
        if (_ctShowReView.selectedIndex == 0)
            return;

        if (mPropertyData == null)
            return;

        ItemEquipMeta equipMeta = mPropertyData.GetEquipMeta();

        if (equipMeta == null)
            return;

        _refineSheetCom.SetData((int)Singleton<HeroModel>.Instance.GetJob(), (int)equipMeta.EquipPos, equipMeta.Grade, mPropertyData.GetChallengerAwakenStar());
    }

    /// <summary>
    /// The index is the 1-based row key (row index + 1) made by the old-list renderer. The button's
    /// current selected state is taken as the wanted state, so unselected means unlock. Unlocking
    /// an index that was not locked only refreshes the cost.
    /// </summary>
    private void OnClickLockAttr(int index, PropData propData, GButton btn)
    {
        int key = index;
        if (!btn.selected)
        {
            PropData oldData;
            if (_dicLockPropData.TryGetValue(key, out oldData))
            {
                _dicLockPropData.Remove(key);
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ChallengerEquipUI_59"));
            }
            UpdateCost();
            return;
        }

        // At most two attributes can be locked. A third attempt shows a tip and resets the button,
        // so the dictionary never holds more than two keys.
        if (_dicLockPropData.Count >= 2)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ChallengerEquipUI_58"));
            btn.selected = false;
            return;
        }

        _dicLockPropData.Add(key, propData);

        int job = (int)Singleton<HeroModel>.Instance.GetJob();

        var equipMeta = mPropertyData.GetEquipMeta();
        int grade = equipMeta.Grade;

        int level = mPropertyData.GetChallengerAwakenStar();
        // The lock tip shows the cost of one lock. The refine meta is looked up by job, slot and
        // awaken star; the grade read above is not part of the key.
        ChallengerEquipRefineMeta refineMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipRefineMeta(job, mEquipPos, level);

        if (refineMeta != null)
        {
            // CloseExpend is an "itemId:count" string giving the cost of one lock. For example,
            // "X:5" means 5 of item X for each locked attribute.
            ItemInfo lockExpend = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(refineMeta.CloseExpend, ":");
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, lockExpend.itemId, true) as ItemMeta;
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("ChallengerEquipUI_60", lockExpend.itemCount, itemMeta.Name));
        }

        UpdateCost();
    }

    /// <summary>
    /// Event handler for picking an equipment in the left list. The param must be a boxed uint, or
    /// the casts throw. Locks are cleared only when the pick is a different item, as in OnShow.
    /// </summary>
    public void OnClickLeftEquip(object param)
    {
        if (_selObjId != (uint)param)
            ClearDicLockPropData();

        _selObjId = (uint)param;
        InitProperData();

        UpdateUI();
    }

    private void OnChallengerEquipRefineReplace(object obj)
    {
        UpdateUI();
    }
    private void OnChallengerEquipLockAttrChange(object obj)
    {
        UpdateAttr();
    }
    /// <summary>
    /// The server replied to a refine, so the throttle is released at once instead of waiting for
    /// the 0.5-second window.
    /// </summary>
    private void onChallengerEquipRefine(object obj)
    {
        _canRefine = true;
        UpdateUI();
    }
    /// <summary>
    /// Runs a full check before sending a refine request. The steps are throttle, max star,
    /// material count, lock material count, and then an optional confirmation.
    /// </summary>
    private void OnClickRefineBtn(EventContext context)
    {
        // Blocked only while a request is pending and less than 0.5 seconds have passed. For
        // example, a request sent at time 100.0 blocks clicks at 100.3 but allows one at 100.6,
        // even if no reply has come.
        if (!_canRefine && (Singleton<TimeManager>.Instance.ServerTimeSecDouble <= (_RefineTime + 0.5f)))
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ChallengerEquipUI_68"));
            return;
        }

        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        int grade = mPropertyData.GetEquipMeta().Grade;
        int level = mPropertyData.GetChallengerAwakenStar();
        ChallengerEquipRefineMeta refineMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipRefineMeta(job, mEquipPos, level);
        // No refine meta for the current star means the star cap for this grade is reached. The
        // tip shows the grade's MaxStar instead of sending a request.
        if (refineMeta == null)
        {
            // 星级达到最大值，请升阶继续精炼！
            ChallengerEquipGradeMeta gradeMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
            string maxTips = LanguageManager.GetFormat("ChallengerEquipUI_55", gradeMeta.MaxStar);
            Singleton<ToolManager>.Instance.ShowLineTip(maxTips);
            return;
        }

        ItemInfo expendMatCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(refineMeta.ExpendMat, ":");
        // When materials are short, this returns silently with no tip of its own.
        bool isenough = Singleton<ItemModel>.Instance.CheckItemCount(expendMatCost.itemId, expendMatCost.itemCount);
        if (!isenough)
            return;

        ItemInfo closeExpendCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(refineMeta.CloseExpend, ":");
        int lockCount = _dicLockPropData.Count;
        uint lockAttrDb1 = 0;
        uint lockAttrDb2 = 0;
        // Lock keys start at 1, so 0 in either slot means no lock. With one lock, for example key
        // 3, the request carries 3 and 0.
        int[] lockAttrDBs = _dicLockPropData.Keys.Take(2).ToArray();
        if (lockAttrDBs.Length != 0)
            lockAttrDb1 = (uint)lockAttrDBs[0];
        if (lockAttrDBs.Length > 1)
            lockAttrDb2 = (uint)lockAttrDBs[1];

        if (lockCount > 0)
        {
            // The lock cost scales with the number of locks. For example, 5 per lock with 2 locks
            // needs 10, checked as one total.
            int totalCount = closeExpendCost.itemCount * lockCount;
            isenough = Singleton<ItemModel>.Instance.CheckItemCount(closeExpendCost.itemId, totalCount);
            if (!isenough)
                return;
        }

        // 获取属性列表
        Dictionary<int, PerEntry> newAttrs = mPropertyData.GetChallengerEquipRefineNewAttrData();
        // 精炼提示
        string tips = "";
        // Builds a list of new attributes that GetSaveRefineAttrTip flags for this job, slot and
        // grade. A flagged attribute is left out when its key + 1 is locked, the same +1 offset
        // the lock buttons use. A non-empty list means the player is asked to confirm before
        // refining.
        foreach (var item in newAttrs)
        {
            // 获取属性
            int attrDb = ChallengerEquipAttrDbDao.ConvertId((int)GenerateType.Refine, item.Value.Key, item.Value.Val);

            if (Singleton<ChallengerEquipModel>.Instance.GetSaveRefineAttrTip(job, mEquipPos, grade, item.Value.Key) && !_dicLockPropData.TryGetValue(item.Key + 1, out PropData pp))
            {
                // The attribute row string is split on ':' as "prop:value". Only the prop id is
                // used, to find the display name. The text itself shows the entry's Val.
                string[] attribute = (Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, attrDb, true) as ChallengerEquipAttrDbMeta).Attribute.Split(":");
                int prop = int.Parse(attribute[0]);
                int value = int.Parse(attribute[1]);
                AttributeDisplayMeta displayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, prop, true) as AttributeDisplayMeta;
        
                if (string.IsNullOrEmpty(tips))
                {
                    tips = LanguageManager.GetFormat("ChallengerEquipUI_62", displayMeta.Display, item.Value.Val);
                }
                else
                {
                    // Later matches are joined with "、" so the tip reads as one list.
                    tips += "、" + LanguageManager.GetFormat("ChallengerEquipUI_62", displayMeta.Display, item.Value.Val);
                }
                    
            }
        }

        if (string.IsNullOrEmpty(tips))
        {
            // An item with a positive equip position is refined as worn, and one with position 0
            // as in the bag. The view starts the throttle in both cases.
            if (mPropertyData.GetEquipPos() > 0)
            {
                Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipRefine(grade, ChallengerEquipModel.EquipOp.Equiped, mPropertyData.ObjId, lockAttrDb1, lockAttrDb2);
            }

            else if (mPropertyData.GetEquipPos() == 0)
            {
                Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipRefine(grade, ChallengerEquipModel.EquipOp.NotEquiped, mPropertyData.ObjId, lockAttrDb1, lockAttrDb2);
            }

            _canRefine = false;
            _RefineTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        }
        else
        {
            string strContent = LanguageManager.GetFormat("ChallengerEquipUI_63", tips);
            // The confirmation goes through ToolManager's dialog and not the local queue. The
            // request and the throttle start only in the OK callback, so cancelling leaves the
            // view able to refine.
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), strContent, () =>
            {
                if (mPropertyData.GetEquipPos() > 0)
                {
                    Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipRefine(grade, ChallengerEquipModel.EquipOp.Equiped, mPropertyData.ObjId, lockAttrDb1, lockAttrDb2);
                }

                else if (mPropertyData.GetEquipPos() == 0)
                {
                    Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipRefine(grade, ChallengerEquipModel.EquipOp.NotEquiped, mPropertyData.ObjId, lockAttrDb1, lockAttrDb2);
                }

                _canRefine = false;
                _RefineTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
            }, null, UIParamTipCheck.CtType.OK_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel, "ChallengerEquipRefineNoTip", 0, "", null);
        }

    }


    /// <summary>
    /// Asks the server to swap the refined result in. It follows the same pattern as refining, but
    /// it checks the old attributes, which the swap would drop. It has no throttle and no material
    /// check.
    /// </summary>
    private void OnClickChangeBtn(EventContext context)
    {
        if (mPropertyData == null)
        {
            return;
        }
        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        int grade = mPropertyData.GetEquipMeta().Grade;
        int level = mPropertyData.GetChallengerAwakenStar();
        ChallengerEquipRefineMeta refineMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipRefineMeta(job, mEquipPos, level);

        Dictionary<int, PerEntry> oldAttrs = mPropertyData.GetChallengerEquipRefineOldAttrData();

        // 精炼提示
        string tips = "";
        // Flagged old attributes go into the warning, because replacing removes them. Locks are
        // not considered here.
        foreach (var item in oldAttrs)
        {
            // 获取属性
            int attrDb = ChallengerEquipAttrDbDao.ConvertId((int)GenerateType.Refine, item.Value.Key, item.Value.Val);

            if (Singleton<ChallengerEquipModel>.Instance.GetSaveRefineAttrTip(job, mEquipPos, grade, item.Value.Key))
            {
                string[] attribute = (Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, attrDb, true) as ChallengerEquipAttrDbMeta).Attribute.Split(":");
                int prop = int.Parse(attribute[0]);
                int value = int.Parse(attribute[1]);
                AttributeDisplayMeta displayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, prop, true) as AttributeDisplayMeta;
                if (string.IsNullOrEmpty(tips))
                {
                    tips = LanguageManager.GetFormat("ChallengerEquipUI_62", displayMeta.Display, item.Value.Val);
                }
                else
                {
                    tips += "、" + LanguageManager.GetFormat("ChallengerEquipUI_62", displayMeta.Display, item.Value.Val);
                }
            }

        }
        if (string.IsNullOrEmpty(tips))
        {

            if (mPropertyData.GetEquipPos() > 0)
            {
                Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipRefineReplace(grade, ChallengerEquipModel.EquipOp.Equiped, mPropertyData.ObjId);
            }

            else if (mPropertyData.GetEquipPos() == 0)
            {
                Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipRefineReplace(grade, ChallengerEquipModel.EquipOp.NotEquiped, mPropertyData.ObjId);
            }
        }
        else
        {
            string strContent = LanguageManager.GetFormat("ChallengerEquipUI_64", tips);
            // Uses the local queued ShowCheck. If a check panel is already open, the request stays
            // in the queue and does not appear now.
            ShowCheck(LanguageManager.Get("ToolManager_1"), strContent, () =>
            {
                if (mPropertyData.GetEquipPos() > 0)
                {
                    Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipRefineReplace(grade, ChallengerEquipModel.EquipOp.Equiped, mPropertyData.ObjId);
                }

                else if (mPropertyData.GetEquipPos() == 0)
                {
                    Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipRefineReplace(grade, ChallengerEquipModel.EquipOp.NotEquiped, mPropertyData.ObjId);
                }
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);

        }
    }

    /// <summary>
    /// Also used as the bag-change handler, so it accepts an ignored parameter. The call order
    /// matters: UpdateEquip sets mEquipPos, and UpdateAttr fills the lists that UpdateInfoAndBtn
    /// reads for the change-button state.
    /// </summary>
    public void UpdateUI(object parm = null)
    {
        if (mPropertyData == null)
        {
            mNoEquipTips.visible = true;
            mNoEquipTips.text = LanguageManager.Get("ChallengerEquipUI_19");
            mGroup.visible = false;
            return;
        }

        mNoEquipTips.visible = false;
        mGroup.visible = true;

        UpdateEquip();
        UpdateAttr();
        UpdateCost();
        UpdateInfoAndBtn();
    }

    private void UpdateEquip()
    {
        ItemEquipMeta equipMeta = mPropertyData.GetEquipMeta();
        mEquipPos = (int)equipMeta.EquipPos;

        CommonEquipCom commonEquip = mNowEquip as CommonEquipCom;

        mNowEquipname.text = equipMeta.Name;

        commonEquip.SetData(mPropertyData, ItemEquipTipSource.Preview, true);
    }
    /// <summary>
    /// Redraws both cost slots from the refine meta. When no meta exists (star cap), both slots are
    /// hidden.
    /// </summary>
    private void UpdateCost()
    {
        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        int grade = mPropertyData.GetEquipMeta().Grade;
        int level = mPropertyData.GetChallengerAwakenStar();
        ChallengerEquipRefineMeta refineMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipRefineMeta(job, mEquipPos, level);

        if (refineMeta != null)
        {
            // 刷新精炼消耗道具
            ItemInfo expendMatCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(refineMeta.ExpendMat, ":");
            // The count text uses one format when holdings cover the need and another when they do
            // not. For example, holding 3 of 5 uses the short format.
            mItemCost_1.SetData(expendMatCost.itemId, expendMatCost.itemCount, false, true, false);
            // Set replaces the previous click handler, so repeated redraws do not stack tip
            // handlers.
            mItemCost_1.onClick.Set(() =>
            {
                Singleton<ToolManager>.Instance.ShowItemTip(expendMatCost.itemId, null, ItemEquipTipSource.Preview);
            });
            int myCount = (int)Singleton<ItemModel>.Instance.GetItemCount(expendMatCost.itemId);
            if (myCount >= expendMatCost.itemCount)
                mItemCost_1.SetCountText(string.Format(LanguageManager.Get("DragonEquipTips5"), myCount, expendMatCost.itemCount));
            else
                mItemCost_1.SetCountText(string.Format(LanguageManager.Get("DragonEquipTips6"), myCount, expendMatCost.itemCount));
            mItemCost_1.visible = true;

            // 刷新锁定的消耗道具
            ItemInfo closeExpendCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo(refineMeta.CloseExpend, ":");
            int lockCount = _dicLockPropData.Count;
            // With no locks, the total is 0. The lock-cost slot stays visible with a zero
            // requirement and counts as covered.
            int totalCount = closeExpendCost.itemCount * lockCount;
            mItemCost_2.SetData(closeExpendCost.itemId, totalCount, false, true, false);
            mItemCost_2.onClick.Set(() =>
            {
                Singleton<ToolManager>.Instance.ShowItemTip(closeExpendCost.itemId, null, ItemEquipTipSource.Preview);
            });
            int myCount1 = (int)Singleton<ItemModel>.Instance.GetItemCount(closeExpendCost.itemId);
            if (myCount1 >= totalCount)
                mItemCost_2.SetCountText(string.Format(LanguageManager.Get("DragonEquipTips5"), myCount1, totalCount));
            else
                mItemCost_2.SetCountText(string.Format(LanguageManager.Get("DragonEquipTips6"), myCount1, totalCount));
            mItemCost_2.visible = true;
        }
        else
        {
            mItemCost_1.visible = false;
            mItemCost_2.visible = false;
        }
    }
    /// <summary>
    /// Rebuilds both attribute lists, then sets each list's row count so FairyGUI re-renders rows
    /// through the item renderers. An empty list is swapped for its caption.
    /// </summary>
    private void UpdateAttr()
    {
        SetPropData();

        mOldPropList.visible = mOldPropDataList.Count > 0;
        oldNoAttr.visible = mOldPropDataList.Count <= 0;
        mNewPropList.visible = mNewPropDataList.Count > 0;
        newNoAttr.visible = mNewPropDataList.Count <= 0;

        mOldPropList.numItems = mOldPropDataList.Count;
        mNewPropList.numItems = mNewPropDataList.Count;


        int oldStar = mPropertyData.GetChallengerEquipRefineOldStarNum();
        int newStar = mPropertyData.GetChallengerEquipRefineNewStarNum();
        textOldStar.text = LanguageManager.GetFormat("ChallengerEquipUI_67", oldStar);
        textNewStar.text = LanguageManager.GetFormat("ChallengerEquipUI_67", newStar);

        // The up and down arrows compare the star counts before and after refining. Equal counts
        // show neither arrow.
        imageTipUp.visible = oldStar < newStar;
        imageTipDown.visible = newStar < oldStar;
    }

    /// <summary>
    /// Sets the hint text and the change button. The change button is enabled only when a refined
    /// result exists and the star cap has not been reached.
    /// </summary>
    private void UpdateInfoAndBtn()
    {
        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        int grade = mPropertyData.GetEquipMeta().Grade;
        int level = mPropertyData.GetChallengerAwakenStar();
        ChallengerEquipRefineMeta refineMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipRefineMeta(job, mEquipPos, level);
        if (refineMeta == null)
        {
            // 当前装备的精炼已达到上限XX星，请升阶继续精炼。
            ChallengerEquipGradeMeta gradeMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
            textDes.text = LanguageManager.GetFormat("ChallengerEquipUI_55", gradeMeta.MaxStar);
            mChangeBtn.enabled = false;
        }
        else
        {
            mChangeBtn.enabled = mNewPropDataList.Count > 0;

            int oldStar = mPropertyData.GetChallengerEquipRefineOldStarNum();
            // Button controller page 2 marks a result that raises the star count, page 1 any other
            // result, and page 0 no result.
            if (mPropertyData.GetChallengerEquipRefineNewStarNum() > oldStar)
                mChangeBtn.GetController("c1").selectedIndex = 2;
            else
                mChangeBtn.GetController("c1").selectedIndex = mNewPropDataList.Count > 0 ? 1 : 0;

            ChallengerEquipGradeMeta gradeMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade - 1);
            ChallengerEquipGradeMeta cuurrGradeMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
            ChallengerEquipGradeMeta nextGradeMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade + 1);

            // 精炼到指定的MaxStar后，才会提示升阶
            if (level < cuurrGradeMeta.MaxStar)
            {
                if (gradeMeta != null)
                {
                    textDes.text = LanguageManager.GetFormat("ChallengerEquipUI_56", gradeMeta.LvMax, cuurrGradeMeta.MaxStar);
                }
                else
                {
                    textDes.text = "";
                }
            }
            else
            {
                if (nextGradeMeta != null)
                    textDes.text = LanguageManager.GetFormat("ChallengerEquipUI_56", cuurrGradeMeta.LvMax, nextGradeMeta.MaxStar);
                else
                    textDes.text = LanguageManager.GetFormat("ChallengerEquipUI_57", cuurrGradeMeta.LvMax);
            }
        }
    }

    /// <summary>
    /// Checks whether a 1-based row key is locked, using the same key scheme as OnClickLockAttr.
    /// </summary>
    private bool IsLockAttr(int index)
    {
        int key = index;
        PropData data;
        if (_dicLockPropData.TryGetValue(key, out data))
            return true;
        return false;
    }

    /// <summary>
    /// Renders the refined-result rows. These rows have no lock button, because only old attributes
    /// can be locked.
    /// </summary>
    private void OnNewPropListItemRender(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        GTextField attrName = item.GetChild("propName").asTextField;
        GTextField attrValue = item.GetChild("propNum").asTextField;
        GTextField textLevel = item.GetChild("textLevel").asTextField;
        GImage imageTipUp = item.GetChild("imageTipUp").asImage;
        GImage imageTipDown = item.GetChild("imageTipDown").asImage;
        GButton btn = item.GetChild("btnLock").asButton;
        Controller ctLevel = item.GetController("cLv");

        PropData propData = mNewPropDataList[index];

        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        int grade = mPropertyData.GetEquipMeta().Grade;

        // 有改变的词条
        if (Singleton<ChallengerEquipModel>.Instance.GetSaveRefineAttrTip(job, mEquipPos, grade, propData.key))
        {
            attrName.text = "[color=#529049]" + propData.PropName + "[/color]";
            attrValue.text = "[color=#529049]" + propData.PropNow + "[/color]";
        }
        else
        {
            attrName.text = propData.PropName;
            attrValue.text = propData.PropNow;
        }
        // The level controller supports pages 0 through 6. A level of 7 or more falls back to page
        // 0, while the number text still shows the real level. For example, level 9 shows page 0
        // with "9".
        ctLevel.selectedIndex = propData.PropLv < 7 ? propData.PropLv : 0;
        textLevel.text = propData.PropLv.ToString();

        imageTipUp.visible = propData.IsUp;
        imageTipDown.visible = propData.IsDown;
        btn.visible = false;
    }

    /// <summary>
    /// Renders the current-attribute rows, which carry the lock toggles. Rows are recycled, so the
    /// lock state is re-read from the dictionary each time.
    /// </summary>
    private void OnOldPropListItemRender(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        GTextField attrName = item.GetChild("propName").asTextField;
        GTextField attrValue = item.GetChild("propNum").asTextField;
        GTextField textLevel = item.GetChild("textLevel").asTextField;
        GImage imageTipUp = item.GetChild("imageTipUp").asImage;
        GImage imageTipDown = item.GetChild("imageTipDown").asImage;
        GButton btnLock = item.GetChild("btnLock").asButton;
        Controller ctLevel = item.GetController("cLv");

        PropData propData = mOldPropDataList[index];
        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        int grade = mPropertyData.GetEquipMeta().Grade;

        if (Singleton<ChallengerEquipModel>.Instance.GetSaveRefineAttrTip(job, mEquipPos, grade, propData.key))
        {
            attrName.text = "[color=#529049]" + propData.PropName + "[/color]";
            attrValue.text = "[color=#529049]" + propData.PropNow + "[/color]";
        }
        else
        {
            attrName.text = propData.PropName;
            attrValue.text = propData.PropNow;
        }
        ctLevel.selectedIndex = propData.PropLv < 7 ? propData.PropLv : 0;
        textLevel.text = propData.PropLv.ToString();

        imageTipUp.visible = false;
        imageTipDown.visible = false;
        btnLock.visible = true;
        // Row index + 1 is the lock key, so key 0 stays free to mean "no lock" in the refine
        // request.
        btnLock.selected = IsLockAttr(index + 1);
        // Set replaces the handler of the recycled row, so each click uses this row's index and
        // data and not an earlier one.
        btnLock.onClick.Set(() =>
        {
            OnClickLockAttr(index + 1, propData, btnLock);
        });
    }

    private void ClearDicLockPropData()
    {
        _dicLockPropData.Clear();
    }

    /// <summary>
    /// Queue-based confirmation. The new entry is always added first. Nothing is shown during a
    /// user guide or while a check panel is already open. Otherwise the oldest queued entry is
    /// shown, which is not always the one just added.
    /// </summary>
    public void ShowCheck(string title, string content, Action funcOk, Action funcCancel, UIParamTipCheck.CtType cType
                     , string okStr = "", string cancelStr = "", int keepTime = 0,
                     UIParamTipCheck.KeepType keepType = UIParamTipCheck.KeepType.Cancel)
    {
        _tipsCheckViewDataList.Enqueue(new UIParamTipCheck(title, content, funcOk, funcCancel, cType, okStr, cancelStr, keepTime, keepType));

        if (Singleton<UserGuideModule>.Instance.IsUserGuiding())
            return;

        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.ChallengerEquipCheckView))
            return;

        UIParamTipCheck firstData;
        if (!_tipsCheckViewDataList.TryDequeue(out firstData))
            return;

        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerEquipCheckView, 0, false, firstData);
    }

    /// <summary>
    /// Turns the item's raw refine entries into display rows, with the old and new groups kept
    /// apart. The entry order is kept; the Order field is filled but nothing sorts by it.
    /// </summary>
    public void SetPropData()
    {
        mOldPropDataList.Clear();
        mNewPropDataList.Clear();

        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        int grade = mPropertyData.GetEquipMeta().Grade;

        Dictionary<int, List<PerEntry>> dicAttrData = new Dictionary<int, List<PerEntry>>();

        // The result is indexed by AttrType. A missing Old or New group leaves that list empty,
        // which shows the "no attributes" caption.
        dicAttrData = mPropertyData.GetChallengerEquipRefineAttrDataList();
        Dictionary<int, PropData> dicOldProp = new Dictionary<int, PropData>();       // 上一次的属性
        Dictionary<int, PropData> dicNewPropData = new Dictionary<int, PropData>();   // 新的属性

        if (dicAttrData.ContainsKey((int)AttrType.Old))
        {
            for (int i = 0; i < dicAttrData[(int)AttrType.Old].Count; i++)
            {
                PerEntry entry = dicAttrData[(int)AttrType.Old][i];
                // Each entry's Key and Val are combined by ConvertId into an attribute-row id. The
                // row's "prop:value" string gives the display meta id and the raw value to format.
                // Val is also used as the shown level.
                int attrDb = ChallengerEquipAttrDbDao.ConvertId((int)GenerateType.Refine, entry.Key, entry.Val);
                ChallengerEquipAttrDbMeta attrDbMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, attrDb, true) as ChallengerEquipAttrDbMeta;

                PropData propData = new PropData();

                int level = entry.Val;
                string[] attribute = attrDbMeta.Attribute.Split(":");
                int prop = int.Parse(attribute[0]);
                int value = int.Parse(attribute[1]);
                AttributeDisplayMeta displayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, prop, true) as AttributeDisplayMeta;

                propData.key = entry.Key;
                propData.value = entry.Val;
                propData.PropCode = prop;
                propData.PropLv = level;
                propData.PropName = displayMeta.Display;
                propData.PropNow = Singleton<ToolManager>.Instance.GetPropValueById(displayMeta.Attribute, value);
                propData.Order = displayMeta.Order;

                mOldPropDataList.Add(propData);
            }
        }

        if (dicAttrData.ContainsKey((int)AttrType.New))
        {
            for (int i = 0; i < dicAttrData[(int)AttrType.New].Count; i++)
            {
                PerEntry entry = dicAttrData[(int)AttrType.New][i];
                int attrDb = ChallengerEquipAttrDbDao.ConvertId((int)GenerateType.Refine, entry.Key, entry.Val);
                ChallengerEquipAttrDbMeta attrDbMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, attrDb, true) as ChallengerEquipAttrDbMeta;

                PropData propData = new PropData();

                int level = entry.Val;
                string[] attribute = attrDbMeta.Attribute.Split(":");
                int prop = int.Parse(attribute[0]);
                int value = int.Parse(attribute[1]);
                AttributeDisplayMeta displayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, prop, true) as AttributeDisplayMeta;

                propData.key = entry.Key;
                propData.value = entry.Val;
                propData.PropCode = prop;
                propData.PropLv = level;
                propData.PropName = displayMeta.Display;
                propData.PropNow = Singleton<ToolManager>.Instance.GetPropValueById(displayMeta.Attribute, value);
                propData.Order = displayMeta.Order;

                mNewPropDataList.Add(propData);
            }
        }
    }

    /// <summary>
    /// Resets the review controller to page 0, which does not fill the sheet, and loads the
    /// selected item's data. This can be null when nothing is selected.
    /// </summary>
    private void InitProperData()
    {
        _ctShowReView.selectedIndex = 0;
        mPropertyData = Singleton<ChallengerEquipModel>.Instance.GetEquipDataByObjId(_selObjId);
    }

    // 属性显示
    public class PropData
    {
        public int key { get; set; }
        public int value { get; set; }
        public int PropCode { get; set; }
        public int PropLv { get; set; }

        public int Order { get; set; }

        public string PropName { get; set; }
        public string PropNow { get; set; }

        public bool IsUp { get; set; }
        public bool IsDown { get; set; }
    }

    /// <summary>
    /// Keys into the dictionary returned by GetChallengerEquipRefineAttrDataList: 0 holds the
    /// current attributes and 1 the refined result.
    /// </summary>
    public enum AttrType
    {
        Old = 0,
        New= 1,
    }

    public enum EquipType
    {
        Equip= 1,
        Bag= 2,
    }
}

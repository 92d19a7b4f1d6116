/*
 * Drives an equipment star-upgrade tab. It takes the equipment chosen in EquipStrengthModel,
 * gathers matching bag equipment as upgrade material, lets the player pick materials in a popup
 * list, and sends the upgrade request. InitProperData loads the current item, the cost of the next
 * star and the candidate list, then clears any selection. UpdateUI redraws everything from those
 * fields, so the two run in that order on show and on the ClickEquipItem and EquipLvup events.
 * Selections are stored as positions in mBagEquipData: mSelectIndexs holds live edits and
 * lastSelectIndexs holds the last confirmed set, so closing the popup can roll back.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class EquipSubUpgradeView : UISubViewBase
{
    /// <summary>
    /// One entry per row of mQualityList. Each row formats its text from the entry at its own
    /// index, so the row count comes from this list's Count.
    /// </summary>
    System.Collections.Generic.List<string> equipLevelDatas = new System.Collections.Generic.List<string>();

    GComponent mQhMaxTips;
    GTextField mQhMaxTipsText;
    GTextField mNoEquipTips;
    GGroup mGroup;

    GTextField mTips;
    GTextField mNowequipname;
    GComponent mNowequip;
    GButton mNowEquipBtn;
    GImage addImg;


    /// <summary>
    /// Candidate material equipment for the current item, rebuilt and sorted by InitProperData. The
    /// numbers in mSelectIndexs and lastSelectIndexs are positions in this list.
    /// </summary>
    private System.Collections.Generic.List<ItemPropertyData> mBagEquipData = new List<ItemPropertyData>();
    private System.Collections.Generic.List<int> mSelectIndexs = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Snapshot of mSelectIndexs taken when the popup is confirmed. The mask button copies it back
    /// so that unconfirmed clicks are discarded.
    /// </summary>
    private System.Collections.Generic.List<int> lastSelectIndexs = new System.Collections.Generic.List<int>();

    GComponent costvalue;
    GRichTextField mSuccess;

    GTextField mNeedItemNum;

    GTextField mNeedMoney;
    GLoader mItemicon;

    GTextField mNowlevel;
    GTextField mNextlevel;

    GList mPropList;
    ItemPropertyData mPropertyData;

    System.Collections.Generic.Dictionary<int, int> mEquipProp;
    System.Collections.Generic.Dictionary<int, int> mEquipPropNext;

    GList mQualityList;

    GButton _btnSkillTips;
    GTextField _skillDes;
    EquipSkillCom _equipSkill;

    GLoader mNowQuailty;
    GLoader mNextQuality;

    GComponent mEquipSelect;
    GList mEquipSelectList;

    GTextField mEquipTips;

    /// <summary>
    /// First confirmed material. Its item id fills the cost slot. While it is null, UpdateUI shows
    /// the add image and OnClickEquipBtn refuses to upgrade.
    /// </summary>
    private ItemPropertyData mSelectEquipData = null; //选择的非自动选择的一条装备数据
    GTextField mUpgradeEquipName;
    GButton mEquipStrengthBtn;
    GGroup mlinkGroup;

    EquipTipCom _comLeftEquipTip;
    EquipTipCom _comRightEquipTip;

    GImage mCostImg;

    private CommonItemCom mCommonItemCom;

    /// <summary>
    /// Both costs are read from the star-table row for the next star in InitProperData. If no row
    /// is found, they keep the values from the previous item.
    /// </summary>
    private int UpstarCost = 0; // 升星消耗数量
    private int NeedMoney = 0; // 消耗资金数量

    public override void OnCreate(object obj = null)
    {
        addImg = view.GetChild("addImg").asImage;
        mGroup = view.GetChild("upgrade").asGroup;
        mQhMaxTips = view.GetChild("qhMaxTips").asCom;
        this.mQhMaxTips.visible = false;
        this.mQhMaxTipsText = this.mQhMaxTips.GetChild("title").asTextField;
        this.mQhMaxTipsText.text = LanguageManager.Get("EquipUpgradeMax");

        this.mNoEquipTips = view.GetChild("NoEquipTips").asTextField;
        this.mNoEquipTips.visible = false;
        this.mNoEquipTips.text = LanguageManager.Get("EquipNoUpgrade");
        this.mTips = view.GetChild("tips").asTextField;
        this.mTips.visible = false;
        GComponent com = view.GetChild("rightprop").asCom;
        this.mNowequipname = com.GetChild("nowequipname").asTextField;

        this.mNowequip = com.GetChild("nowequipicon").asCom;
        costvalue = com.GetChild("costvalue").asCom;
        mSuccess = costvalue.GetChild("success").asRichTextField;
        this.mSuccess.visible = false;
        costvalue.GetChild("n53").asLoader.visible = false;

        mCostImg = costvalue.GetChild("n54").asImage;
        // Tapping the cost image shows the gold coin item tip, because the money cost is paid in
        // that item.
        mCostImg.onClick.Set(delegate()
        {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.GoldCoin);
        });
        GButton btn = costvalue.GetChild("needitem").asButton;
        // The material slot opens the selection popup. Setting numItems re-renders every row from
        // mSelectIndexs. The link group appears only when there are no candidates, giving the
        // player somewhere to get some.
        btn.onClick.Add(delegate()
        {
            if (this.mPropertyData == null)
            {
                return;
            }

            // Star 10 is treated as the cap everywhere in this class, so a full-star item never
            // opens the picker.
            if (mPropertyData != null && mPropertyData.GetEquipStar() == 10) //当前装备已满星
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipUpStarUI_3"));
                return;
            }

            this.mEquipSelect.visible = true;
            this.mEquipSelectList.numItems = this.mBagEquipData.Count;
            this.mlinkGroup.visible = this.mBagEquipData.Count == 0;
        });

        mCommonItemCom = btn.GetChild("comItem") as CommonItemCom;
        btn.SetXY(135f, 88f);
        this.mNeedItemNum = btn.GetChild("num").asTextField;
        this.mNeedItemNum.text = "";

        costvalue.GetChild("proitem").asButton.visible = false;
        costvalue.GetChild("proadd").asCom.visible = false;
        this.mNeedMoney = costvalue.GetChild("needmoney").asTextField;
        this.mItemicon = costvalue.GetChild("itemicon").asLoader;

        GComponent propTip = com.GetChild("leveltip").asCom;
        propTip.visible = false;

        GComponent qualityTip = com.GetChild("qualityTips").asCom;
        qualityTip.visible = true;
        this.mNowQuailty = qualityTip.GetChild("nowquality").asLoader;
        this.mNextQuality = qualityTip.GetChild("nextquality").asLoader;
        var titleTxt = com.GetChild("equipTitle").asTextField;
        titleTxt.text = LanguageManager.Get("EquipQuality");

        this.mPropList = com.GetChild("proplist").asList; //当前装备增加的属性
            this.mPropList.visible = false;
        this._equipSkill = com.GetChild("equipSkill") as EquipSkillCom;
        this._skillDes = com.GetChild("skillDes") as GTextField;
        this._btnSkillTips = com.GetChild("btnSkillTips") as GButton;
        this.mQualityList = com.GetChild("qualitylist").asList; //洗练属性列表
            this.mQualityList.visible = true;
        this.mQualityList.itemRenderer = OnRenderQualityItem;

        GTextField tipsTxt = propTip.GetChild("tips").asTextField;
        tipsTxt.visible = false;

        this.mEquipStrengthBtn = com.GetChild("yes").asButton;
        mEquipStrengthBtn.onClick.Add(OnClickEquipBtn);
        GTextField enter = mEquipStrengthBtn.GetChild("title").asTextField;
        enter.text = LanguageManager.Get("EquipLvlup");

        this.mUpgradeEquipName = view.GetChild("equipName").asTextField;
        this.mUpgradeEquipName.text = "";

        InitEquipSelect();
    }

    /// <summary>
    /// Builds the material popup: list rendering and clicks, the confirm and mask buttons, two
    /// comparison tip panels owned by the EquipStrengthView panel, and the two link texts.
    /// </summary>
    private void InitEquipSelect()
    {
        this.mEquipSelect = view.GetChild("equipSelect").asCom;
        this.mEquipSelectList = this.mEquipSelect.GetChild("equipList").asList;
        this.mEquipSelectList.itemRenderer = OnRenderSelectItem;
        this.mEquipSelectList.onClickItem.Set(OnClickSelectItem);
        this.mEquipTips = this.mEquipSelect.GetChild("tips").asTextField;
        this.mEquipSelect.GetChild("sureBtn").onClick.Add(delegate()
        {
            // Confirming needs at least UpstarCost picks. OnClickSelectItem already stops more
            // than UpstarCost, so passing here means exactly that many.
            if (this.mSelectIndexs.Count < UpstarCost)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipUpStarUI_1"));
                return;
            }

            // Picks whose GetHasDevelop is true need an extra confirmation before they are
            // accepted as material.
            List<int> needConfirmDevelop = new List<int>();
            for (int i = 0; i < this.mSelectIndexs.Count; i++)
            {
                if (mBagEquipData[this.mSelectIndexs[i]].GetHasDevelop())
                {
                    needConfirmDevelop.Add(this.mSelectIndexs[i]);
                }
            }

            if(needConfirmDevelop.Count > 0)
            {
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("EquipUI_1"),
                    delegate
                    {//确定
                        if (this.mBagEquipData.Count > 0)
                        {
                            if (this.mSelectIndexs.Count > 0)
                            {
                                // Commits the selection. The first pick stands in the cost slot,
                                // the full index set is copied to lastSelectIndexs, and UpdateUI
                                // refreshes the count shown.
                                this.mSelectEquipData = this.mBagEquipData[this.mSelectIndexs[0]];
                                _comLeftEquipTip.Hide();
                                _comRightEquipTip.Hide();
                                lastSelectIndexs.Clear();
                                for (int i = 0; i < this.mSelectIndexs.Count; i++)
                                {
                                    lastSelectIndexs.Add(this.mSelectIndexs[i]);
                                }
                                UpdateUI();
                            }
                        }
                        this.mEquipSelect.visible = false;
                    },
                   delegate
                   {//取消
                       // On cancel, only the developed picks are dropped. The popup stays open,
                       // and resetting numItems redraws the rows so their selected state matches.
                       foreach (var i in needConfirmDevelop)
                       {
                           this.mSelectIndexs.Remove(i);
                       }
                       this.mEquipSelectList.numItems = this.mBagEquipData.Count;
                   });
            }
            else
            {
                // Same commit as the confirmed branch above. If nothing is picked, the popup still
                // closes and the previous confirmed state is left as it was.
                if (this.mBagEquipData.Count > 0)
                {
                    if (this.mSelectIndexs.Count > 0)
                    {
                        this.mSelectEquipData = this.mBagEquipData[this.mSelectIndexs[0]];
                        _comLeftEquipTip.Hide();
                        _comRightEquipTip.Hide();
                        lastSelectIndexs.Clear();
                        for (int i = 0; i < this.mSelectIndexs.Count; i++)
                        {
                            lastSelectIndexs.Add(this.mSelectIndexs[i]);
                        }
                        UpdateUI();
                    }
                }
                this.mEquipSelect.visible = false;
            }
        });
        this.mEquipSelect.GetChild("maskBtn").onClick.Add(
            delegate()
            {
                this.mEquipSelect.visible = false;
                _comLeftEquipTip.Hide();
                _comRightEquipTip.Hide();
                //取消选择,还原mSelectedIndexs数据
                this.mSelectIndexs.Clear();
                // Restores the last confirmed picks. For example, if [0, 2] was confirmed and 3
                // was then clicked, this gives [0, 2] again.
                for (int i = 0; i < this.lastSelectIndexs.Count; i++)
                {
                    this.mSelectIndexs.Add(lastSelectIndexs[i]);
                }
                UpdateUI();
            }
            );

        UIPanelBase panel = MonoSingleton<UIMgr>.Instance.GetPanel("EquipStrengthView");
        _comLeftEquipTip = new EquipTipCom(this.mEquipSelect.GetChild("left").asCom, panel, EnumEquipTipsPos.Left);
        _comRightEquipTip = new EquipTipCom(this.mEquipSelect.GetChild("right").asCom, panel, EnumEquipTipsPos.Right);
        _comLeftEquipTip.Hide();
        _comRightEquipTip.Hide();

        this.mlinkGroup = this.mEquipSelect.GetChild("link").asGroup;
        GTextField Link1 = this.mEquipSelect.GetChild("link1").asTextField;
        GTextField Link2 = this.mEquipSelect.GetChild("link2").asTextField;
        Link1.onClickLink.Set(OnClickLink);
        Link2.onClickLink.Set(OnClickLink);
    }

    /// <summary>
    /// A link's data string is passed straight to JumpPanel as the target to open.
    /// </summary>
    private void OnClickLink(EventContext context)
    {
        string link = (string)context.data;
        Singleton<ToolManager>.Instance.JumpPanel(link);
    }

    /// <summary>
    /// 切换装备时
    /// </summary>
    /// <param name="context"></param>
    private void OnTypeChange(EventContext context)
    {
        // Redraws without reloading, so mPropertyData and the candidate list stay as they were
        // last loaded.
        UpdateUI();
    }

    /// <summary>
    /// Must run before UpdateUI whenever the chosen equipment or the bag may have changed, because
    /// UpdateUI only reads the fields set here.
    /// </summary>
    void InitProperData()
    {
        if (Singleton<EquipStrengthModel>.Instance.mEquipList.Count > 0)
        {
            int index = Singleton<EquipStrengthModel>.Instance.mSelectIndex;
            // An mSelectIndex past the end falls back to the last entry. For example, index 5 with
            // 3 items uses item 2.
            if (index < Singleton<EquipStrengthModel>.Instance.mEquipList.Count)
            {
                mPropertyData = Singleton<EquipStrengthModel>.Instance.mEquipList[index];
            }
            else
            {
                mPropertyData = Singleton<EquipStrengthModel>.Instance.mEquipList[Singleton<EquipStrengthModel>.Instance.mEquipList.Count - 1];
            }
        }
        else
        {
            mPropertyData = null;
        }

        if (mPropertyData != null)
        {
            if (mPropertyData.GetEquipMeta().EquipAscendingStarId != 0) //升星表非空时才取
            {
                equipLevelDatas = Singleton<EquipStrengthModel>.Instance.GetEquipStarProp(mPropertyData.GetEquipMeta().EquipAscendingStarId);
            }

            // The target is the next star, clamped to 1..10. Example: with star table id 37 and
            // current star 4, the star is 5 and the query id is 37*100+5 = 3705. At star 10 the
            // clamp keeps 10, giving 3710.
            int star = Mathf.Clamp(mPropertyData.GetEquipStar() + 1, 1, 10);
            int id = mPropertyData.GetEquipMeta().EquipAscendingStarId * 100 + star;
            EquipAscendingStarMeta meta = Singleton<DaoManager>.Instance.Query(DBName.EquipAscendingStarDB, id) as EquipAscendingStarMeta;
            if (meta != null)
            {
                UpstarCost = meta.UpstarCost; //消耗升级材料数量
                NeedMoney = meta.ExpendMoney; //消耗资金数量
            }

        }

        // The candidate list is cleared every time, so with no current item it stays empty.
        var itemsData = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.EQUIP);
        mBagEquipData.Clear();


        if (itemsData != null && mPropertyData != null)
        {
            for (int i = 0; i < itemsData.Count; i++)
            {
                ItemEquipMeta itemMeta = itemsData[i].GetEquipMeta();
                ItemEquipMeta itemMeta1 = mPropertyData.GetEquipMeta();
                // A candidate must be a different object with the same grade, quality, first
                // required job, slot and weapon type as the current item.
                if (itemsData[i].ObjId != mPropertyData.ObjId && itemMeta.Grade == itemMeta1.Grade
                    && itemMeta.Quality == itemMeta1.Quality && itemMeta.NeedJob[0] == itemMeta1.NeedJob[0]
                    && itemMeta.EquipPos == itemMeta1.EquipPos && itemMeta.WeaponType == itemMeta1.WeaponType)
                {
                    mBagEquipData.Add(itemsData[i]);
                }
            }
        }
        // Unlocked items come first and locked ones last, each group in ascending ObjId order.
        // This keeps positions stable between calls while the bag is unchanged.
        mBagEquipData.Sort(delegate (ItemPropertyData a, ItemPropertyData b)
        {
            bool aBool = Singleton<EquipModel>.Instance.IsLockEquiped(a.GetUniqueId());
            bool bBool = Singleton<EquipModel>.Instance.IsLockEquiped(b.GetUniqueId());
            if ((aBool && bBool) || (!aBool && !bBool))
            {
                return a.ObjId.CompareTo(b.ObjId);
            }
            else if (aBool)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        );

        /////重置数据源
        this.mSelectEquipData = null;
        // Stored indexes point into the list rebuilt above. Clearing them stops an old position
        // from silently naming a different item.
        this.mSelectIndexs.Clear();
        this.lastSelectIndexs.Clear();
    }

    public override void OnShow(int pageType, object obj)
    {
        InitProperData();
        UpdateUI();
    }

    private void OnClickEquipInfoBtn()
    {
        if (mPropertyData == null)
        {
            return;
        }

        Singleton<ToolManager>.Instance.ShowItemTip(mPropertyData.GetItemId());
    }

    /// <summary>
    /// Runs only with a current item, a confirmed material, enough picks and enough gold, in that
    /// order. Each failing check except the gold one shows its own tip.
    /// </summary>
    private void OnClickEquipBtn()
    {
        if(mPropertyData == null)
        {
            return;
        }

        if (mSelectEquipData == null)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("eErr_LvlupStar_343"));
            return;
        }

        if (mSelectIndexs.Count < UpstarCost)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipUpStarUI_1"));
            return;
        }

        // If CheckItemCount returns false, the method stops here and shows no tip of its own.
        if (!Singleton<ItemModel>.Instance.CheckItemCount(Constant.ItemId.GoldCoin, NeedMoney))
        {
            return;
        }

        // Selected candidates are visited in list order, so costItemIds follow bag position rather
        // than click order.
        List<int> needConfirmDevelop = new List<int>();
        for (int i = 0; i < this.mBagEquipData.Count; i++)
        {
            if (mSelectIndexs.Contains(i) && mBagEquipData[i].GetHasDevelop())
            {
                needConfirmDevelop.Add(i);
            }
        }
        List<uint> costItemIds = new List<uint>();
        for (int i = 0; i < this.mBagEquipData.Count; i++)
        {
            if (mSelectIndexs.Contains(i))
            {
                costItemIds.Add(mBagEquipData[i].ObjId);
            }
        }
        // When any chosen material has development, the request goes out only from the dialog's OK
        // button. Otherwise it is sent at once.
        if (needConfirmDevelop.Count > 0)
        {
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("EquipUI_1"),
                delegate {//确定回调
                    Singleton<EquipStrengthModule>.Instance.ReqEquipLvLupStar((int)mPropertyData.ObjId, costItemIds);
                },
                null, UIParamTipCheck.CtType.OkAndCancel, LanguageManager.Get("Global_OKCD"), "", 5, UIParamTipCheck.KeepType.OKHold
            );
        }
        else
        {
            //开启强化
            Singleton<EquipStrengthModule>.Instance.ReqEquipLvLupStar((int)mPropertyData.ObjId, costItemIds);
        }
    }

    /// <summary>
    /// Toggles one candidate in mSelectIndexs, then shows its tip, comparing it against the item
    /// worn in the same slot when one exists.
    /// </summary>
    private void OnClickSelectItem(EventContext context)
    {
        var obj = (context.data as GComponent) as GObject;
        var btn = obj as GButton;
        // The row's data was set to its list position by OnRenderSelectItem, which is how a click
        // maps back to mBagEquipData.
        int index = (int)obj.data;
        ItemPropertyData data = mBagEquipData[index];
        if (data != null)
        {
            // WenShi items above star 1 and locked items are refused. Their button is unselected
            // and no index change happens.
            if(data.GetEquipMeta().EquipPos == EnumEquipPos.WenShi && data.GetEquipStar() > 1)
            {
                btn.selected = false;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipUpStarUI_4"));
                return;
            }

            if (Singleton<EquipModel>.Instance.IsLockEquiped(data.GetUniqueId())) //不能选择加锁装备
            {
                btn.selected = false;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipTips_4"));
                return;
            }
        }

        if (btn.selected)
        {
            if (!mSelectIndexs.Contains(index))
                mSelectIndexs.Add(index);
        }
        else
        {
            mSelectIndexs.Remove(index);
        }

        // 多选自动取消
        if (mSelectIndexs.Count > UpstarCost)
        {
            this.mEquipSelectList.RemoveSelection(index);
            mSelectIndexs.Remove(index);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipUpStarUI_2"));
        }

        //补上装备身上的那一件
        ItemPropertyData bodyEquipData = null;
        // The worn item is looked up only when the clicked item is not itself on the hero, so both
        // panels are used only for a real comparison.
        if (data != null && !Singleton<EquipModel>.Instance.CheckEquipIsOnHero(data.ObjId))
        {
            var equipnewMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, data.GetItemId()) as ItemEquipMeta;
            if (equipnewMeta != null)
            {
                bodyEquipData = Singleton<EquipModel>.Instance.GetEquipDataByPos((int)equipnewMeta.EquipPos);
            }
        }

        if(bodyEquipData == null)
        {
            // With nothing to compare against, the left panel alone previews the clicked item.
            _comLeftEquipTip.ShowInfo(data, ItemEquipTipSource.Preview);
            _comRightEquipTip.Hide();
        }
        else
        {
            // The right panel previews the candidate against the worn item, while the left panel
            // shows the worn item with its lock control hidden.
            _comRightEquipTip.SetCompareData(bodyEquipData);
            _comRightEquipTip.ShowInfo(data, ItemEquipTipSource.Preview);

            _comLeftEquipTip.ShowInfo(bodyEquipData, ItemEquipTipSource.Equip, true);
            _comLeftEquipTip.HideEquipLock();
        }
    }

    private void OnRenderSelectItem(int index, GObject obj)
    {
        var comItem = obj.asCom;
        var btn = comItem as GButton;

        GTextField text = comItem.GetChild("equipTips").asTextField;
        text.text = "";

        // Selection is re-applied from mSelectIndexs on every render, because list items are
        // reused and would otherwise keep another row's state.
        if (mSelectIndexs.Contains(index))
        {
            btn.selected = true;
        }
        else
        {
            btn.selected = false;
        }

        CommonItemCom item = comItem.GetChild("itemCom").asCom as CommonItemCom;
        ItemPropertyData data = mBagEquipData[index];
        item.SetData(data, true, true);
        bool state = false;
        // WenShi items above star 1 are drawn grey, matching the refusal in OnClickSelectItem.
        if (data.GetEquipMeta().EquipPos == EnumEquipPos.WenShi && data.GetEquipStar() > 1)
        {
            state = true;
        }
        item.grayed = state;

        obj.data = index;
    }

    /// <summary>
    /// Row index i stands for quality step i+2. The up image marks the row equal to star+1.
    /// Example: at star 3, row 2 (step 4) gets the mark. Rows past that point use EquipQuality2,
    /// and the rest use EquipQuality1.
    /// </summary>
    private void OnRenderQualityItem(int index, GObject obj)
    {
        var comItem = obj.asCom;
        GLoader qualityImg = comItem.GetChild("loader_quality").asLoader;
        qualityImg.url = Singleton<UIHelper>.Instance.GetItemQualityFontUrl(index + 2);

        GLoader upImg = comItem.GetChild("loader_up").asLoader;
        int star = mPropertyData.GetEquipStar();
        upImg.visible = (star + 1) == index + 2;

        GTextField qualityTxt = comItem.GetChild("quality").asTextField;
        if (star + 1 < index + 2)
        {
            qualityTxt.text = string.Format(LanguageManager.Get("EquipQuality2"), equipLevelDatas[index]);
        }
        else
        {
            qualityTxt.text = string.Format(LanguageManager.Get("EquipQuality1"), equipLevelDatas[index]);
        }
    }

    /// <summary>
    /// Draws the whole tab from mPropertyData, mSelectEquipData, mSelectIndexs, UpstarCost,
    /// NeedMoney and equipLevelDatas. It loads nothing itself, so InitProperData must have run
    /// first.
    /// </summary>
    public void UpdateUI(object parm = null)
    {
        if (mPropertyData == null)
        {
            this.mNoEquipTips.visible = true;
            this.mGroup.visible = false;
            this.mNoEquipTips.text = LanguageManager.Get("EquipNoUpgrade");
            return;
        }

        // An item with star table id 0 has no upgrade path, so the tab shows only a tip, like the
        // no-equipment case.
        if (mPropertyData.GetEquipMeta().EquipAscendingStarId == 0) //升星表id==0 不能升星
        {
            this.mNoEquipTips.visible = true;
            this.mGroup.visible = false;
            this.mNoEquipTips.text = LanguageManager.Get("UpgradeNo");
            return;
        }
        this.mNoEquipTips.visible = false;
        this.mTips.visible = false;

        ItemEquipMeta meta = mPropertyData.GetEquipMeta();
        this.mNowequipname.text = meta.Name;
        (this.mNowequip as CommonEquipCom).SetData(mPropertyData, ItemEquipTipSource.Preview, true);

        if (this.mSelectEquipData != null)
        {
            mCommonItemCom.SetData(mSelectEquipData.GetItemId());
            // The slot's count text is the number of confirmed picks, not the required cost.
            mCommonItemCom.SetCountText(this.mSelectIndexs.Count.ToString());
            addImg.visible = false;
        }
        else
        {
            addImg.visible = true;
            mCommonItemCom.Clear();
        }

        bool showRedPoint = Singleton<EquipStrengthModule>.Instance.IsUpgradeItemRed(mPropertyData);
        Singleton<RedManager>.Instance.SetBtnRedPointState(mCommonItemCom, showRedPoint, 15, 0);

        this.mNeedMoney.text = NeedMoney.ToString();

        this.mNowQuailty.url = Singleton<UIHelper>.Instance.GetItemQualityFontUrl(mPropertyData.GetEquipStar());
        // The next quality uses the same 1..10 clamp as the cost lookup, so it never goes past
        // star 10.
        this.mNextQuality.url = Singleton<UIHelper>.Instance.GetItemQualityFontUrl(Mathf.Clamp(mPropertyData.GetEquipStar() + 1, 1, 10));
        this.mQualityList.numItems = equipLevelDatas.Count;

        // At full star, the upgrade button, the next quality and the cost block are hidden, and
        // the max tip is shown instead.
        if (mPropertyData.GetEquipStar() == 10)  //满级不能升星了 
        {
            this.mEquipStrengthBtn.visible = false;

            this.mNextQuality.visible = false;

            this.mQhMaxTips.visible = true;
            this.costvalue.visible = false;
            this.mUpgradeEquipName.text = "";

            addImg.visible = false;
        }
        else
        {
            this.mEquipStrengthBtn.visible = true;

            this.mNextQuality.visible = true;

            this.mQhMaxTips.visible = false;
            this.costvalue.visible = true;
            this.mUpgradeEquipName.text = string.Format(LanguageManager.Get("EquipUpgradeName"), UpstarCost);
        }
        // The popup's hint is set even at full star, though the popup cannot be opened then.
        this.mEquipTips.text = string.Format(LanguageManager.Get("EquipUpgradeName"), UpstarCost);
        this.mGroup.visible = true;

        ItemEquipMeta equipMeta = mPropertyData.GetEquipMeta();
        int starIndex = mPropertyData.GetEquipStar();
        int starId = equipMeta.EquipAscendingStarId;

        int skillStar = 0;
        string skillDes = string.Empty;
        // Keys are the star levels at which a skill description applies. The loop keeps the
        // highest key not above the current star. Example: with keys 3, 6 and 9 at star 7, it
        // picks 6. Below every key, skillDes stays empty and the text is not updated.
        Dictionary<int, string> equipSkillInfo = Singleton<EquipStrengthModel>.Instance.GetEquipSkillDes(starId);
        if (equipSkillInfo.Count > 0)
        {
            string skillname = Singleton<EquipStrengthModel>.Instance.GetEquipSkillDesName(starId);
            //获取满足条件的特效描述
            foreach (var entry in equipSkillInfo)
            {
                if (entry.Key <= starIndex)
                {
                    if (skillStar == 0 || skillStar < entry.Key)
                    {
                        skillDes = entry.Value;
                        skillStar = entry.Key;
                    }
                }
            }
            if (!string.IsNullOrEmpty(skillDes))
            {
                _skillDes.text = LanguageManager.GetFormat("EquipTipCom_11", skillname);
            }
            _equipSkill.SetDataByEquipSkill(mPropertyData.GetItemMeta(), starIndex, 249, 370);
            _equipSkill.visible = true;
            this._skillDes.visible = true;
            this._btnSkillTips.visible = true;
        }
        else
        {
            _equipSkill.visible = false;
            this._skillDes.visible = false;
            this._btnSkillTips.visible = false;
        }
    }

    /// <summary>
    /// Selecting another item on the left reloads everything, which also clears the material picks.
    /// </summary>
    public void OnClickLeftEquip(object parm = null)
    {
        InitProperData();
        UpdateUI(parm);
    }

    /// <summary>
    /// After an upgrade the bag has changed, so the candidates are rebuilt and the old picks
    /// dropped before redrawing.
    /// </summary>
    public void RefreshUI(object parm = null)
    {
        InitProperData();
        UpdateUI(parm);
    }

    /// <summary>
    /// Each listener added here is removed in OnRemoveUIListener with the same handler.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ClickEquipItem, OnClickLeftEquip);
        AddListener(UIEventType.EquipLvup, RefreshUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ClickEquipItem, OnClickLeftEquip);
        RemoveListener(UIEventType.EquipLvup, RefreshUI);
    }

    public override void OnHide()
    {
        // Clears the list's visual selection and closes the popup. The stored index lists are only
        // reset by the next InitProperData.
        this.mEquipSelectList.ClearSelection();
        this.mEquipSelect.visible = false;
    }
}

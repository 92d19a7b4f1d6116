/*
 * Runs the equipment-strengthening panel, which has an equipment list on the left and four tab
 * pages (strength, upgrade, feed, dragon), each with its own sub-view. RefreshEquipList rebuilds
 * the shared EquipStrengthModel.mEquipList from worn or bag items, filtered by the current page
 * and sorted. RefreshLeft then sizes the list so that OnRenderEquipItem draws each row with its
 * level text and red dot. The selection is kept both as an index in the model and as an object id
 * here, and each selection change is broadcast as ClickEquipItem for other views. UpdateUI is the
 * shared refresh path, run on show, on page change and on several UI events.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using TALNEZOGame;

public class EquipStrengthView : UIPanelBase
{
    // mid part
    private MidEquipStrengthView _midUIStrengtheningView;

    // left part
    GList mEquipList;
    /// <summary>
    /// Tab-like controller for worn versus bag; OnShow sets its index to mSelectType minus one, so
    /// Equip (1) gives 0 and Bag (2) gives 1.
    /// </summary>
    Controller mEquipPos;

    // selected item
    int mSelectObjId;

    /// <summary>
    /// Shared background component, taken from the "comBg" child in OnCreate and initialised with
    /// this panel.
    /// </summary>
    private CommmonBgCom commmonBgCom;

    /// <summary>
    /// Plain data holder with public fields only.
    /// </summary>
    public class ResonanceData
    {
        public int resonceLevel;
        public string attrName;
        public string attrVal;
        public int levelSegment;
    }

    /// <summary>
    /// Values double as the keys of dictPage and as the selected index of the Function page
    /// controller, so the two must stay in step.
    /// </summary>
    private enum EnumPage
    {
        Strength = 0,
        Upgrade = 1,
        Add = 2,
        Dragon = 3,
    }

    /// <summary>
    /// The numbers matter: OnShow parses them from GameData, subtracts one for mEquipPos, and
    /// OnRenderEquipItem compares mSelectType with 1 and 2 directly.
    /// </summary>
    public enum EquipType
    {
        Equip = 1,
        Bag = 2
    }

    private GButton strengthBtn;
    private GButton upgradeBtn;
    private GButton feedBtn;
    private GButton dragonhBtn;

    //当前页签
    public static int mSelectType = (int)EquipType.Equip;

    //固定规则
    List<int> posSort = new List<int>() { 5, 8, 9, 10, 4, 2, 11, 12, 6, 1, 7, 3 };

    /// <summary>
    /// Builds the mid view wrapper before OnCreate, which reads its Function controller, moneyBar,
    /// tabList and page components.
    /// </summary>
    public override void OnInitUIMid()
    {
        _midUIStrengtheningView = new MidEquipStrengthView(view);
    }
    /// <summary>
    /// The order of steps matters here: the page controller must exist before InitData, because
    /// RefreshEquipList reads Function.selectedIndex. The dictPage keys 0 to 3 must match EnumPage,
    /// because OnPageChange indexes dictPage by the controller's selected index.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        commmonBgCom = view.GetChild("comBg").asCom as CommmonBgCom;
        commmonBgCom.Init(this, "");

        // Wires ctPage to the Function controller, so OnPageChange fires when the header tab
        // changes.
        InitPageController(_midUIStrengtheningView.Function);
        InitMoneyBar(_midUIStrengtheningView.moneyBar);

        // Fills the model list before InitLeft creates mEquipList; RefreshEquipList touches only
        // the model, not the GList.
        InitData();
        InitAllUI();

        dictPage.Add(0, new EquipSubStrengtingView());
        dictPage.Add(1, new EquipSubUpgradeView());
        dictPage.Add(2, new EquipSubFeedView());
        dictPage.Add(3, new EquipSubDragonView());

        strengthBtn = _midUIStrengtheningView.tabList.GetChild("strength").asButton;
        upgradeBtn = _midUIStrengtheningView.tabList.GetChild("upgrade").asButton;
        feedBtn = _midUIStrengtheningView.tabList.GetChild("feed").asButton;
        dragonhBtn = _midUIStrengtheningView.tabList.GetChild("dragon").asButton;

        // Each Awake links a page index, its tab button, its content component and the function id
        // that IsFunOpen later checks.
        dictPage[0].Awake((int)EnumPage.Strength, strengthBtn, _midUIStrengtheningView.Intensify, EnumFunctionId.EquipStrength);
        dictPage[1].Awake((int)EnumPage.Upgrade, upgradeBtn, _midUIStrengtheningView.upgrade, EnumFunctionId.EquipUpgrade);
        dictPage[2].Awake((int)EnumPage.Add, feedBtn, _midUIStrengtheningView.add, EnumFunctionId.EquipFeed);
        dictPage[3].Awake((int)EnumPage.Dragon, dragonhBtn, _midUIStrengtheningView.dragon, EnumFunctionId.EquipDragon);

        // Red-dot bindings for three tabs; the dragon tab is not bound here and gets its state set
        // directly in UpdateUI.
        Singleton<RedManager>.Instance.AddObjectBind(strengthBtn, (int)RedBindType.EquipAdd);
        Singleton<RedManager>.Instance.AddObjectBind(feedBtn, (int)RedBindType.EquipResonance);
        Singleton<RedManager>.Instance.AddObjectBind(upgradeBtn, (int)RedBindType.EquipWSAwake);
    }

    public override void OnDestroy()
    {
        // Unbinds the same three buttons bound in OnCreate, before the base teardown.
        Singleton<RedManager>.Instance.RemoveObjectBind(strengthBtn);
        Singleton<RedManager>.Instance.RemoveObjectBind(feedBtn);
        Singleton<RedManager>.Instance.RemoveObjectBind(upgradeBtn);
        
        base.OnDestroy();
    }
    #region prop

    /// <summary>
    /// Returns false outside the dragon page, so dragon red dots appear only while that page is
    /// selected.
    /// </summary>
    public bool UpdateDragonClawRed(ItemPropertyData itemData)
    {
        if(_midUIStrengtheningView.Function.selectedIndex!=(int)EnumPage.Dragon)
        {
            return false;
        }
        return Singleton<EquipStrengthModel>.Instance.IsDragonClawDataHaveRed(itemData);
    }
    #endregion

    #region 头部页签切换
    /// <summary>
    /// ctPage has already moved when this runs, so a page whose function is closed is undone by
    /// putting the controller back on curPageIdx.
    /// </summary>
    public override void OnPageChange(EventContext context)
    {
        int pageIndex = ctPage.selectedIndex;

        //过滤功能开启
        if (!dictPage[pageIndex].IsFunOpen())
        {
            ctPage.SetSelectedIndex(curPageIdx);
            return;
        }

        //切换界面
        dictPage[curPageIdx].Hide();
        // The old page is hidden before curPageIdx moves on, so Hide runs on the page being left
        // and Show on the one entered.
        curPageIdx = pageIndex;

        // Resets the index fallback to the first row; UpdateUI still reselects the row matching
        // mSelectObjId if the new list has it.
        Singleton<EquipStrengthModel>.Instance.mSelectIndex = 0;
        UpdateUI();
        dictPage[curPageIdx].Show();
    }
    #endregion

    #region 数据
    /// <summary>
    /// 数据初始化
    /// </summary>
    void InitData()
    {
        // Reads the static mSelectType, so the worn/bag choice survives closing and reopening the
        // panel.
        RefreshEquipList((EquipType)mSelectType);
    }
    #endregion

    #region 所有UI初始化
    void InitAllUI()
    {
        InitLeft();
    }
    #endregion

    #region 刷新

    /// <summary>
    /// 刷新左侧
    /// </summary>
    void RefreshLeft(object obj = null)
    {
        // Setting numItems makes FairyGUI call OnRenderEquipItem for the rows, so this is the
        // redraw step after any model list rebuild.
        mEquipList.numItems = EquipStrengthModel.Instance.mEquipList.Count;
    }
    #endregion

    #region 左侧相关

    void InitLeft()
    {
        // onClick.Set replaces any earlier handler instead of adding one.
        view.GetChild("onequip").asButton.onClick.Set(() =>
        {
            OnClickEqiupTypeBtn(EquipType.Equip);
        });
        view.GetChild("bao").asButton.onClick.Set(() =>
        {
            OnClickEqiupTypeBtn(EquipType.Bag);
        });

        mEquipList = view.GetChild("equiplist").asList;
        mEquipList.itemRenderer = OnRenderEquipItem;
        mEquipList.onClickItem.Add(OnClickEquipItem);
        // Starts the selection at the first row; UpdateUI moves it later.
        mEquipList.selectedIndex = 0;
        mEquipPos = view.GetController("EquipPos");
    }

    /// <summary>
    /// 强化红点check
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private bool IsStrengthItemRed(ItemPropertyData data)
    {
        // A piece at its StrengthenLevelMax has no next level, so there is no red dot and no next
        // meta to look up.
        if (data.GetEquipStrengthenLv() >= data.GetEquipMeta().StrengthenLevelMax)
        {
            return false;
        }
        // The next strengthen level's key selects the EquipStrengthenDB row that holds its cost.
        int nextKey = data.GetEquipStrengthNextKey(false);
        EquipStrengthenMeta meta = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, nextKey) as EquipStrengthenMeta;
        // ExpendMat is read as "first:second" separated by a colon; for "3:1001" the kind is 3 and
        // 1001 goes as the second argument to CheckItemCount.
        int expendkind = int.Parse(meta.ExpendMat.Split(":")[0]);
        int expendId = int.Parse(meta.ExpendMat.Split(":")[1]);

        if (!Singleton<ItemModel>.Instance.CheckItemCount(expendkind, expendId))
        {
            return false;
        }

        //检查是否有足够的金币
        if (!Singleton<ItemModel>.Instance.CheckItemCount((int)EnumResType.Gold, meta.ExpendMoney))
        {
            return false;
        }

        if (data.GetEquipStrengthenLv() >= data.GetEquipMeta().StrengthenLevelMax)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same flow as IsStrengthItemRed, but it uses the additional level, AdditionalLevelMax, the
    /// true flag on the next-key lookup and the Additional cost columns.
    /// </summary>
    private bool IsAddItemRed(ItemPropertyData data)
    {
        if (data.GetEquipAddToLevel() >= data.GetEquipMeta().AdditionalLevelMax)
        {
            return false;
        }
        int nextKey = data.GetEquipStrengthNextKey(true);
        EquipStrengthenMeta meta = Singleton<DaoManager>.Instance.Query(DBName.EquipStrengthenDB, nextKey) as EquipStrengthenMeta;
        // AdditionalExpendMat uses the same colon-split "kind:id" layout as ExpendMat.
        int expendkind = int.Parse(meta.AdditionalExpendMat.Split(":")[0]);
        int expendId = int.Parse(meta.AdditionalExpendMat.Split(":")[1]);

        if (!Singleton<ItemModel>.Instance.CheckItemCount(expendkind, expendId))
        {
            return false;
        }

        //检查是否有足够的金币
        if (!Singleton<ItemModel>.Instance.CheckItemCount((int)EnumResType.Gold, meta.AdditionalExpendMoney))
        {
            return false;
        }

        if (data.GetEquipAddToLevel() >= data.GetEquipMeta().AdditionalLevelMax)
        {
            return false;
        }

        return true;
    }

    private void OnRenderEquipItem(int index, GObject obj)
    {
        GComponent item = obj.asCom;
        // Stores the row index on the GObject so that OnClickEquipItem can read it back as an int.
        obj.data = index;
        ItemPropertyData itemData = EquipStrengthModel.Instance.mEquipList[index];
        ItemMeta itemMeta = itemData.GetItemMeta();
        item.GetChild("equipname").asTextField.text = itemMeta.Name;

        GTextField tierText = item.GetChild("tierText").asTextField;
        GTextField strLevel = item.GetChild("strlevel").asTextField;

        // Red dots are hidden on the bag tab for the first three pages; the dragon branch below
        // does not apply this filter.
        bool isBag = mSelectType == (int)EquipType.Bag;
        // Each branch matches an EnumPage value: 0 strength level, 1 tier name, 2 additional
        // level, 3 strength level with dragon red dot.
        if (_midUIStrengtheningView.Function.selectedIndex == 0)
        {
            tierText.visible = false;
            strLevel.visible = true;
            strLevel.text = LanguageManager.Get("EquipStrength") + "+" + itemData.GetEquipStrengthenLv();
            //是否需要打红点
            bool isRed = IsStrengthItemRed(itemData);
            Singleton<RedManager>.Instance.SetBtnRedPointState(item, isRed && !isBag, 25, 0);
        }
        else if (_midUIStrengtheningView.Function.selectedIndex == 1)
        {
            tierText.visible = true;
            strLevel.visible = false;
            // The tier row is looked up by the item's star value in EquipTierDB.
            EquipTierMeta meta = Singleton<DaoManager>.Instance.Query(DBName.EquipTierDB, itemData.GetEquipStar()) as EquipTierMeta;
            tierText.text = string.Format(LanguageManager.Get("EquipTier"), meta.TierName);
            //红点     
            bool isRed = Singleton<EquipStrengthModule>.Instance.IsUpgradeItemRed(itemData);
            Singleton<RedManager>.Instance.SetBtnRedPointState(item, isRed && !isBag, 25, 0);
        }
        else if (_midUIStrengtheningView.Function.selectedIndex == 2)
        {
            tierText.visible = false;
            strLevel.visible = true;
            strLevel.text = string.Format(LanguageManager.Get("EquipAddLevel"), itemData.GetEquipAddToLevel().ToString());
            //是否需要打红点
            bool isRed = IsAddItemRed(itemData);
            Singleton<RedManager>.Instance.SetBtnRedPointState(item, isRed && !isBag, 25, 0);
        }
        else if (_midUIStrengtheningView.Function.selectedIndex == 3)
        {
            tierText.visible = false;
            strLevel.visible = true;
            strLevel.text = LanguageManager.Get("EquipStrength") + "+" + itemData.GetEquipStrengthenLv();
            //是否需要打红点
            bool isRed = UpdateDragonClawRed(itemData);
            // UpdateDragonClawRed returns true only while the dragon page is selected, which holds
            // whenever this branch runs.
            Singleton<RedManager>.Instance.SetBtnRedPointState(item, isRed, 25, 0);
        }


        CommonEquipCom commEq = item.GetChild("itemCom").asCom as CommonEquipCom;
        GImage bagImg = item.GetChild("bagBg") as GImage;
        GImage dressImg = item.GetChild("equipBg") as GImage;

        bagImg.visible = (mSelectType == 1);
        dressImg.visible = (mSelectType == 2);

        // Hands the item to the shared equip icon component in Preview mode.
        commEq.SetData(itemData, ItemEquipTipSource.Preview, true);
    }

    private void OnClickEquipItem(EventContext context)
    {
        GComponent item = (GComponent)context.data;

        // The index is valid for the list as it was rendered; any rebuild of mEquipList needs a
        // redraw before the next click.
        Singleton<EquipStrengthModel>.Instance.mSelectIndex = (int)item.data;
        // The object id is kept so UpdateUI can find the same item again after the list is rebuilt
        // and resorted.
        mSelectObjId = (int)Singleton<EquipStrengthModel>.Instance.mEquipList[(int)item.data].ObjId;

        // Other views follow the selection through this broadcast rather than by reading the list.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickEquipItem, Singleton<EquipStrengthModel>.Instance.mEquipList[(int)item.data]);
    }


    /// <summary>
    /// 点击装备类型按钮
    /// </summary>
    /// <param name="equipType"></param>
    void OnClickEqiupTypeBtn(EquipType equipType)
    {
        // Stored in the static field, so it carries over to the next opening of the panel.
        mSelectType = (int)equipType;
        RefreshEquipList(equipType);
        RefreshLeft();
        // A new list always starts on its first row.
        Singleton<EquipStrengthModel>.Instance.mSelectIndex = 0;
        
        mEquipList.selectedIndex = 0;

        if (Singleton<EquipStrengthModel>.Instance.mEquipList.Count == 0)
        {
            Singleton<EquipStrengthModel>.Instance.mEquipList.Clear();
            // A null payload tells listeners there is nothing to select.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickEquipItem, null);
        }
        else
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickEquipItem, Singleton<EquipStrengthModel>.Instance.mEquipList[0]);
        }
    }

    /// <summary>
    /// 刷新装备列表
    /// </summary>
    /// <param name="equipType"></param>
    void RefreshEquipList(EquipType equipType)
    {
        // The dragon page lists only DragonClaw pieces and returns early, skipping the Cultivate
        // filter used by the other pages.
        if (_midUIStrengtheningView.Function.selectedIndex == (int)EnumPage.Dragon)
        {
            if (equipType == EquipType.Equip)
            {
                Singleton<EquipStrengthModel>.Instance.mEquipList.Clear();
                // Worn items come from EquipModel's dictionary; only EQUIP kind pieces in the
                // DragonClaw slot are kept.
                foreach (var model in Singleton<EquipModel>.Instance.GetEquipDatas())
                {
                    if (model.Value.GetItemMeta().Kind == EnumItemKind.EQUIP && model.Value.GetEquipMeta().EquipPos == EnumEquipPos.DragonClaw)
                        Singleton<EquipStrengthModel>.Instance.mEquipList.Add(model.Value);
                }

                Singleton<EquipStrengthModel>.Instance.mEquipList.Sort(SortEquipListInEquip);
            }
            else if (equipType == EquipType.Bag)
            {
                Singleton<EquipStrengthModel>.Instance.mEquipList.Clear();
                List<ItemPropertyData> tmpList = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.EQUIP);

                List<ItemPropertyData> tmpClawList = new List<ItemPropertyData>();

                for (int i = 0; i < tmpList.Count; i++)
                {
                    if (tmpList[i].GetEquipMeta().EquipPos == EnumEquipPos.DragonClaw)
                       tmpClawList.Add(tmpList[i]);
                }

                // Here the model gets a new list object instead of being cleared and filled, so
                // code holding the old list reference does not see the change.
                Singleton<EquipStrengthModel>.Instance.mEquipList = tmpClawList;
                Singleton<EquipStrengthModel>.Instance.mEquipList.Sort(SortEquipListInBag);
            }

            return;
        }
        
        if (equipType == EquipType.Equip)
        {
            Singleton<EquipStrengthModel>.Instance.mEquipList.Clear();
            foreach (var model in Singleton<EquipModel>.Instance.GetEquipDatas())
            {
                var meta = model.Value.GetEquipMeta();
                // WenShi and Guard pieces are listed only on the upgrade page (index 1);
                // DragonClaw pieces are never listed off the dragon page.
                if (meta.EquipPos == EnumEquipPos.WenShi)
                {
                    if (_midUIStrengtheningView.Function.selectedIndex == 1)
                        EquipStrengthModel.Instance.mEquipList.Add(model.Value);
                    continue;
                }
                else if (meta.EquipPos == EnumEquipPos.Guard)
                {
                    if (_midUIStrengtheningView.Function.selectedIndex == 1)
                        EquipStrengthModel.Instance.mEquipList.Add(model.Value);
                    continue;
                }
                else if (meta.EquipPos == EnumEquipPos.DragonClaw)
                {
                    continue;
                }

                //粗糙交互下，只可穿戴可强化物品
                if (meta.Cultivate != 1)
                    continue;

                Singleton<EquipStrengthModel>.Instance.mEquipList.Add(model.Value);
            }
            // For the worn tab, ornaments and guards from their own models are added on the
            // upgrade page only, in addition to those found in EquipModel.
            List<ItemPropertyData> list = OrnamentModel.Instance.GetItemList();
            for(int i = 0; i < list.Count; i++)
            {
                var meta = list[i].GetEquipMeta();
                if (meta.EquipPos == EnumEquipPos.WenShi && _midUIStrengtheningView.Function.selectedIndex == 1)
                {
                    EquipStrengthModel.Instance.mEquipList.Add(list[i]);
                }
            }

            List<ItemPropertyData> guardList = GuardModel.Instance.GetItemList();
            for (int i = 0; i < guardList.Count; i++)
            {
                var meta = guardList[i].GetEquipMeta();
                if (meta.EquipPos == EnumEquipPos.Guard && _midUIStrengtheningView.Function.selectedIndex == 1)
                {
                    EquipStrengthModel.Instance.mEquipList.Add(guardList[i]);
                }
            }

            // Worn items sort by slot order only, then by object id.
            Singleton<EquipStrengthModel>.Instance.mEquipList.Sort(SortEquipListInEquip);
        }
        else if (equipType == EquipType.Bag)
        {
            Singleton<EquipStrengthModel>.Instance.mEquipList.Clear();
            // The bag tab applies the same slot rules but draws from bag items of kind EQUIP and
            // sorts with the bag order.
            List<ItemPropertyData> tmpList = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.EQUIP);
            for (int i = 0; i < tmpList.Count; i++)
            {
                var meta = tmpList[i].GetEquipMeta();
                if (meta.EquipPos == EnumEquipPos.WenShi)
                {
                    if (_midUIStrengtheningView.Function.selectedIndex == 1)
                        EquipStrengthModel.Instance.mEquipList.Add(tmpList[i]);
                    continue;
                }
                else if (meta.EquipPos == EnumEquipPos.Guard)
                {
                    if (_midUIStrengtheningView.Function.selectedIndex == 1)
                        EquipStrengthModel.Instance.mEquipList.Add(tmpList[i]);
                    continue;
                }else if (meta.EquipPos == EnumEquipPos.DragonClaw)
                {
                    continue;
                }

                //粗糙交互下，只可穿戴可强化物品
                if (meta.Cultivate != 1)
                    continue;

                Singleton<EquipStrengthModel>.Instance.mEquipList.Add(tmpList[i]);

            }
            Singleton<EquipStrengthModel>.Instance.mEquipList.Sort(SortEquipListInBag);
        }
    }

    /// <summary>
    /// 装备列表排序-穿戴
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    private int SortEquipListInEquip(ItemPropertyData a, ItemPropertyData b)
    {
        //按装备位置排序
        ItemEquipMeta metaA = a.GetEquipMeta();
        ItemEquipMeta metaB = b.GetEquipMeta();
        //按装备部位排序
        int pos = (int)metaA.EquipPos;
        int posB = (int)metaB.EquipPos;
        if (pos != posB)
        {
            int indexA = posSort.IndexOf(pos);
            int indexB = posSort.IndexOf(posB);
            if (indexA < indexB)
                return -1;
            else
                return 1;
        }

        //按装备序列排序
        return a.ObjId.CompareTo(b.ObjId);
    }

    /// <summary>
    /// 装备列表排序-背包
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    private int SortEquipListInBag(ItemPropertyData a, ItemPropertyData b)
    {
        // 职业是否符合要求
        EnumJob job = HeroModel.Instance.GetJob();

        //按装备的穿戴（职业要求）
        ItemEquipMeta metaA = a.GetEquipMeta();
        ItemEquipMeta metaB = b.GetEquipMeta();
        bool canWearByJobA = metaA.CheckJobAvailable(job);
        bool canWearByJobB = metaB.CheckJobAvailable(job);
        // Only a mismatch decides here; if both or neither can be worn, the next key is compared.
        if (canWearByJobA != canWearByJobB)
        {
            if (canWearByJobA == true)
                return -1;
            else
                return 1;
        }

        //按品质排序
        if (metaA.Grade != metaB.Grade)
        {
            if (metaA.Grade > metaB.Grade)
                return -1;
            else
                return 1;
        }

        //按装备品阶排序
        if (metaA.Quality != metaB.Quality)
        {
            if (metaA.Quality > metaB.Quality)
                return -1;
            else
                return 1;
        }

        //按装备部位排序
        var posA = (int)metaA.EquipPos;
        var posB = (int)metaB.EquipPos;
        if (posA != posB)
        {
            int indexA = posSort.IndexOf(posA);
            int indexB = posSort.IndexOf(posB);
            if (indexA < indexB)
                return -1;
            else
                return 1;
        }

        //按装备序列排序
        return a.ObjId.CompareTo(b.ObjId);
    }

    #endregion

    #region 界面刷新
    /// <summary>
    /// Optional GameData can preselect a tab and an item: equipType 2 with objId 7 picks the bag
    /// tab (mEquipPos index 1), and UpdateUI then selects object 7 if it is listed.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        if (obj != null)
        {
            GameData data = (GameData)obj;
            if (data!= null && data["equipType"] != null && data["objId"] != null)
            {
                mSelectType =  int.Parse(data["equipType"].ToString());
                mSelectObjId = int.Parse(data["objId"].ToString());

                mEquipPos.selectedIndex = mSelectType - 1;
            }
        }
        
        // Setting the page first makes the list built by UpdateUI follow the requested page's
        // filter.
        _midUIStrengtheningView.Function.selectedIndex = pageIdx;
        UpdateUI();
        if (Singleton<EquipStrengthModel>.Instance.mEquipList.Count > 0)
        {
            // Scrolls toward the stored selection index, clamped below at 0.
            var index = System.Math.Clamp(Singleton<EquipStrengthModel>.Instance.mSelectIndex, 0, mEquipList.numItems);
            mEquipList.ScrollToView(index);
        }
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    /// <summary>
    /// Rebuilds the model list, redraws rows, then restores the selection, with the object id
    /// taking priority over the stored index.
    /// </summary>
    public void UpdateUI(object obj = null)
    {
        InitData();
        RefreshLeft();

        for (int i = 0; i < EquipStrengthModel.Instance.mEquipList.Count; i++)
        {
            // First match by ObjId wins; it sets both the GList and model index and broadcasts
            // that item, then returns and skips the dragon tab red-dot update below.
            if (EquipStrengthModel.Instance.mEquipList[i].ObjId == mSelectObjId)
            {
                //需要选择
                mEquipList.selectedIndex = i;
                Singleton<EquipStrengthModel>.Instance.mSelectIndex = i;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickEquipItem, Singleton<EquipStrengthModel>.Instance.mEquipList[i]);

                return;
            }
        }

        // With no id match, the GList selection comes from the stored index, while the first item
        // is broadcast.
        if (Singleton<EquipStrengthModel>.Instance.mEquipList.Count > 0)
        {
            mEquipList.selectedIndex = System.Math.Clamp(Singleton<EquipStrengthModel>.Instance.mSelectIndex, 0, mEquipList.numItems);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickEquipItem, Singleton<EquipStrengthModel>.Instance.mEquipList[0]);
        }

        // The dragon tab's red dot comes straight from the model's overall dragon-claw check,
        // since it has no RedManager binding.
        Singleton<RedManager>.Instance.SetBtnRedPointState(_midUIStrengtheningView.tabList.GetChild("dragon").asCom,
               Singleton<EquipStrengthModel>.Instance.IsDragonClawHaveRed(), 23);

    }

    /// <summary>
    /// After wearing equipment the list is rebuilt and selection resets to the first row, ignoring
    /// mSelectObjId.
    /// </summary>
    public void OnWearEquip(object obj = null)
    {
        InitData();
        RefreshLeft();

        if (Singleton<EquipStrengthModel>.Instance.mEquipList.Count == 0)
        {
            Singleton<EquipStrengthModel>.Instance.mEquipList.Clear();
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickEquipItem, null);
        }
        else
        {
            Singleton<EquipStrengthModel>.Instance.mSelectIndex = 0;
            mEquipList.selectedIndex = 0;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ClickEquipItem, Singleton<EquipStrengthModel>.Instance.mEquipList[0]);
        }
    }

    /// <summary>
    /// Clears both selection keys, so the next show falls back to the first row unless GameData
    /// supplies an objId.
    /// </summary>
    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
        Singleton<EquipStrengthModel>.Instance.mSelectIndex = 0;
        mSelectObjId = 0;
    }

    #endregion

    /// <summary>
    /// Runs when the MENGDAOLVL property changes and shows each tab button only if its function is
    /// open; the false argument is passed to CheckFunOpen as given.
    /// </summary>
    void OnLevelChange(PropertyData.Property property)
    {
        strengthBtn.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipStrength, false);
        feedBtn.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipFeed, false);
        upgradeBtn.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipUpgrade, false);
        dragonhBtn.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipDragon, false);
    }

    /// <summary>
    /// Strength, level-up and dragon level-up events run the full UpdateUI; bag changes only redraw
    /// rows, without rebuilding the list.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.EquipStrength, UpdateUI);
        AddListener(UIEventType.EquipLvup, UpdateUI);
        AddListener(UIEventType.OnWearEquip, OnWearEquip);
        AddListener(UIEventType.DragonEquipLevelUp, UpdateUI);
        AddListener(UIEventType.OnBagChange, RefreshLeft);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropertyData.EnumProperty.MENGDAOLVL, OnLevelChange);
    }

    /// <summary>
    /// Removes exactly the listeners added in OnAddUIListener, including the property observer,
    /// with the same handlers.
    /// </summary>
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.EquipStrength, UpdateUI);
        RemoveListener(UIEventType.EquipLvup, UpdateUI);
        RemoveListener(UIEventType.OnWearEquip, OnWearEquip);
        RemoveListener(UIEventType.DragonEquipLevelUp, UpdateUI);
        RemoveListener(UIEventType.OnBagChange, RefreshLeft);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropertyData.EnumProperty.MENGDAOLVL, OnLevelChange);


    }
}

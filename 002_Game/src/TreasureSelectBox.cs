/*
 * Picker that lists the player's TreasureWorkShop gift-bag items, sorted by open time, and places
 * the chosen one into a NotOpen slot. Show records the row type, resets and re-seeds the
 * selection, then rebuilds the list. SetData also reruns on each TreasureBoxOp event through the
 * listener added in the constructor. Clicking an entry sets selectIndex and re-renders every
 * entry. Only the selected entry expands a reward preview, whose nested lists are filled by
 * OnRenderRewardList and OnItemRender through the shared fields _itemMeta, metas and itemInfos.
 */
using FairyGUI;
using System.Collections.Generic;
using System.Linq;

public class TreasureSelectBox
{
    public GComponent parent;
    public GButton composeBtn;
    public GList hasBoxList;
    public GButton putInBtn;
    public GImage putInRed;

    List<ItemPropertyData> selectBoxData;
    public GRichTextField sourceText;
    /// <summary>
    /// Row the picker was opened for (1 or 2); GetBoxId tries this row first, and SetSelectIndex
    /// checks only this row.
    /// </summary>
    public int boxType = 1;
    /// <summary>
    /// -1 means nothing is selected. Any other value indexes selectBoxData in its sorted order.
    /// </summary>
    public int selectIndex = -1;

    public TreasureSelectBox(GComponent parent)
    {
        this.parent = parent;
        composeBtn = parent.GetChild("composeBtn").asButton;
        composeBtn.onClick.Add(OnClickComposeBtn);
        hasBoxList = parent.GetChild("hasBoxList").asList;
        hasBoxList.itemRenderer = OnHasBoxListItemRender;
        putInBtn = parent.GetChild("putInBtn").asButton;
        putInBtn.onClick.Add(OnClickPutInBtn);
        putInRed = putInBtn.GetChild("red").asImage;
        sourceText = parent.GetChild("sourceText").asRichTextField;
        sourceText.onClickLink.Set(OnClickSource);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.TreasureBoxOp, SetData);
    }
    void OnClickSource(EventContext context)
    {
        // The clicked link's data string is handed straight to JumpPanel as the jump target.
        Singleton<ToolManager>.Instance.JumpPanel((string)context.data);
    }
    void OnClickPutInBtn(EventContext context)
    {
        //1) 要放入的箱子
        if (selectIndex < 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TreasureBox_Tips12"));
            return;
        }
        // SetSelectIndex can set selectIndex to 0 even when the list is empty, so this guard stops
        // the indexing below from running on an empty list.
        if (selectBoxData.Count == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TreasureBox_Tips25"));
            return;
        }
        int boxItemId = (int)(selectBoxData[selectIndex].ObjId);



        //2) 判断是否已经达到当前的最大开启次数
        int openTimes = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureWorkshopOpenTimes);
        // At 30 or more recorded opens, the request is refused with a tip before any slot lookup.
        if (openTimes >= 30)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TreasureBox_Tips11"));
            return;
        }

        //寻找最近未开的位置
        int pos = GetBoxId();
        // 0 is GetBoxIdByType's not-found value, so when neither allowed row has a NotOpen slot,
        // the click does nothing.
        if(pos == 0)
        {
            return;
        }


        //3)数据中心 进行放入操作
        Singleton<TreasureBoxModule>.Instance.ReqTreasureWorkShopOpt(1, pos, boxItemId);

        //音效
        if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
        {
            MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/hold_wood_weapon.wav", 0, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
        }

        if (IsHideView())
        {
            Hide();
        }
    }

    /// <summary>
    /// Counts NotOpen slots across both rows, regardless of privilege, and box items in the bag.
    /// Returns true when exactly one slot is NotOpen or at most one box item remains. Example:
    /// three NotOpen slots and two box items keep the picker open; three slots and one item hide
    /// it.
    /// </summary>
    private bool IsHideView()
    {
        int haveNotOpen = 0;
        for (int i = 0; i < 4; i++)
        {
            var state = Singleton<TreasureBoxModule>.Instance.GetBoxState(1,i);
            if (state == TreasurState.NotOpen)
            {
                haveNotOpen++;
            }
        }
        for (int i = 0; i < 4; i++)
        {
            var state = Singleton<TreasureBoxModule>.Instance.GetBoxState(2, i);
            if (state == TreasurState.NotOpen)
            {
                haveNotOpen++;
            }
        }
        var itemlist = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.GIFTBAG);
        itemlist.RemoveAll(i => { return !CheckIsBoxType(i.GetItemId()); });
        if (haveNotOpen == 1 || itemlist.Count <= 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks the row's list and returns the Id of the first entry whose slot state at the same
    /// index is NotOpen. Because 0 means not found, a real slot Id of 0 would be read as no slot.
    /// </summary>
    int GetBoxIdByType(int boxType)
    {
        var list = Singleton<TreasureBoxModule>.Instance.GetBoxListData(boxType);
        int pos = 0;//0表示没找到
        for (int i = 0; i < list.Count; i++)
        {
            NetCmd.TreasureWorkshopInfo info = list[i];
            if (Singleton<TreasureBoxModule>.Instance.GetBoxState(boxType, i) == TreasurState.NotOpen) {
                pos = info.Id;
                break;
            }
        }
        return pos;
    }

    /// <summary>
    /// Tries the row the picker was opened for, then falls back to the other row; the privilege
    /// row only while the slot privilege is above 0.
    /// </summary>
    int GetBoxId()
    {
        if (boxType == 1)
        {
            int pos = GetBoxIdByType(1);
            if (pos == 0 && Singleton<RechargeModule>.Instance.GetPrivilege("treasureworkshopslot") > 0)
            {
                pos = GetBoxIdByType(2);
            }
            return pos;
        }
        else
        {
            int pos = GetBoxIdByType(2);
            if (pos == 0)
            {
                // The row 1 fallback needs no privilege check, since row 1 has no privilege gate.
                pos = GetBoxIdByType(1);
            }
            return pos;
        }
    }

    void OnClickComposeBtn(EventContext context)
    {
        Singleton<InterfaceJumpManager>.Instance.JumpInterface(1021);
        Hide();
    }

    void OnHasBoxListItemRender(int index, GObject item)
    {
        // Both the item and its button carry the list index, which OnClickBoxSelect reads back
        // from the sender.
        item.data = index;
        GComponent com = item.asCom;
        GButton btn = item.asButton;
        btn.onClick.Set(OnClickBoxSelect);
        btn.data = index;
        CommonItemCom commonItemCom = com.GetChild("itemCom") as CommonItemCom;
        commonItemCom.AddClickShowTip();
        ItemPropertyData itemData = selectBoxData[index];
        commonItemCom.SetData(itemData,true,true);
        com.GetChild("nameText").asTextField.text = itemData.GetItemMeta().Name;

        var  timeText = com.GetChild("timeText").asTextField;
        // The second comma field of TypeValue is parsed as open seconds, and the first field as
        // the drop group id. With TypeValue "5,3600", the group is 5 and the time shown is 3600
        // seconds.
        var openSec = int.Parse(itemData.GetItemMeta().TypeValue.Split(',')[1]);
        timeText.text = Singleton<TimeManager>.Instance.FormatSecToTimeStr(openSec);
       
        com.GetChild("shopBtn").asButton.visible = false;
        com.GetChild("n41").asImage.visible = selectIndex == index;
        GComponent rewardPreview = com.GetChild("rewardPreview").asCom;
        GList rewardList = rewardPreview.GetChild("rewardList").asList;
        rewardList.itemRenderer = OnRenderRewardList;
        rewardPreview.visible = selectIndex == index;
        // _itemMeta must be assigned before UpdateRewardList, because setting numItems there
        // renders rows through OnRenderRewardList, which reads that field.
        if (selectIndex == index)
        {
            _itemMeta = itemData.GetItemMeta();
            UpdateRewardList(itemData.GetItemMeta(), rewardPreview, rewardList);
        }
        else
        {
            // Unselected entries collapse the preview to zero height at the fixed 408 width.
            rewardPreview.SetSize(408, 0);
        }
    }
    ItemMeta _itemMeta;
    /// <summary>
    /// Renders one reward row, labelled with index + 1. Non-box gift types parse TypeValue into
    /// itemInfos, using "|" between entries and ":" inside them. Box types take the index-th group
    /// from the drop dictionary, in enumeration order, and fill the row's inner list with that
    /// group's metas.
    /// </summary>
    void OnRenderRewardList(int index, GObject item)
    {
        GList itemList = item.asCom.GetChild("list").asList;
        item.asCom.GetChild("text").asTextField.text = string.Format(LanguageManager.Get("ItemTips1"), index + 1);
        itemList.itemRenderer = OnItemRender;
        itemList.SetVirtual();

        if (_itemMeta.Type != (int)ItemType.TreasureWorkShop && _itemMeta.Type != (int)ItemType.LifeCountBox)
        {
            itemInfos = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(_itemMeta.TypeValue, "|" ,":");
            itemList.numItems = itemInfos.Count;
        }
        else
        {
            if (!string.IsNullOrEmpty(_itemMeta.TypeValue))
            {
                var groupId = int.Parse(_itemMeta.TypeValue.Split(',')[0]);
                var allDropMeta = (Singleton<DaoManager>.Instance.GetDao(DBName.DropCommonDB) as DropCommonDao).GetDictMetasByGroupId(groupId);
                var list = allDropMeta.ToList();
                metas = list[index].Value;
                // metas is overwritten by every row, so each inner list keeps its own group in
                // data for OnItemRender to read.
                itemList.data = metas;
                itemList.numItems = metas.Count;
            }
        }
    }
    List<DropCommonMeta> metas;
    List<ItemInfo> itemInfos;
    /// <summary>
    /// Fills one reward cell and its rate text. Non-box types show no rate. For group 0, Opp / 100
    /// is integer division: Opp 2550 shows 25%. For other groups, Opp is divided by the group's
    /// total and rounded with Math.Round: Opp 3 of total 8 gives 37.5, shown as 38%.
    /// </summary>
    void OnItemRender(int index, GObject item)
    {
    { 
        GComponent com = item.asCom;
            GTextField rateText = com.GetChild("rateText").asTextField;
         var comItem = com.GetChild("itemCom") as CommonItemCom;
         if (_itemMeta.Type != (int)ItemType.TreasureWorkShop && _itemMeta.Type != (int)ItemType.LifeCountBox)
            {
                rateText.text = "";
                comItem.SetData(itemInfos[index].itemId, itemInfos[index].itemCount, itemInfos[index].itemBind);
                comItem.AddClickShowTip();
            }
            else
            {
                if (!string.IsNullOrEmpty(_itemMeta.TypeValue))
                { 
                var groupId = int.Parse(_itemMeta.TypeValue.Split(',')[0]);
                    // Reads the group list from the parent list's data rather than the shared
                    // field, which may hold another row's group.
                    metas = item.parent.data as List<DropCommonMeta>;
                    comItem.SetData(metas[index].ItemId, metas[index].Num);
                    comItem.AddClickShowTip();
                if (metas[index].Group == 0)
                {
                    rateText.text = ((metas[index].Opp / 100).ToString()) + "%";
                }
                else {
                    var allDropMeta = (Singleton<DaoManager>.Instance.GetDao(DBName.DropCommonDB) as DropCommonDao).GetDropGroupOppCount(groupId, metas[index].Group);
                    int total = allDropMeta;
                    var _rate = metas[index].Opp / (float)total;
                    rateText.text = (System.Math.Round( _rate * 100,0)).ToString()+"%";
                }
            }
        }
    }
    }

    /// 更新奖励预览
    private void UpdateRewardList(ItemMeta _itemMeta, GComponent _rewardPreview, GList _rewardList)
    {
        if (_itemMeta.Kind == EnumItemKind.GIFTBAG)
        {
            _rewardPreview.visible = true;
            _rewardList.visible = true;
            if (_itemMeta.Type != (int)ItemType.TreasureWorkShop && _itemMeta.Type != (int)ItemType.LifeCountBox)
            {
                _rewardList.numItems = 1;
                _rewardList.SetSize(408, 170);
                _rewardPreview.SetSize(408, 170 + 50);
            }
            else
            {
                if (!string.IsNullOrEmpty(_itemMeta.TypeValue))
                {
                    var groupId = int.Parse(_itemMeta.TypeValue.Split(',')[0]);
                var dropMeta = (Singleton<DaoManager>.Instance.GetDao(DBName.DropCommonDB) as DropCommonDao).GetDictMetasByGroupId(groupId);
                    var groupCount = dropMeta.Count;
                    
                    _rewardList.numItems = groupCount;
                    _rewardList.SetSize(408, groupCount*170 + (groupCount-1)*5);
                    _rewardPreview.SetSize(408,  groupCount*170 + 50);
                }
                
            }
            
        }
        else
        {
            _rewardList.visible = false;
            _rewardPreview.visible = false;
            _rewardList.SetSize(408, 0);
            _rewardPreview.SetSize(408, 0);
        }
    }

    void OnClickBoxSelect(EventContext context)
    {
        int index = (int)(context.sender as GButton).data;
        selectIndex = index;
        // Resetting numItems re-renders every entry, which moves the highlight and the preview to
        // the new selection.
        hasBoxList.numItems = selectBoxData.Count;
    }



    public void Hide()
    {
        parent.visible = false;
    }

    /// <summary>
    /// The selection is reset to -1 and re-seeded before SetData, which clears it again if the list
    /// is too short.
    /// </summary>
    public void Show(int boxType)
    {
        this.boxType = boxType;
        parent.visible = true;
        selectIndex = -1;
        SetSelectIndex();
        SetData();
    }

    private bool CheckIsBoxType(int itemId)
    {
        if ((Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta).Type == (int)ItemType.TreasureWorkShop)
        {
            return true;
        }
        return false;
    }

    public void SetData(object obj = null)
    {
        // The list is rebuilt from the bag on each call and filtered in place to TreasureWorkShop
        // items.
        selectBoxData = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.GIFTBAG);
        selectBoxData.RemoveAll(i => { return !CheckIsBoxType(i.GetItemId()); });
        selectBoxData.Sort(SortBox);
        // If the list shrank below the selection, it clears, and returns to the first entry only
        // while this row still has a NotOpen slot.
        if (selectIndex >= selectBoxData.Count)
        {
            selectIndex = -1;
            SetSelectIndex();
        }
        hasBoxList.numItems = selectBoxData.Count;
        // The source link text is shown only when the player holds no box items.
        sourceText.visible =  selectBoxData.Count == 0;

        putInRed.visible = false;
    }

    /// <summary>
    /// Ascending by open seconds, so a 600-second box comes before a 3600-second one; List.Sort
    /// leaves the order of ties unspecified.
    /// </summary>
    int SortBox(ItemPropertyData x, ItemPropertyData y)
    {
        int openSec_X = int.Parse(x.GetItemMeta().TypeValue.Split(',')[1]);
        int openSec_Y = int.Parse(y.GetItemMeta().TypeValue.Split(',')[1]);
        return openSec_X.CompareTo(openSec_Y);

    }

    /// <summary>
    /// Selects the first entry when row boxType has any NotOpen slot among indices 0-3; otherwise
    /// selectIndex is left unchanged.
    /// </summary>
    private void SetSelectIndex()
    {
        for (int i = 0; i < 4; i++)
        {
            if (Singleton<TreasureBoxModule>.Instance.GetBoxState(boxType,i) == TreasurState.NotOpen)
            {
                selectIndex = 0;
                return;
            }
        }
    }
}

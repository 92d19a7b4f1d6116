/*
 * Fashion picker for the wardrobe. The cType controller chooses a body-part tab, and
 * UpdateRightPage loads that tab's fashions for the hero's job into _listFashionData and itemList.
 * Clicking a cell stores it as the selection and broadcasts SelectFashion with its data, unless
 * the hero is transformed. Tab red points mark parts that hold a fashion which is in the bag but
 * not placed in the dress room. The owner must pair OnAddUIListener with OnRemoveUIListener to
 * attach and detach the two UIMgr events.
 */
using System.Collections.Generic;
using FairyGUI;
using Game;
using Newtonsoft.Json;


public class ComSelectFashion : GComponent
{
    public const string URL = UIPackage.URLPrefix + "Wardrobe/ComSelectFashion";

    public Controller cType;
    public GList itemList;
    public GList listType;
    /// <summary>
    /// Filled by UpdateRightPage; RefreshList and the renderer read it, so UpdateRightPage must run
    /// first.
    /// </summary>
    List<FashionData> _listFashionData;
    FashionData _selectedFashionData;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        cType = this.GetController("cType");
        itemList = this.GetChild("itemList").asList;
        listType = this.GetChild("listType").asList;
        cType.onChanged.Set(UpdateRightPage);
        itemList.itemRenderer = ItemListItemRenderer;
        itemList.onClickItem.Set(OnClickItemListItem);
    }

    public void Show(int cTypeIndex = 0)
    {
        cType.selectedIndex = cTypeIndex;
        // Clears the stored pick, so GetSelectedFashionData returns null until a cell is clicked
        // again.
        _selectedFashionData = null;
        UpdateRightPage();
        UpdateRedPoint();
    }

    public void OnAddUIListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.CLOTHING_ENCHANT_RED, UpdateRedPoint);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.WARDROBEVIEW_REFRESHDATA, UpdateRight);
    }

    public void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.CLOTHING_ENCHANT_RED, UpdateRedPoint);
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.WARDROBEVIEW_REFRESHDATA, UpdateRight);
    }


    public PropCode GetCTypePropCode()
    {
        // Indexes TryFashionAttrs with the same tab index that selects List_Fashion_Type, so both
        // tables must list parts in tab order.
        return WardrobeModel.TryFashionAttrs[cType.selectedIndex];
    }

    public void RefreshList()
    {
        // Redraws the cells from the current data without reloading it or clearing the selection.
        itemList.numItems = _listFashionData.Count;
    }

    public void UpdateRight(object obj = null)
    {
        UpdateRightPage();
    }

    public FashionData GetSelectedFashionData()
    {
        return _selectedFashionData;
    }
    #region 右边
    void UpdateRightPage(EventContext context = null)
    {
        //获取对应部位时装数据
        _listFashionData = WardrobeModel.Instance.GetFashionClassifyList(HeroModel.Instance.heroData.GetJob(), Constant.List_Fashion_Type[cType.selectedIndex]);
        //时装项目数量
        itemList.numItems = _listFashionData.Count;
        //刷新时默认不选项目
        itemList.ClearSelection();
        // Jumps back to the first cell without animation, so a tab switch never keeps the old
        // scroll offset.
        itemList.ScrollToView(0, false);
        //更新选中的时候专用
        UIMgr.Instance.Broadcast(UIEventType.SelectFashionType);
    }

    void ItemListItemRenderer(int index, GObject item)
    {
        GComponent com = item.asCom;
        FashionData fData = _listFashionData[index];
        //未收入衣柜或已过期 且隐藏时装背包里没有 不显示
        bool notOwned = !fData.isInWardrobe || fData.IsOverTime();
        bool hiddenNotInBag = fData.fashionMeta.Hide && !ItemModel.Instance.CheckItemCount(fData.itemMeta.ItemIdx);
        // A cell is hidden only when both hold: the fashion is unowned (not in the wardrobe, or
        // expired) and it is a hidden fashion with no copy in the bag. The hidden cell still
        // counts toward numItems.
        if (notOwned && hiddenNotInBag)
        {
            com.visible = false;
            return;
        }
        com.visible = true;

        item.data = fData;
        //调整样式
        com.asButton.selected = false;

        //红点
        RedManager.Instance.SetBtnRedPointState(com, false, 0, 0);

        //物品cell
        CommonItemCom itemCom = com.GetChild("itemCom") as CommonItemCom;

        //状态
        Controller cLock = com.GetController("isLock");
        Controller cTry = com.GetController("cTry");
        // Lock state is 0 when the fashion is in the wardrobe, otherwise 2 when it is in the bag,
        // otherwise 1. For example, a fashion not in the wardrobe but in the bag gives 2.
        cLock.selectedIndex = fData.isInWardrobe ? 0 : fData.isInBag ? 2 : 1;
        cTry.selectedIndex = fData.isTry ? 1 : 0;

        //设置物品
        itemCom.SetData(fData.itemMeta.ItemIdx);
    }


    void OnClickItemListItem(EventContext context)
    {
        //变身状态下 禁止操作
        Entity heroEntity = CharManager.Instance.GetHeroAgent();
        // The transformation check runs only for a live hero entity; with no hero the click goes
        // through.
        if (heroEntity != null && !heroEntity.isDestroy && heroEntity.GetComponent<ComPlayer>().IsTransformation())
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("WardrobeView_9"));
            return;
        }

        GObject item = context.data as GObject;
        _selectedFashionData = (FashionData)item.data;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.SelectFashion, item.data);
    }
    #endregion



    void UpdateRedPoint(object obj = null)
    {
        //更新所有pagetab的红点
        for (int i = 0, len = listType.numChildren; i < len; i++)
        {
            // Tab i is checked against List_Fashion_Type[i], so the listType children must follow
            // that table's order.
            RedManager.Instance.SetBtnRedPointState(listType.GetChildAt(i).asCom, CheckTabHasRed(i), 30, 0);
        }
    }

    //检查分页是否有红点
    bool CheckTabHasRed(int index)
    {
        List<FashionData> fashionDatas = WardrobeModel.Instance.GetFashionClassifyList(HeroModel.Instance.heroData.GetJob(), Constant.List_Fashion_Type[index]);
        for (int i = 0, len = fashionDatas.Count; i < len; i++)
        {
            // Returns at the first fashion of the part that is not placed in the dress room and
            // has a bag count, so one match lights the tab.
            if (!WardrobeModel.Instance.IsDressRoom(fashionDatas[i].itemMeta.ItemIdx) && ItemModel.Instance.CheckItemCount(fashionDatas[i].itemMeta.ItemIdx))
                return true;
        }

        return false;
    }
}

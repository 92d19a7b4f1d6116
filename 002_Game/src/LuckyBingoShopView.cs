/*
 * Lists the Bingo activity's shop goods and lets the player start an exchange. On show, the panel
 * closes if the activity is not open or there are no goods; otherwise it caches the shop-kind
 * metas from LuckyBingoModel and sizes a virtual list from them. OnListItemsRender looks up each
 * good's MarketShopMeta and fills name, icon, cost, purchase limit and level lock. A click
 * re-checks limit and level, then hands an ItemBuyInfo to CommonItemBuyView. A buy result event
 * re-renders the list so the remaining counts refresh.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using NetCmd;
using Module.Guild;
//=============================================================================
// Module Name: LuckyBingoShopView
// Description: 幸运Bingo商店
//=============================================================================

/// <summary>
/// 幸运Bingo商店
/// </summary>
public class LuckyBingoShopView : UIPanelBase
{
    #region UI变量
    private MidLuckyBingoShopView _uiMid;
    private CommmonBgCom2 _viewBg;
    /// <summary>
    /// Filled in InitView on each show; the list's numItems and every render index depend on it.
    /// </summary>
    private List<MarketShopKindMeta> _listMetas;
    #endregion

    #region 继承函数
    public override void OnInitUIMid()
    {
        _uiMid = new MidLuckyBingoShopView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        // This is the base-class overload that binds the money bar component. The parameterless
        // InitMoneyBar below only sets which currencies it shows, so it relies on this binding
        // having run first.
        InitMoneyBar(_uiMid.comMoneyBar);
        _viewBg = _uiMid.viewBg as CommmonBgCom2;
        _viewBg.Init(this, "");
        _uiMid.listItems.itemRenderer = OnListItemsRender;
        // The list is virtual, so items are recycled and OnListItemsRender must set every child's
        // state on each call instead of relying on a previous render.
        _uiMid.listItems.SetVirtual();
    }
    #endregion
    /// <summary>
    /// 添加UI消息监听
    /// </summary>
    public override void OnAddUIListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBuyShopRet, OnBuyShopRet);
    }

    /// <summary>
    /// 移除UI消息监听
    /// </summary>
    public override void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnBuyShopRet, OnBuyShopRet);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        if (!Singleton<LuckyBingoModel>.Instance.IsOpen())
        {
            Hide();
            return;
        }
        InitView();
    }

    public override void OnHide()
    {

    }
    public override void OnDisable()
    {

    }
    #region 事件回调
    private void OnBuyShopRet(object obj)
    {
        // The purchase result does not reload _listMetas. It only re-renders with the cached
        // metas, which picks up the new bought counts from MarketModule.
        UpdateView();
    }

    #endregion

    #region 功能函数

    private void InitView()
    {
        _listMetas = Singleton<LuckyBingoModel>.Instance.GetMarketShopMetas();
        // With no goods configured, the panel closes before the money bar or list are touched.
        if (_listMetas.Count <= 0)
        {
            Hide();
            return;
        }
        InitMoneyBar();
        UpdateIteams();
    }
    //初始化货币栏
    private void InitMoneyBar()
    {
        List<MoneyTypeInfo> moneyTypes = new List<MoneyTypeInfo>();
        moneyTypes.Add(Constant.MoneyType.LuckyBingoScore);
        moneyBar.SetMoneyTypes(moneyTypes.ToArray());
    }

    //刷新界面
    private void UpdateView()
    {
        UpdateIteams();
    }

    private void UpdateIteams()
    {
        // Reassigning numItems makes the virtual list re-run OnListItemsRender for the visible
        // items.
        _uiMid.listItems.numItems = _listMetas.Count;
    }

    private void OnListItemsRender(int index, GObject item)
    {
        MarketShopKindMeta shopKind = _listMetas[index];

        GComponent itemCom = item as GComponent;
        GImage imageBg = itemCom.GetChild("ImageBg") as GImage;
        CommonScrollingTextCom labNameList = itemCom.GetChild("labName") as CommonScrollingTextCom;
        CommonItemCom commonItemCom = itemCom.GetChild("itemCom").asCom as CommonItemCom;
        GLoader loaderItem = itemCom.GetChild("loaderItem").asLoader;
        GTextField textCost = itemCom.GetChild("textCost") as GTextField;
        GImage imageLimit = itemCom.GetChild("imageLimit") as GImage;
        GTextField labLimitCount = itemCom.GetChild("labLimitCount") as GTextField;
        GTextField textLimitLevel = itemCom.GetChild("textLimitLevel") as GTextField;
        GButton btnExchange = itemCom.GetChild("btnExchange") as GButton;

        MarketShopMeta marketShopMeta = Singleton<DaoManager>.Instance.Query(DBName.MarketShopDB, shopKind.ShopID, true) as MarketShopMeta;
        if (marketShopMeta == null)
        {
            // When the shop meta is missing, the recycled item keeps whatever an earlier render
            // left on it.
            return;
        }
        GoodsItemData item_data = new GoodsItemData();
        item_data.shopMeta = marketShopMeta;
        item_data.openLevel = shopKind.OpenLevel;
        // The button carries the shop meta and open level as its data, so OnClickGoodItem reads
        // them from the sender without going back to _listMetas.
        btnExchange.data = item_data;
        btnExchange.onClick.Set(OnClickGoodItem);

        // BuyItem is read as "itemId:count:flag", where flag == 1 becomes the bool passed to
        // SetData. For example, "1001:3:1" gives item 1001, count 3, true.
        string[] s_reward = marketShopMeta.BuyItem.Split(':');
        if (s_reward.Length > 0)
        {
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(s_reward[0]), true) as ItemMeta;
            if (itemMeta != null)
            {
                commonItemCom.SetData(itemMeta, Convert.ToInt32(s_reward[1]), Convert.ToInt32(s_reward[2]) == 1, true);
                commonItemCom.AddClickShowTip();
                labNameList.SetData(itemMeta.Name);
            }
        }

        int hasBuyNum = Singleton<MarketModule>.Instance.GetHasBuyNum(marketShopMeta.ShopID);
        int limitNum = marketShopMeta.LimitNumber;
        // For example, a limit of 5 with 5 already bought gives 0 left, which grays the background
        // below. The button stays clickable and the click handler repeats the check.
        int leftNum = limitNum - hasBuyNum;
        if (marketShopMeta.LimitType != EnumLimitBuyType.NoLimit)
        {
            // The language key is picked per limit type, e.g. ShopLimit_1, and formatted with the
            // remaining and total counts.
            labLimitCount.text = LanguageManager.GetFormat($"ShopLimit_{(int)marketShopMeta.LimitType}", leftNum, limitNum);
            imageLimit.visible = true;
        }
        else
        {
            labLimitCount.text = "";
            imageLimit.visible = false;
        }
        if (Singleton<HeroModel>.Instance.GetLevel() >= shopKind.OpenLevel)
        {
            imageBg.grayed = leftNum <= 0; //限购数量为0，置灰
            textLimitLevel.visible = false;
            // Currency is read as "itemId:price". The id gives the icon and the price text is
            // shown exactly as stored.
            string[] s_cost = marketShopMeta.Currency.Split(':');
            if (s_cost.Length > 0)
            {
                loaderItem.url = Singleton<ToolManager>.Instance.GetItemIconById(Convert.ToInt32(s_cost[0]));
                textCost.text = s_cost[1];
                loaderItem.visible = true;
                textCost.visible = true;
            }  
            else
            {
                loaderItem.visible = false;
                textCost.visible = false;
            }
        }
        else
        {
            // Below the open level, the item is always grayed and the cost is hidden in favor of
            // the required-level text, whatever the purchase count.
            imageBg.grayed = true;
            textLimitLevel.visible = true;
            textLimitLevel.text = LanguageManager.GetFormat("Market_2", shopKind.OpenLevel);
            loaderItem.visible = false;
            textCost.visible = false;
        }
    }
    //兑换
    private void OnClickGoodItem(EventContext context)
    {
        GoodsItemData itemData = (GoodsItemData)((context.sender as GButton).data);
        int limitNum = 0;//限购次数
        int haveBuyNum = 0;//已购买数量
        EnumLimitBuyType limitType = EnumLimitBuyType.NoLimit;
        if (itemData.isNpcShop)
        {
            Logger.LogError("不支持的商店类型");
        }
        else
        {
            limitNum = itemData.shopMeta.LimitNumber;
            haveBuyNum = Singleton<MarketModule>.Instance.GetHasBuyNum(itemData.shopMeta.ShopID);
            limitType = itemData.shopMeta.LimitType;
        }

        // The limit check runs before the level check, so when both fail the player sees the limit
        // tip.
        if (limitType != EnumLimitBuyType.NoLimit && haveBuyNum >= limitNum)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("NpcShopBuyError_3");
            return;
        }

        if (Singleton<HeroModel>.Instance.GetLevel() < itemData.openLevel)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Market_1", itemData.openLevel));
            return;
        }

        ItemBuyInfo buyInfo = new ItemBuyInfo();
        buyInfo.limitType = limitType;
        buyInfo.maxNum = limitNum;
        buyInfo.shopType = itemData.isNpcShop ? ShopType.NpcShop : ShopType.MarketShop;
        buyInfo.shopId = itemData.isNpcShop ? itemData.npcShopMeta.ShopID : itemData.shopMeta.ShopID;
        // Cost and reward strings use the same "id:value" layout as in the renderer. Only the
        // first two fields are read here, and they feed the buy dialog's currency, price, goods id
        // and goods count.
        string[] s_cost = (itemData.isNpcShop ? itemData.npcShopMeta.Currency : itemData.shopMeta.Currency).Split(':');
        buyInfo.currencyId = Convert.ToInt32(s_cost[0]);
        buyInfo.price = Convert.ToInt32(s_cost[1]);
        string[] s_reward = (itemData.isNpcShop ? itemData.npcShopMeta.BuyItem : itemData.shopMeta.BuyItem).Split(':');
        buyInfo.goodsItemId = Convert.ToInt32(s_reward[0]);
        buyInfo.hasBuyNum = haveBuyNum;
        buyInfo.goodsItemCount = Convert.ToInt32(s_reward[1]);

        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonItemBuyView, 0, false, buyInfo);
    }
    #endregion
}

/*
 * Shows the Qks box exchange shop, one tab of entries at a time, as long as the Qks box activity
 * is open. Each time the panel is shown, InitView resets to the first tab. Refreshing asks the
 * model for that tab's entries and sets the virtual list's row count. OnListItemsRender then fills
 * each visible row from the entry's market shop config: the item reward, the remaining purchase
 * limit and either the price or a level lock. The exchange button carries the row's data to
 * OnClickGoodItem, which checks the limit and level and then opens the shared purchase panel. A
 * purchase result refreshes the list.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Module.Guild;

public class QksBoxShopView : UIPanelBase
{
    MidQksBoxShopView _uiMid;
    CommmonBgCom2 _viewBg;
    /// <summary>
    /// Entries for the selected tab; OnListItemsRender indexes it, so it must be reloaded before
    /// numItems changes.
    /// </summary>
    private List<MarketShopKindMeta> _listMetas;

    public override void OnInitUIMid()
    {
        // Wraps the view's children; OnCreate and every later method read controls through _uiMid,
        // so this must run first.
        _uiMid = new MidQksBoxShopView(view);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitMoneyBar(_uiMid.comMoneyBar);

        _viewBg = _uiMid.viewBg as CommmonBgCom2;
        _viewBg.Init(this);

        _uiMid.listItems.itemRenderer = OnListItemsRender;
        // A virtual list reuses a small set of row objects, so the render callback sets the
        // visibility and text of each child on each call.
        _uiMid.listItems.SetVirtual();
        // Switching tabs re-queries the model with the new selectedIndex.
        _uiMid.listTab.onClickItem.Add(OnClickListTabItem);
    }

    public override void OnAddUIListener()
    {
        // Registered here and removed in OnRemoveUIListener, so purchase results refresh remaining
        // counts only while the panel listens.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBuyShopRet, OnBuyShopRet);
    }

    public override void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnBuyShopRet, OnBuyShopRet);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // If the activity is closed, the panel hides itself before building anything.
        if (!Singleton<QksBoxModel>.Instance.IsOpen())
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

    void OnBuyShopRet(object obj)
    {
        UpdateView();
    }

    void OnClickListTabItem(EventContext context)
    {
        UpdateView();
    }

    void InitView()
    {
        // Tab 0 is used as a gate: with no entries in it the panel hides.
        _listMetas = Singleton<QksBoxModel>.Instance.GetMarketShopMetas(0);
        if (_listMetas.Count <= 0)
        {
            Hide();
            return;
        }
        // Each show starts from the first tab regardless of the previous selection.
        _uiMid.listTab.selectedIndex = 0;
        InitMoneyBar();
        UpdateIteams();
    }

    void InitMoneyBar()
    {
        moneyBar.SetMoneyTypes(Constant.MoneyType.QksScore);
    }

    void UpdateView()
    {
        UpdateIteams();
    }

    void UpdateIteams()
    {
        _listMetas = Singleton<QksBoxModel>.Instance.GetMarketShopMetas(_uiMid.listTab.selectedIndex);
        // Setting numItems makes the virtual list call OnListItemsRender for the rows in view.
        _uiMid.listItems.numItems = _listMetas.Count;
    }

    void OnListItemsRender(int index, GObject item)
    {
        MarketShopKindMeta meta = _listMetas[index];
        GComponent com = item as GComponent;
        GImage imageBg = com.GetChild("ImageBg") as GImage;
        CommonScrollingTextCom labName = com.GetChild("labName") as CommonScrollingTextCom;
        CommonItemCom itemCom = com.GetChild("itemCom").asCom as CommonItemCom;
        GLoader loaderItem = com.GetChild("loaderItem").asLoader;
        
        GTextField textCost = com.GetChild("textCost") as GTextField;
        GImage imageLimit = com.GetChild("imageLimit") as GImage;
        GTextField labLimitCount = com.GetChild("labLimitCount") as GTextField;
        GTextField textLimitLevel = com.GetChild("textLimitLevel") as GTextField;
        GButton btnExchange = com.GetChild("btnExchange") as GButton;

        // The row's shop config is looked up by ShopID; if it is missing, the method returns
        // before touching any child of the row.
        MarketShopMeta shopMeta = Singleton<DaoManager>.Instance.Query(DBName.MarketShopDB, meta.ShopID) as MarketShopMeta;
        if (shopMeta == null)
        {
            return;
        }
        // The button's data holds the config and open level, so the click handler works without
        // the row index.
        GoodsItemData data = new GoodsItemData();
        data.shopMeta = shopMeta;
        data.openLevel = meta.OpenLevel;

        btnExchange.data = data;
        // Set replaces any handler from an earlier render of this reused row instead of adding
        // another.
        btnExchange.onClick.Set(OnClickGoodItem);

        // BuyItem is "itemId:count:flag", e.g. "1001:5:1" gives item 1001, count 5 and a true
        // flag.
        string[] buyItemArray = shopMeta.BuyItem.Split(":");
        if (buyItemArray.Length > 0)
        {
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(buyItemArray[0])) as ItemMeta;
            if (itemMeta != null)
            {
                itemCom.SetData(itemMeta, System.Convert.ToInt32(buyItemArray[1]), Convert.ToInt32(buyItemArray[2]) == 1, true);
                itemCom.AddClickShowTip();
                labName.SetData(itemMeta.Name);
            }
        }
        int curBuyNum = Singleton<MarketModule>.Instance.GetHasBuyNum(shopMeta.ShopID);
        int limitNum = shopMeta.LimitNumber;
        // Remaining purchases are the limit minus those already bought, e.g. limit 5 with 2 bought
        // shows 3 of 5, using a language key built from the limit type's numeric value.
        int curNum = limitNum - curBuyNum;
        if (shopMeta.LimitType != EnumLimitBuyType.NoLimit)
        {
            labLimitCount.text = LanguageManager.GetFormat($"ShopLimit_{(int)shopMeta.LimitType}", curNum, limitNum);
            imageLimit.visible = true;
        }
        else
        {
            labLimitCount.text = "";
            imageLimit.visible = false;
        }

        // At or above the open level the price is shown, and the background is grayed once nothing
        // remains to buy.
        if (Singleton<HeroModel>.Instance.GetLevel() >= meta.OpenLevel)
        {
            imageBg.grayed = curNum <= 0;
            textLimitLevel.visible = false;

            // Currency is "currencyItemId:price"; the icon comes from the id and the price text is
            // shown as written.
            string[] pirceArray = shopMeta.Currency.Split(":");
            if (pirceArray.Length > 0)
            {
                loaderItem.url = Singleton<ToolManager>.Instance.GetItemIconById(System.Convert.ToInt32(pirceArray[0]));
                textCost.text = pirceArray[1];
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
            // Below the open level the row is grayed, shows the required level and hides the
            // price.
            imageBg.grayed = true;
            textLimitLevel.visible = true;
            textLimitLevel.text = LanguageManager.GetFormat("Market_2", meta.OpenLevel);
            loaderItem.visible = false;
            textCost.visible = false;
        }
    }

    void OnClickGoodItem(EventContext context)
    {
        GoodsItemData data = (GoodsItemData)(context.sender as GButton).data;

        int maxNum = 0;
        int hasBuyNum = 0;
        EnumLimitBuyType limitType = EnumLimitBuyType.NoLimit;
        // For NPC shop entries only an error is logged, and the limit values keep their defaults.
        if (data.isNpcShop)
        {
            Logger.LogError("不支持的商店类型");
        }
        else
        {
            maxNum = data.shopMeta.LimitNumber;
            hasBuyNum = Singleton<MarketModule>.Instance.GetHasBuyNum(data.shopMeta.ShopID);
            limitType = data.shopMeta.LimitType;
        }

        // Sold-out check, e.g. limit 5 with 5 bought shows a tip and stops.
        if (limitType != EnumLimitBuyType.NoLimit && hasBuyNum >= maxNum)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("NpcShopBuyError_3");
            return;
        }

        // The level is checked again on click because a locked row's button is still clickable.
        if (Singleton<HeroModel>.Instance.GetLevel() < data.openLevel)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Market_1", data.openLevel));
            return;
        }

        ItemBuyInfo itemBuyInfo = new ItemBuyInfo();

        itemBuyInfo.limitType = limitType;
        itemBuyInfo.maxNum = maxNum;
        itemBuyInfo.shopType = data.isNpcShop ? ShopType.NpcShop : ShopType.MarketShop;
        itemBuyInfo.shopId = data.isNpcShop ? data.npcShopMeta.ShopID : data.shopMeta.ShopID;
        // The price is parsed from the same "currencyItemId:price" string that the row displays.
        string[] pirceArray = (data.isNpcShop ? data.npcShopMeta.Currency : data.shopMeta.Currency).Split(':');
        itemBuyInfo.currencyId = System.Convert.ToInt32(pirceArray[0]);
        itemBuyInfo.price = System.Convert.ToInt32(pirceArray[1]);

        string[] buyItemArray = (data.isNpcShop ? data.npcShopMeta.BuyItem : data.shopMeta.BuyItem).Split(":");
        itemBuyInfo.goodsItemId = System.Convert.ToInt32(buyItemArray[0]);
        itemBuyInfo.hasBuyNum = hasBuyNum;
        itemBuyInfo.goodsItemCount = System.Convert.ToInt32(buyItemArray[1]);

        // The filled ItemBuyInfo is passed as the argument of the shared purchase panel.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonItemBuyView, 0, false, itemBuyInfo);
    }
}

/*
 * Builds the market window. On each show it reads shop-kind rows from the config database and
 * keeps those that match the hero's job and level window. It groups them into tabs by Kind and
 * sub-lists by Type, then sorts each sub-list so buyable goods come before locked or sold-out
 * ones. Tabs, kinds and goods are three linked lists: clicking a tab fills the kind list and
 * clicks its first kind, which fills the virtual goods list, and each goods button carries its own
 * purchase data. _selectedTab and _selectedKind are the state the render and click handlers index
 * through, and a buy-result event re-renders the goods list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Proto;
using UnityEngine;
using Module.Guild;

public class MarketView : UIPanelBase
{
    #region 成员变量
    
    /// <summary>
    /// OnCreate reads this object's children, so OnInitUIMid must assign it before OnCreate runs.
    /// </summary>
    private MidMarketView _uiMid;
    /// <summary>
    /// Tabs keyed by MarketShopKindMeta.Kind; each tab's goods dictionary maps Type to the rows of
    /// that type. It is cleared and rebuilt on every show.
    /// </summary>
    private Dictionary<int,MarketTabInfo> _allTabInfos = new Dictionary<int, MarketTabInfo>();
    /// <summary>
    /// Subset of _allTabInfos that passes the function-unlock and server-open-day checks; tab list
    /// indices are indices into this list.
    /// </summary>
    private List<MarketTabInfo> _openedInfos = new List<MarketTabInfo>();
    private FairyGUI.GList helpList;

    /// <summary>
    /// Index into _openedInfos of the current tab, written by OnClickTabItem and read by every kind
    /// and goods handler.
    /// </summary>
    private int _selectedTab;
    /// <summary>
    /// Position of the current Type group in the tab's goods dictionary, counted in enumeration
    /// order.
    /// </summary>
    private int _selectedKind;
    private List<MoneyTypeInfo> _moneyInfos = new List<MoneyTypeInfo>();
    
    #endregion

    #region 系统函数
    
    /// <summary>
    /// Handlers are wired once here. goodsList is virtual, so OnGoodItemRender runs again whenever
    /// rows scroll into view or numItems is reset.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.close);
        InitMoneyBar(_uiMid.moneyBar);
        InitBackImg(_uiMid.imgBg1,"UI/AABigPic/bg_bj.png");
        InitBackImg(_uiMid.imgBg2,"UI/AABigPic/bg_dk.png");
        _uiMid.help.onClick.Set(OnClickHelp);
        _uiMid.btnTipMask.onClick.Set(OnClickHelpMask);
        helpList = _uiMid.tipHelp.GetChild("list") as FairyGUI.GList;
        helpList.itemRenderer = OnHelpDesRender;
        _uiMid.tabList.itemRenderer = OnTabItemRender;
        _uiMid.tabList.onClickItem.Set(OnClickTabItem);
        _uiMid.kindList.itemRenderer = OnKindItemRender;
        _uiMid.kindList.onClickItem.Set(OnClickKindItem);
        _uiMid.goodsList.itemRenderer = OnGoodItemRender;
        _uiMid.goodsList.SetVirtual();
    }
    
    public override void OnInitUIMid()
    {
        _uiMid = new MidMarketView(view);
    }

    public override void OnShow(object obj = null)
    {
        // The config must be rebuilt first, because GetOpenedCfg reads only _allTabInfos.
        InitMarketCfg();
        _openedInfos = GetOpenedCfg();
        _uiMid.tipHelp.visible = false;
        // With no tab open, the panel closes itself at once instead of showing empty lists.
        if (_openedInfos.Count <= 0)
        {
            Hide();
            return;
        }
        _uiMid.tabList.numItems = _openedInfos.Count;
        _selectedTab = 0;
        // Firing the first tab's click runs OnClickTabItem through the list's item-click handler,
        // which then selects the first kind and fills the goods list.
        _uiMid.tabList.GetChildAt(_selectedTab).onClick.Call(this);
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }
    
    public override void OnEnable()
    {
        // Logs a shop-open event tagged "Market" each time the panel is enabled.
        MonoSingleton<ByteDanceLogManager>.Instance.LogOpenShop("Market");
    }

    #endregion

    #region 自定义函数

    #region 数据处理

    /// <summary>
    /// Rebuilds _allTabInfos from every MarketShopKindDB row, skipping rows for other jobs.
    /// </summary>
    private void InitMarketCfg()
    {
        _allTabInfos.Clear();
        var allMarketShopKind = Singleton<DaoManager>.Instance.QueryAll(DBName.MarketShopKindDB);
        var playerJob = Singleton<HeroModel>.Instance.GetJob();
        var playerLevel = Singleton<HeroModel>.Instance.GetLevel();
        foreach (var metaKind in allMarketShopKind)
        {
            var meta = metaKind as MarketShopKindMeta;
            if (!meta.IsMatchJob(playerJob))
            {
                continue;
            }
            // Rows with these three Kind values are never shown in this window.
            if (meta.Kind == 99 || meta.Kind == 98 || meta.Kind == 97)
            {
                continue;
            }
            // A positive Shieldinglevel hides the row once the hero reaches that level; zero or a
            // negative value never hides it.
            if(meta.Shieldinglevel>0&&playerLevel>= meta.Shieldinglevel)
            {
                continue;
            }
            var metaMarket = Singleton<DaoManager>.Instance.Query(DBName.MarketShopDB, meta.ShopID) as MarketShopMeta;
            var openFunc = Singleton<FunOpenManager>.Instance.CheckFunOpen(meta.UnlockFunctionId,false);
            var openDay = Singleton<TimeManager>.Instance.GetServerOpenDayCount() >= meta.OpenDay;
            // NewOrder is a sort key derived from OrderID. Unlocked rows keep OrderID, locked rows
            // are multiplied by 100000, and unlocked total-limit rows whose bought count equals
            // LimitNumber are multiplied by 1000000. For OrderID 3 this gives 3, 300000 and
            // 3000000, so with small positive OrderIDs available goods sort first, then locked
            // ones, then sold-out ones.
            if (openFunc && openDay && playerLevel >= meta.OpenLevel)
            {
                //可以解锁
                if (metaMarket != null && metaMarket.LimitType == EnumLimitBuyType.TotalLimit)
                {
                    //总数限制
                    if (Singleton<MarketModule>.Instance.GetHasBuyNum(metaMarket.ShopID) == metaMarket.LimitNumber)
                    {
                        meta.NewOrder = meta.OrderID * 1000000;
                    } else {
                        meta.NewOrder = meta.OrderID;
                    }
                }else{
                    meta.NewOrder = meta.OrderID;
                }
            }
            else
            {
                //不可解锁
                meta.NewOrder = meta.OrderID * 100000;
            }
            // The first row of a new Kind creates its tab; later rows join the list for their
            // Type, creating that list if needed, so every list holds at least one row.
            if (!_allTabInfos.ContainsKey(meta.Kind))
            {
                var newKind = new MarketTabInfo();
                newKind.goods = new Dictionary<int, List<MarketShopKindMeta>>();
                newKind.goods[meta.Type] = new List<MarketShopKindMeta>() { meta };
                _allTabInfos[meta.Kind] = newKind;
            }
            else
            {
                var tab = _allTabInfos[meta.Kind];
                if (tab.goods.ContainsKey(meta.Type))
                {
                    tab.goods[meta.Type].Add(meta);
                }
                else
                {
                    tab.goods[meta.Type] = new List<MarketShopKindMeta>() { meta };
                }
            }
        }
        //排序
        foreach (var tabInfo in _allTabInfos.Values)
        {
            foreach (var value in tabInfo.goods.Values)
            {
                // Sorts ascending by NewOrder; List.Sort is unstable, so rows with equal keys have
                // no fixed order.
                value.Sort((a, b) =>
                {
                    return a.NewOrder.CompareTo(b.NewOrder);
                });
            }
        }
    }

    /// <summary>
    /// A tab opens when the first row of its first Type group passes the function-unlock and
    /// open-day checks. Hero level is not checked here, so level-locked goods still appear inside
    /// an opened tab. The same list instance held in _openedInfos is cleared, refilled and
    /// returned.
    /// </summary>
    private List<MarketTabInfo> GetOpenedCfg()
    {
        _openedInfos.Clear();
        foreach (var info in _allTabInfos.Values)
        {
            var meta = info.goods.First().Value[0];
            var openFunc = Singleton<FunOpenManager>.Instance.CheckFunOpen(meta.UnlockFunctionId,false);
            var openDay = Singleton<TimeManager>.Instance.GetServerOpenDayCount() >= meta.OpenDay;
            if (openFunc && openDay)
            {
                _openedInfos.Add(info);
            }
        }
        return _openedInfos;
    }

    #endregion
    #region 逻辑处理

    /// <summary>
    /// Toggles the help tip group; OnClickHelpMask only ever hides it.
    /// </summary>
    private void OnClickHelp()
    {
        var visible = _uiMid.groupTip.visible;
        _uiMid.groupTip.visible = !visible;
    }

    private void OnClickHelpMask()
    {
        _uiMid.groupTip.visible = false;
    }

    private void OnHelpDesRender(int index, FairyGUI.GObject item)
    {
        var  child = item.asCom.GetChildAt(index) ;
        // Each rendered help entry sets the child at the same index to the FriendPoint_Tip text
        // from the global text table.
        var friendPointDestext = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "FriendPoint_Tip") as GlobalTextMeta;
        child.text = friendPointDestext.TalkShow;
    }
    
    private void OnTabItemRender(int index, FairyGUI.GObject item)
    {
        // Stores the index on the item so OnClickTabItem can read back which tab was clicked.
        item.data = index;
        var com = item.asCom;
        // The tab title comes from the first row of its first Type group.
        com.GetChild("title").text = _openedInfos[index].goods.First().Value[0].KindName;
    }

    private void OnClickTabItem(FairyGUI.EventContext context)
    {
        var com = context.data  as FairyGUI.GComponent;
        _selectedTab = (int)com.data;
        // The tab's Kind decides between the friend-point panel and the currency bar.
        var kind = _openedInfos[_selectedTab].goods.First().Value[0].Kind;
        if (kind == 7)
        {
            //好友点特殊处理
            _uiMid.groupFriend.visible = true;
            // Kind 7 shows friend points instead of currencies: today's points from the hero's
            // daily property against the limit in GlobalDB row 0, formatted through
            // FriendPoint_Tip1. This branch leaves the money bar as the previous tab set it.
            var friendPointTotal = (Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta).FriendPointLimit;
            var friendPointToday = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyFriendlyPoint);
            _uiMid.dayLimit.text = LanguageManager.GetFormat("FriendPoint_Tip1",friendPointToday.ToString(),friendPointTotal.ToString());
        }
        else
        {
            UpdateMoneyBar(kind);
            _uiMid.groupFriend.visible = false; 
        }
        // Sizes the kind list to the number of Type groups, then selects the first one by firing
        // its click, as OnShow does for tabs.
        _uiMid.kindList.numItems = _openedInfos[_selectedTab].goods.Count;
        _selectedKind = 0;
        _uiMid.kindList.GetChildAt(_selectedKind).onClick.Call(this);
    }

    /// <summary>
    /// Maps a tab Kind to the currencies shown in the money bar. Kinds not listed fall back to gold
    /// coin, diamond and bind diamond, the same set as kinds 1 and 2.
    /// </summary>
    private void UpdateMoneyBar(int kind)
    {
        //根据页签显示货币
        if (kind == 1 || kind == 2)
        {
            moneyBar.SetMoneyTypes(Constant.MoneyType.GoldCoin,Constant.MoneyType.Diamond,Constant.MoneyType.BindDiamond);
        }else if (kind == 3||kind==4)
        {
            moneyBar.SetMoneyTypes(Constant.MoneyType.AncientMoney,Constant.MoneyType.Diamond,Constant.MoneyType.BindDiamond);
        }else if (kind == 5)
        {
            moneyBar.SetMoneyTypes(Constant.MoneyType.PetElement_1,Constant.MoneyType.PetElement_2,Constant.MoneyType.PetElement_3,Constant.MoneyType.PetElement_4);
        }else if (kind == 6)
        {
            moneyBar.SetMoneyTypes(Constant.MoneyType.SageMoney,Constant.MoneyType.Diamond,Constant.MoneyType.BindDiamond);
        }else if (kind == 11)
        {
            moneyBar.SetMoneyTypes(Constant.MoneyType.AoKeLaCoin);
        }else if (kind == 12)
        {
            moneyBar.SetMoneyTypes(Constant.MoneyType.ChampionshipPoints);
        }
        else
        {
            moneyBar.SetMoneyTypes(Constant.MoneyType.GoldCoin,Constant.MoneyType.Diamond,Constant.MoneyType.BindDiamond);
        }
    }
    
    private void OnKindItemRender(int index, FairyGUI.GObject item)
    {
        item.data = index;
        var com = item.asCom;
        // ElementAt walks the dictionary, so kind index N is the Nth Type group in enumeration
        // order. OnClickKindItem and OnGoodItemRender look groups up the same way.
        com.GetChild("title").text = _openedInfos[_selectedTab].goods.ElementAt(index).Value[0].TypeName;
    }

    private void OnClickKindItem(FairyGUI.EventContext context)
    {
        _moneyInfos.Clear();
        var com = context.data  as FairyGUI.GComponent;
        _selectedKind = (int)com.data;
        var goods = _openedInfos[_selectedTab].goods.ElementAt(_selectedKind).Value;
        // Sizes the virtual list to the selected group and scrolls back to the top, so a new kind
        // always starts from its first goods.
        _uiMid.goodsList.numItems = goods.Count;
        _uiMid.goodsList.ScrollToView(0);
        foreach (var good in goods)
        {
            string CurrencyStr;
            if (good.Come.Equals("SystemShop"))
            {
                var meta = Singleton<DaoManager>.Instance.Query(DBName.MarketShopDB,good.ShopID) as MarketShopMeta;
                CurrencyStr = meta.Currency;
            }
            else
            {
                var meta = Singleton<DaoManager>.Instance.Query(DBName.ShopGoodsDB,good.ShopID) as ShopGoodsMeta;
                CurrencyStr = meta.Currency;
            }
            var currencyItemId = Convert.ToInt32(CurrencyStr.Split(":")[0]);
            var moneyType = Singleton<ToolManager>.Instance.GetMoneyTypeByItemId(currencyItemId);
        }
    }

    /// <summary>
    /// Rows whose Come is "ShopGoods" are read from the NPC shop table and count purchases through
    /// NpcModule. All other rows use MarketShopDB and MarketModule.
    /// </summary>
    private void OnGoodItemRender(int index, FairyGUI.GObject item)
    {
        var com = item as FairyGUI.GComponent;
        var labName = com.GetChild("labName") as CommonScrollingTextCom;
        var itemCom = com.GetChild("itemCom").asCom as CommonItemCom;
        var labLimitCount = com.GetChild("labLimitCount");
        var btnComp = com.GetChild("btnExchange").asButton;
        var goodsCount = btnComp.GetChild("comBuyCost").asCom.GetChild("comItemCount").asLabel;
        var btnCtrl = com.GetController("ctLimit");
        // Indexes the sorted list, so row order on screen follows NewOrder.
        var goodsData = _openedInfos[_selectedTab].goods.ElementAt(_selectedKind).Value[index];
        var isNpcShop = goodsData.Come.Equals("ShopGoods");
        var itemGoodsData = new GoodsItemData();
        // Set replaces the previous handler because the virtual list reuses item objects. A fresh
        // GoodsItemData is attached on each render, so a click always sees this row's data.
        btnComp.onClick.Set(OnClickGoodItem);
        btnComp.data = itemGoodsData;
        itemGoodsData.isNpcShop = isNpcShop;
        itemGoodsData.openLevel = goodsData.OpenLevel;
        var btnShowTypeCtrl = btnComp.GetController("ctShowType");
        var conditionText = btnComp.GetChild("titleCondition").asTextField;
        var heroLevel = Singleton<HeroModel>.Instance.GetLevel();
        // ctShowType page 1 means the hero is below OpenLevel and shows the Market_2 condition
        // text; otherwise page 0. The market branch can raise it to 2 for sold-out total-limit
        // goods.
        btnShowTypeCtrl.selectedIndex = goodsData.OpenLevel > heroLevel ? 1 : 0;
        conditionText.text = LanguageManager.GetFormat("Market_2", goodsData.OpenLevel);
        conditionText.visible = btnShowTypeCtrl.selectedIndex == 1;
        if (isNpcShop)
        {
            var npcShopMeta = Singleton<DaoManager>.Instance.Query(DBName.ShopGoodsDB, goodsData.ShopID) as ShopGoodsMeta;
            if (npcShopMeta == null)
            {
                return;
            }
            itemGoodsData.npcShopMeta = npcShopMeta;
            // The ctLimit page follows the numeric LimitType.
            btnCtrl.selectedIndex = npcShopMeta.LimitType;
            var hasBuyCount = Singleton<NpcModule>.Instance.GetHasBuyNum(npcShopMeta.ShopID);
            var totalBuyCount = npcShopMeta.LimitNumber;
            if (npcShopMeta.LimitType != (int)EnumLimitBuyType.NoLimit)
            {
                // The text key is ShopLimit_ plus the LimitType number, with remaining and total
                // as arguments. For example, LimitNumber 5 with 2 bought passes 3 and 5.
                labLimitCount.text = LanguageManager.GetFormat($"ShopLimit_{npcShopMeta.LimitType}", totalBuyCount - hasBuyCount, totalBuyCount);
            }
            else
            {
                labLimitCount.text = "";
            }
            // BuyItem is read as "itemId:count:flag"; a flag of 1 becomes the boolean passed to
            // SetData.
            var buyInfos = npcShopMeta.BuyItem.Split(":");
            if (buyInfos.Length != 0)
            {
                var itemMeta = (Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(buyInfos[0])) as ItemMeta);
                if (itemMeta != null)
                {
                    itemCom.SetData(itemMeta, Convert.ToInt32(buyInfos[1]), Convert.ToInt32(buyInfos[2]) == 1, true);
                    itemCom.AddClickShowTip();
                    labName.SetData(itemMeta.Name);
                }
            }

            // Currency is read as "itemId:price": the item id supplies the cost icon, and the
            // price string is shown unchanged.
            var currencyInfos = npcShopMeta.Currency.Split(":");
            if (currencyInfos.Length != 0)
            {
                goodsCount.icon = Singleton<ToolManager>.Instance.GetItemIconById(Convert.ToInt32(currencyInfos[0]));
                goodsCount.title = currencyInfos[1];
            }
        }
        else
        {
            var shopMeta = Singleton<DaoManager>.Instance.Query(DBName.MarketShopDB, goodsData.ShopID) as MarketShopMeta;
            if (shopMeta == null)
            {
                return;
            }
            itemGoodsData.shopMeta = shopMeta;
            btnCtrl.selectedIndex = (int)shopMeta.LimitType;
            var hasBuyCount = Singleton<MarketModule>.Instance.GetHasBuyNum(shopMeta.ShopID);
            var totalBuyCount = shopMeta.LimitNumber;
            if (shopMeta.LimitType != EnumLimitBuyType.NoLimit)
            {
                // The sold-out page applies only to total-limit goods whose bought count equals
                // the limit exactly.
                if (shopMeta.LimitType == EnumLimitBuyType.TotalLimit && hasBuyCount == totalBuyCount)
                {
                    btnShowTypeCtrl.selectedIndex = 2;
                }
                labLimitCount.text = LanguageManager.GetFormat($"ShopLimit_{(int)shopMeta.LimitType}", totalBuyCount - hasBuyCount, totalBuyCount);
            }
            else
            {
                labLimitCount.text = "";
            }
            var buyInfos = shopMeta.BuyItem.Split(":");
            if (buyInfos.Length != 0)
            {
                var itemMeta = (Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Convert.ToInt32(buyInfos[0])) as ItemMeta);
                if (itemMeta != null)
                {
                    itemCom.SetData(itemMeta, Convert.ToInt32(buyInfos[1]), Convert.ToInt32(buyInfos[2]) == 1, true);
                    itemCom.AddClickShowTip();
                    labName.SetData(itemMeta.Name);
                }
            }

            var currencyInfos = shopMeta.Currency.Split(":");
            if (currencyInfos.Length != 0)
            {
                goodsCount.icon = Singleton<ToolManager>.Instance.GetItemIconById(Convert.ToInt32(currencyInfos[0]));
                goodsCount.title = currencyInfos[1];
            }
        }
    }

    /// <summary>
    /// Refuses a buy when a limited item's bought count is at or above LimitNumber (limit 5 with 5
    /// bought shows NpcShopBuyError_3), then when the hero is below OpenLevel. The limit check runs
    /// first. Otherwise it packs limit, shop, price and goods into ItemBuyInfo and opens the shared
    /// buy panel.
    /// </summary>
    private void OnClickGoodItem(FairyGUI.EventContext context)
    {
        var data = (GoodsItemData) ((context.sender as FairyGUI.GButton).data);
        var limitNum = 0;
        var hasBuyCount = 0;
        var limitType = EnumLimitBuyType.NoLimit;
        if (data.isNpcShop)
        {
            limitNum = data.npcShopMeta.LimitNumber;
            // The bought count is read again at click time rather than taken from render time.
            hasBuyCount = Singleton<NpcModule>.Instance.GetHasBuyNum(data.npcShopMeta.ShopID);
            limitType = (EnumLimitBuyType)data.npcShopMeta.LimitType;
        }
        else
        {
            limitNum = data.shopMeta.LimitNumber;
            hasBuyCount = Singleton<MarketModule>.Instance.GetHasBuyNum(data.shopMeta.ShopID);
            limitType = data.shopMeta.LimitType;
        }
    
        if (limitType != EnumLimitBuyType.NoLimit && hasBuyCount >= limitNum)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("NpcShopBuyError_3");
            return;
        }
        if (Singleton<HeroModel>.Instance.GetLevel() < data.openLevel)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Market_1", data.openLevel));
            return;
        }
        var itemBuyInfo = new ItemBuyInfo();
        itemBuyInfo.limitType = limitType;
        itemBuyInfo.maxNum = limitNum;
        itemBuyInfo.shopType = data.isNpcShop ? ShopType.Npc : ShopType.Market;
        itemBuyInfo.shopId = data.isNpcShop ? data.npcShopMeta.ShopID : data.shopMeta.ShopID;
        // Parses Currency and BuyItem in the same "id:value" layout that rendering uses.
        var currencyStrs = (data.isNpcShop ? data.npcShopMeta.Currency : data.shopMeta.Currency).Split(':');
        itemBuyInfo.currencyId = Convert.ToInt32(currencyStrs[0]);
        itemBuyInfo.price = Convert.ToInt32(currencyStrs[1]);
        var goodsItemDataStrs = (data.isNpcShop ? data.npcShopMeta.BuyItem : data.shopMeta.BuyItem).Split(":");
        itemBuyInfo.goodsItemId = Convert.ToInt32(goodsItemDataStrs[0]);
        itemBuyInfo.hasBuyNum = hasBuyCount;
        itemBuyInfo.goodsItemCount = Convert.ToInt32(goodsItemDataStrs[1]);
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonItemBuyView, 0,false,itemBuyInfo);
    }

    /// <summary>
    /// Runs on OnBuyShopRet. It closes the buy panel if open and resets numItems so visible rows
    /// re-render with new counts. Sort order and tab contents are recomputed only on the next
    /// OnShow.
    /// </summary>
    private void UpdateView(object obj)
    {
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.CommonItemBuyView))
        {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.CommonItemBuyView,false);
        }
        _uiMid.goodsList.numItems = _openedInfos[_selectedTab].goods.ElementAt(_selectedKind).Value.Count;
    }
    #endregion

    public override void OnAddUIListener()
    {
        // Registered here and removed in OnRemoveUIListener with the same delegate, so the pair
        // must stay matched.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBuyShopRet,UpdateView);
    }

    public override void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnBuyShopRet,UpdateView);
    }
    #endregion
}

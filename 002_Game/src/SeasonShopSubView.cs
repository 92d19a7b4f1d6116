/*
 * Runs the season shop as a tabbed list: ctShopType picks a tab, and UpdateUI fills _goods with
 * the current season's SeasonShopMeta rows for that tab, the hero's job and the hero's level. Each
 * row rendered by OnGoodsItemRender calls GetBtnStr, which writes a LockState onto the meta.
 * OnClickBuy later reads that LockState to show a lock tip or to open the shared buy panel, so a
 * row must be rendered before it can be bought. The money bar follows the selected tab. The list
 * and bar refresh on tab change, on the season shop info event, on day reset and, for the bar
 * only, on changes to the season history score attribute.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using Proto;
using UnityEngine;
using static Constant;
using System.Linq;
using Module.Guild;
using static PropertyData;

public class SeasonShopSubView : UISubViewBase
{
    private MidSeasonShopSubView _uiMid;
    private List<SeasonShopMeta> _goods = new List<SeasonShopMeta>();
    private List<int> _allStages = new List<int>();
    private CommonMoneyBarCom _comMoneyBar;
    /// <summary>
    /// Holds the tab index that _goods was built for. Its starting value -1 matches no tab.
    /// </summary>
    private int _lastType = -1;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonShopSubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.ctShopType.onChanged.Set(OnShopTypeChange);
        _uiMid.goodsList.itemRenderer = OnGoodsItemRender;
        _comMoneyBar = new CommonMoneyBarCom(_uiMid.labMoneyBar);
    }

    private void OnGoodsItemRender(int index, GObject item)
    {
        GComponent com = item as GComponent;
        CommonScrollingTextCom labName = com.GetChild("labName") as CommonScrollingTextCom;
        GButton btnBuy = com.GetChild("btnExchange").asButton;
        GTextField labLimitCount = com.GetChild("labLimitCount").asTextField;
        GLabel labCost = btnBuy.GetChild("comBuyCost").asCom.GetChild("comItemCount").asLabel;
        Controller ctLimit = com.GetController("ctLimit");
        Controller ctLocked = com.GetController("ctLocked");
        Controller ctShowLocked = btnBuy.GetController("ctShowType");
        GTextField titleCondition = btnBuy.GetChild("titleCondition").asTextField;

        SeasonShopMeta shopMeta = _goods[index];

        ItemInfo itemInfo = ToolManager.Instance.ConvertStringToItemInfo(shopMeta.BuyItem);
        CommonItemCom itemCom = com.GetChild("itemCom").asCom as CommonItemCom;
        itemCom.SetData(itemInfo.itemId, itemInfo.itemCount);
        itemCom.AddClickShowTip();
        labName.SetData(ToolManager.Instance.GetItemNameById(itemInfo.itemId));
        ctLimit.selectedIndex = (int)shopMeta.LimitBuyType;
        int hasBuyNum = SeasonModel.Instance.GetHasBuyNum(shopMeta.ShopID);

        if (shopMeta.LimitBuyType != 0)
        {
            // The text key carries the limit type number, for example "ShopLimit_1", and takes the
            // remaining and the total count: with a limit of 5 and 2 bought, the arguments are 3
            // and 5.
            labLimitCount.text = LanguageManager.GetFormat($"ShopLimit_{(int)shopMeta.LimitBuyType}", shopMeta.LimitNumber - hasBuyNum, shopMeta.LimitNumber);
        }

        // Currency has the form "<itemId>:<amount>". The amount is shown as text and the item id
        // supplies the cost icon.
        string[] costArray = shopMeta.Currency.Split(":");
        labCost.text = costArray[1];
        labCost.icon = ToolManager.Instance.GetItemIconById(int.Parse(costArray[0]));

        (bool labelShow, string label) = GetBtnStr(shopMeta);
        ctLocked.selectedIndex = labelShow ? 1 : 0;
        ctShowLocked.selectedIndex = labelShow ? 1 : 0;
        if (labelShow)
        {
            titleCondition.text = label;
        }

        // The row index is stored on the button so one shared OnClickBuy handler can find the meta
        // of a recycled row.
        btnBuy.data = index;
        btnBuy.onClick.Set(OnClickBuy);
    }

  
    private void OnClickBuy(EventContext context)
    {
        int index = (int)((GButton)context.sender).data;
        SeasonShopMeta shopMeta = _goods[index];

        // LockState values come from GetBtnStr: 0 is a stage lock, 1 a PVP score lock, 2 a PVE
        // score lock, and 3 means the item can be bought.
        if (shopMeta.LockState == 0)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("Season_40", shopMeta.LockValue));
        }
        else if (shopMeta.LockState == 1)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("Season_41", shopMeta.PvpNeed));
        }
        else if (shopMeta.LockState == 2)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.GetFormat("Season_41", shopMeta.PveNeed));
        } else
        {
            ItemBuyInfo itemBuyInfo = new ItemBuyInfo();
            itemBuyInfo.limitType = shopMeta.LimitBuyType;
            itemBuyInfo.maxNum = shopMeta.LimitNumber;
            itemBuyInfo.shopType = ShopType.SeasonStore;

            string[] costStr = shopMeta.Currency.Split(':');
            itemBuyInfo.currencyId = int.Parse(costStr[0]);
            itemBuyInfo.price = int.Parse(costStr[1]);

            // BuyItem uses the same "<itemId>:<count>" form as Currency.
            string[] goodsStr = shopMeta.BuyItem.Split(':');
            itemBuyInfo.goodsItemId = int.Parse(goodsStr[0]);
            itemBuyInfo.hasBuyNum = SeasonModel.Instance.GetHasBuyNum(shopMeta.ShopID);
            itemBuyInfo.shopId = shopMeta.ShopID;
            itemBuyInfo.goodsItemCount = int.Parse(goodsStr[1]);
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonItemBuyView, 0, true, itemBuyInfo);
        }
    }

    private (bool, string) GetBtnStr(SeasonShopMeta meta)
    {
        // The checks run in order (stage, then PVP history score, then PVE history score), so only
        // the first failing requirement is reported. A zero requirement skips its check.
        if (meta.SeasonstageId != 0 && SeasonModel.Instance.GetCurStage() < meta.SeasonstageId)
        {

            // The season's stage id list is queried once and kept until OnHide clears it.
            if (_allStages.Count <= 0)
            {
                int curSeason = SeasonModel.Instance.GetCurSeason();
                SeasonStageDao seasonStageDao = DaoManager.Instance.GetDao(DBName.SeasonStageDB) as SeasonStageDao;

                var list = seasonStageDao.QueryAllBySeason(curSeason);

                _allStages = list.Select(m => m.SeasonstageId).ToList();
            }

            meta.LockState = 0;
            // The lock value is the stage's 1-based position in the season. For stages
            // [101,102,103] and a required stage 103, it is 3. An id not in the list gives 0.
            meta.LockValue = _allStages.IndexOf(meta.SeasonstageId) + 1;
            return (true, LanguageManager.GetFormat("Season_36", _allStages.IndexOf(meta.SeasonstageId) + 1));
        }

        if (meta.PvpNeed != 0 && SeasonModel.Instance.GetPVPHisScore() < meta.PvpNeed)
        {
            meta.LockState = 1;
            return (true, LanguageManager.GetFormat("Season_37", meta.PvpNeed));
        }

        if (meta.PveNeed != 0 && SeasonModel.Instance.GetPVEHisScore() < meta.PveNeed)
        {
            meta.LockState = 2;
            return (true, LanguageManager.GetFormat("Season_38", meta.PveNeed));
        }
        meta.LockState = 3;
        return (false, LanguageManager.Get("Season_39"));
    }

    private void OnShopTypeChange(EventContext context)
    {
        UpdateUI();
        UpdateMoenyBar();
        // _lastType is updated only after UpdateUI, so UpdateUI still sees the old tab index and
        // rebuilds _goods for the new tab.
        _lastType = _uiMid.ctShopType.selectedIndex;
    }

    
    public override void OnShow(object obj = null)
    {
        // Both _lastType and the selected index take the current tab. UpdateUI still queries again
        // after a hide, because OnHide empties _goods and the cached path needs a non-empty list.
        _lastType = _uiMid.ctShopType.selectedIndex;
        // The supply tab appears only after the first season. The challenger tab depends on that
        // function being open.
        _uiMid.tabSupply.visible = SeasonModel.Instance.GetCurSeason() > 1;
        _uiMid.tabChallenger.visible = FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.ChallengerShop);
        UpdateUI();
        UpdateMoenyBar();
    }

    private void UpdateUI()
    {
        // Same tab with goods already loaded: resetting numItems re-renders the rows, so bought
        // counts and lock states update without a new query.
        if (_lastType == _uiMid.ctShopType.selectedIndex && _goods != null && _goods.Count > 0)
        {
            _uiMid.goodsList.numItems = _goods.Count;
            return;
        }

        int season = SeasonModel.Instance.GetCurSeason();
        SeasonShopDao seasonShopDao = DaoManager.Instance.GetDao(DBName.SeasonShopDB) as SeasonShopDao;

        var allShopList = seasonShopDao.QueryAllBySeason(season);

        _goods.Clear();
        EnumJob job = HeroModel.Instance.GetJob();
        int level = HeroModel.Instance.GetLevel();
        foreach (var m in allShopList)
        {
            // A JobNeed of 0 means any job. A row also needs a level requirement the hero meets
            // and a Tag equal to the tab index plus one.
            if (m.JobNeed == 0 || m.JobNeed == (int)job)
            {
                if (m.LvNeed <= level && m.Tag == _uiMid.ctShopType.selectedIndex + 1)
                {
                    _goods.Add(m);
                }
            }
        }

        _uiMid.goodsList.numItems = _goods.Count;
        _uiMid.goodsList.ScrollToView(0);
    }

    /// <summary>
    /// Accepts an unused argument so it can also serve as the property listener callback.
    /// </summary>
    private void UpdateMoenyBar(object obj = null)
    {
        // Tabs 0 to 3 map to PVP, PVE, supply and challenger currencies. Any other index leaves
        // the bar unchanged.
        if (_uiMid.ctShopType.selectedIndex == 0)
        {
            _comMoneyBar.SetMoneyTypes(Constant.MoneyType.PVPScoreTop, Constant.MoneyType.PVPScore);
        }
        else if (_uiMid.ctShopType.selectedIndex == 1)
        {
            _comMoneyBar.SetMoneyTypes(Constant.MoneyType.PVEScoreTop, Constant.MoneyType.PVEScore);
        }
        else if (_uiMid.ctShopType.selectedIndex == 2)
        {
            _comMoneyBar.SetMoneyTypes(Constant.MoneyType.SeasonSupply);
        } else if (_uiMid.ctShopType.selectedIndex == 3)
        {
            _comMoneyBar.SetMoneyTypes(Constant.MoneyType.ChallengerMoney); // 赛季挑战货币
        }
    }

    /// <summary>
    /// Runs on the season shop info event. On the same tab this takes UpdateUI's cached path and
    /// re-renders the rows with fresh bought counts.
    /// </summary>
    private void OnShopBuyInfo(object obj = null)
    {
        UpdateUI();
        UpdateMoenyBar();
    }

    /// <summary>
    /// Daily reset re-renders the rows so the remaining counts are redrawn from SeasonModel.
    /// </summary>
    public override void OnDayReset()
    {
        UpdateUI();
        UpdateMoenyBar();

    }

    public override void OnAddUIListener()
    {
        // Each listener added here has a matching removal in OnRemoveUIListener, which uses the
        // same attribute, event and handlers.
        PropertyObserverManager.Instance.AddMineListener((int)RoleAttributeEnum.SeasonHistoryScore, UpdateMoenyBar);
        AddListener(UIEventType.OnSeasonShopInfo, OnShopBuyInfo);
    }

    public override void OnRemoveUIListener()
    {
        PropertyObserverManager.Instance.RemoveMineListener((int)RoleAttributeEnum.SeasonHistoryScore, UpdateMoenyBar);
        RemoveListener(UIEventType.OnSeasonShopInfo, OnShopBuyInfo);
    }

    public override void OnHide()
    {
        _goods.Clear();
        _allStages.Clear();
    }
}

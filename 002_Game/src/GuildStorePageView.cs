/*
 * Shows the guild store for the player's museum level, with tabs grouped by each entry's tag
 * index. Refresh parses that level's Shop JSON into _itemTbl, sets the item count for the selected
 * tab and shows the tag buttons that have items. OnListRenderer then fills each row from _itemTbl
 * and the buy records held by GuildModel. A row's buy button opens the common buy panel with that
 * entry and its bought count. Store refresh events and tab changes rerun Refresh.
 */
using System.Collections.Generic;
using FairyGUI;
using LitJson;
using NetCmd;
using Module.Guild;

public class GuildStorePageView : UIPanelBase
{
    private MidGuildStorePageView _uiMid;
    private CommmonBgComBase _commmonBgCom;//背景

    public override void OnInitUIMid()
    {
        _uiMid = new MidGuildStorePageView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitMoneyBar(_uiMid.moneyBar, new[] { Constant.MoneyType.Contribute });
        _commmonBgCom = _uiMid.viewBg as CommmonBgComBase;
        _commmonBgCom.Init(this, "");
        _uiMid.GoodsItemList.itemRenderer = OnListRenderer;
        _uiMid.GoodsItemList.onClickItem.Set(OnListItemClick);
        _uiMid.StoreIndex.onChanged.Set(OnStoreIndexChange);
    }

    // ReSharper disable once UnusedParameter.Local
    private void Refresh(object obj = null)
    {
        // The config row is looked up directly with the museum level as its key; without a row,
        // Refresh returns and the previous table and list remain.
        int level = Singleton<GuildModel>.Instance.GetMyMuseumLevel();
        var dbValue = Singleton<DaoManager>.Instance.Query(DBName.GuildShopDB, level);
        GuildShopMeta shopMeta = dbValue as GuildShopMeta;

        if (shopMeta == null)
        {
            return;
        }

        // Cleared before parsing so that entries from an earlier refresh are not duplicated.
        _itemTbl.Clear();

        JsonData storeList = Singleton<ToolManager>.Instance.GetDecodeJsonData(shopMeta.Shop);
        for (int i = 0; i < storeList.Count; ++i)
        {
            JsonData each = storeList[i];
            var shopData = new GuildShopData
            {
                Idx = (int)each[0],
                Type = (EnumLimitBuyType)(int)each[1],
                Count = (int)each[2],
                CostGuildMoney = (int)each[3],
                TagIndex = (int)each[4],
                Num = (int)each[5]
            };

            // Groups entries by TagIndex, keeping JSON order within each tag.
            if (_itemTbl.ContainsKey(shopData.TagIndex))
            {
                _itemTbl[shopData.TagIndex].Add(shopData);
            }
            else
            {
                _itemTbl.Add(shopData.TagIndex, new List<GuildShopData>() { shopData });
            }

            // The tab index is zero-based while tags start at 1, so tab 0 shows tag 1. These
            // values are recomputed after every entry, so they end up matching the full table.
            _uiMid.GoodsItemList.numItems = _itemTbl.ContainsKey(_uiMid.StoreIndex.selectedIndex + 1) ? _itemTbl[_uiMid.StoreIndex.selectedIndex + 1].Count : 0;
            // Each of the three tag buttons is visible only if its tag has entries.
            _uiMid.btnTag_1.visible = _itemTbl.ContainsKey(1) && _itemTbl[1].Count > 0;
            _uiMid.btnTag_2.visible = _itemTbl.ContainsKey(2) && _itemTbl[2].Count > 0;
            _uiMid.btnTag_3.visible = _itemTbl.ContainsKey(3) && _itemTbl[3].Count > 0;
        }
    }

    private void OnStoreIndexChange(EventContext context)
    {
        Refresh();
        // Sets the count again for the newly selected tab, after Refresh has rebuilt the table.
        if (_itemTbl.ContainsKey(_uiMid.StoreIndex.selectedIndex + 1) && _itemTbl[_uiMid.StoreIndex.selectedIndex + 1] != null)
        {
            _uiMid.GoodsItemList.numItems = _itemTbl[_uiMid.StoreIndex.selectedIndex + 1].Count;
        }
        else
        {
            _uiMid.GoodsItemList.numItems = 0;
        }
    }

    private void OnListItemClick(EventContext context)
    {
    }

    /// <summary>
    /// 展示物品购买面板
    /// </summary>
    /// <param name="data"></param>
    /// <param name="hasBuyNum"></param>
    private void ShowItemBuy(GuildShopData data, int hasBuyNum)
    {
        var param = new ItemBuyInfo
        {
            limitType = data.Type,
            goodsItemId = data.Idx,
            price = data.CostGuildMoney,
            currencyId = 7,
            shopType = ShopType.GuildStore,
            maxNum = data.Count,
            hasBuyNum = hasBuyNum,
            goodsItemCount = data.Num
        };
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonItemBuyView, obj: param);
    }

    private void OnListRenderer(int index, GObject item)
    {
        // Buy records are fetched and parsed for every row rendered; Item1 counts apply to day
        // limits and Item2 counts to week limits.
        var results = Singleton<GuildModel>.Instance.GetMyGuildStoreInfo();
        var strLocal = results.Item1;
        var strLast = results.Item2;
        var localData = Singleton<GuildModel>.Instance.GuildStoreProtoHandler(strLocal);
        var lastData = Singleton<GuildModel>.Instance.GuildStoreProtoHandler(strLast);
        var row = item.asCom;
        var limitText = row.GetChild("TextLimit").asTextField;
        var ResNum = row.GetChild("TextCostNum").asTextField;
        var itemNum = row.GetChild("txtItemName").asTextField;
        var btn_item = row.GetChild("comItem") as CommonItemCom;
        var icon = row.GetChild("moneyIcon").asLoader;
        var btn_BuyItem = row.GetChild("btnBuy").asButton;

        // The row index is taken within the selected tab's list, using the same +1 tag mapping as
        // Refresh.
        GuildShopData data = _itemTbl[_uiMid.StoreIndex.selectedIndex + 1][index];
        int nowBuyCount = 0;
        if (data != null)
        {
            limitText.visible = data.Type != EnumLimitBuyType.None;
            if (data.Type == EnumLimitBuyType.None)
                limitText.visible = false;
            else if (data.Type == EnumLimitBuyType.DayLimit)
            {
                // An id with no record counts as 0 bought; for example, Count 5 with 2 recorded
                // shows 3/5.
                nowBuyCount = localData.ContainsKey(data.Idx) ? localData[data.Idx] : 0;
                limitText.text =
                    $"{LanguageManager.Get("GuildStoreUi_2")}[color=#ffffff] {data.Count - nowBuyCount}/{data.Count}[/color]";
            }
            else if (data.Type == EnumLimitBuyType.WeekLimit)
            {
                nowBuyCount = lastData.ContainsKey(data.Idx) ? lastData[data.Idx] : 0;
                limitText.text =
                    $"{LanguageManager.Get("GuildStoreUi_1")}[color=#ffffff] {data.Count - nowBuyCount}/{data.Count}[/color]";
            }

            row.GetChild("limitTag").asCom.visible = data.Type != EnumLimitBuyType.None;
            // row.data keeps this row's bought count.
            row.data = nowBuyCount;
            ResNum.text = data.CostGuildMoney.ToString();
            var meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, data.Idx) as ItemMeta;
            btn_item.SetData(meta, data.Num);
            btn_item.AddClickShowTip();

            itemNum.text = (meta != null) ? meta.Name : "";
            icon.url = Singleton<ToolManager>.Instance.GetItemIconById(Constant.ItemId.Contribute);
            // Places the icon at half the width left after the icon and price text: a row 300 wide
            // with an icon 40 wide and price text 60 wide puts the icon at x 100.
            icon.x = (row.width - icon.width - ResNum.width) / 2;
        }

        // Set replaces the handler left from the row's previous use; the closure captures this
        // entry and its bought count.
        btn_BuyItem.onClick.Set(() => ShowItemBuy(data, nowBuyCount));
    }

    /// <summary>
    /// Maps each tag index to the entries with that tag; each Refresh that finds a config row
    /// rebuilds it.
    /// </summary>
    private Dictionary<int, List<GuildShopData>> _itemTbl = new Dictionary<int, List<GuildShopData>>();

    public override void OnShow(int pageIdx, object obj = null)
    {
        Refresh();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.RefreshGuildStore, Refresh);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RefreshGuildStore, Refresh);
    }
}

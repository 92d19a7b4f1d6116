/*
 * Builds the guild museum shop list for the player's museum level, then adds the items that only
 * the highest-level configuration offers as locked entries, and keeps a detail panel in step with
 * the selected entry. InitItemList fills _itemList from GuildShopDB JSON. OnShow then selects the
 * first entry and sets the list count, which drives OnListRenderer for each row. Clicking a row
 * changes _selectItem and calls RefreshDes, which also records _hasBuyNum for the buy button.
 * Unlock levels for locked items are looked up once per id and cached in _unLockLevel.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using LitJson;
using NetCmd;
using UnityEngine;
using Module.Guild;

public class GuildMuseumView : UIViewBase {
    /// <summary>
    /// Cache from item id to the Level of the first GuildShopDB row, in QueryAll order, whose Shop
    /// JSON lists that id; GetUnlockLevel fills it lazily.
    /// </summary>
    private Dictionary<int, int> _unLockLevel = new Dictionary<int, int>();//id解锁等级
    
    
    private GList _showItemsList;
    private GLoader _bg;//背景
    private GButton _btnBuy;//按钮购买
    private GComponent _nowShowGird;
    private GLabel _textDes;//描述
    private GTextField _textPrice;//价格
    private CommonScrollingTextCom _textLimit;//限购
    private CommonScrollingTextCom _txtName;
    private GuildShopData _selectItem;
    private List<GuildShopData> _itemList;
    /// <summary>
    /// Parsed Shop JSON of the row with the highest Level; its entries that are missing from the
    /// current level become locked items.
    /// </summary>
    private JsonData _maxLevelShopCfg;
    private GLoader _costIcon;
    /// <summary>
    /// Bought count for the selected item within its limit window. RefreshDes sets it and the buy
    /// panel receives it; it stays 0 for items that are neither day nor week limited.
    /// </summary>
    private int _hasBuyNum;//已购买数量

    public override void OnCreate(object obj = null) {
        _showItemsList = view.GetChild("ShowItemsList").asList;
        _btnBuy = view.GetChild("BtnBuy").asButton;
        _nowShowGird = view.GetChild("ShowGird").asCom;

        _textDes = view.GetChild("TextDes").asLabel;
        _textPrice = view.GetChild("TextPrice").asTextField;
        _textLimit = view.GetChild("TextLimit") as CommonScrollingTextCom;
        _txtName = view.GetChild("txtName") as CommonScrollingTextCom;
        _costIcon = view.GetChild("costIcon").asLoader;
        // Clicking the cost icon shows the tip for the contribution item, whose icon RefreshDes
        // loads into it.
        _costIcon.onClick.Set((() => { Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.Contribute); })) ;
        _btnBuy.onClick.Set(OnBuyBtnClick);
        _showItemsList.onClickItem.Set(OnShowItemsListClick);
      
        _showItemsList.itemRenderer = OnListRenderer;

        // Nothing is selected until OnShow picks the first entry; while this stays null,
        // RefreshDes shows empty details.
        _selectItem = null;
    }

    public void InitItemList() {
        //所有的商店数据
        var DBValue = Singleton<DaoManager>.Instance.QueryAll(DBName.GuildShopDB);
        // Keyed by Level, so if two rows share a level the later one in QueryAll order wins.
        var _lookLevelConfig = new Dictionary<int, GuildShopMeta>();
        //level = 1 说明配表顺序正确 所以可以直接通过List【 level-1】
        foreach (var meta in DBValue)
        {
            var shopMeta = meta as GuildShopMeta;
            if (shopMeta != null)
                _lookLevelConfig[shopMeta.Level] = shopMeta;
        }
        int level = Singleton<GuildModel>.Instance.GetMyMuseumLevel();
        // If the player's level has no config row, the method returns before touching _itemList,
        // so the previous list stays in place (or null on the first show).
        if (_lookLevelConfig.ContainsKey(level) == false)
        {
            return;
        }
        _itemList = new List<GuildShopData>();
        // Each Shop entry is a JSON array read by position: 0 item id, 1 limit type, 2 limit
        // count, 3 guild-money price, 4 tag index, 5 Num, which is shown on the item and passed on
        // as goodsItemCount.
        JsonData tempJsonData = LitJson.JsonMapper.ToObject(_lookLevelConfig[level].Shop);
        for (int i = 0; i < tempJsonData.Count; i++)
        {
            var itemJson = tempJsonData[i];
            GuildShopData shopData = new GuildShopData
            {
                Idx = (int) itemJson[0],
                Type = (EnumLimitBuyType) (int) itemJson[1],
                Count = (int) itemJson[2],
                CostGuildMoney = (int) itemJson[3],
                TagIndex = (int) itemJson[4],
                Num = (int) itemJson[5],
                isLocked = false,
            };
            _itemList.Add(shopData);
        }
        // Example: with rows for levels 1 to 5 and the player at 3, level 3's items are unlocked,
        // then level 5's items whose ids are not already listed are added as locked; ids found
        // only in other levels are not shown.
        GuildShopMeta topLevelMeta = _lookLevelConfig[_lookLevelConfig.Keys.Max()];
        _maxLevelShopCfg = LitJson.JsonMapper.ToObject(topLevelMeta.Shop);
        for (int i = 0; i < _maxLevelShopCfg.Count; i++)
        {
            var itemJson = _maxLevelShopCfg[i];
            if (!ItHasContent((int)itemJson[0]))
            {
                GuildShopData shopData = new GuildShopData
                {
                    Idx = (int)itemJson[0],
                    Type = (EnumLimitBuyType)(int)itemJson[1],
                    Count = (int)itemJson[2],
                    CostGuildMoney = (int)itemJson[3],
                    TagIndex = (int)itemJson[4],
                    Num = (int)itemJson[5],
                    isLocked = true,
                };
                _itemList.Add(shopData);
            }
        }
        // Linear search by Idx, so each id appears once, and an unlocked entry takes precedence
        // over the locked copy from the top level.
        bool ItHasContent(int id)
        {
            return _itemList.Any((v) => {
                return v.Idx == id;
            });
        }
    }

    public override void OnShow(object obj = null) {
        InitItemList();
        // _itemList stays null until some call finds a config row for the player's level; until
        // then the details fall back to the empty state.
        if (_itemList != null) {
            _selectItem = _itemList[0];
            _showItemsList.selectedIndex = 0;
            // Setting numItems makes the list call OnListRenderer for each row.
            _showItemsList.numItems = _itemList.Count;
        }
        else {
            _selectItem = null;
        }

        RefreshDes();
    }


    /// <summary>
    /// Picks one of two item resource URLs: the second for every sixth index (5, 11, 17, ...) and
    /// the first otherwise.
    /// </summary>
    private string GetListLineItem(int index) {
        if ((index + 1) % 6 != 0) {
            return "ui://lpnmrjpwrhc95d9";
        }
        else {
            return "ui://lpnmrjpwvkngrrr5ty";
        }
    }

    /// <summary>
    /// Renders each row straight from _itemList by index, so rows follow list order: unlocked items
    /// first, then locked ones.
    /// </summary>
    public void OnListRenderer(int index, GObject gObj) {
        var contain = gObj as GComponent;
        if (contain != null) {
            var quality = contain.GetChild("quality").asLoader;
            var icon = contain.GetChild("icon").asLoader;
            var isLock = contain.GetController("isLock");
            var textNum = contain.GetChild("itemnum").asTextField;
            CommonScrollingTextCom txtLimit = contain.GetChild("txtLimit") as CommonScrollingTextCom;
            CommonScrollingTextCom textName = contain.GetChild("txtName") as CommonScrollingTextCom;
            var modelIndex = index;
            if (_itemList[modelIndex] != null) {
                var currentItemData = _itemList[modelIndex];
                var currentItemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, currentItemData.Idx) as ItemMeta;
                icon.url = currentItemMeta.IconId;
                if (currentItemData.isLocked)
                {
                    isLock.selectedIndex = 1;
                    // Locked rows show the unlock-level text from Guild_Ui_37 instead of the item
                    // name.
                    textName.SetData(LanguageManager.GetFormat("Guild_Ui_37", GetUnlockLevel(currentItemData.Idx)), 20);
                }
                else
                {
                    isLock.selectedIndex = 0;
                    textName.SetData(Singleton<ToolManager>.Instance.GetItemNameById(currentItemData.Idx), 20);
                }
                textNum.text = currentItemData.Num.ToString();

                // The limit line shows Count minus bought over Count, green while stock remains
                // and red once bought reaches Count; for example, Count 5 with 5 bought renders
                // 0/5 in red. Items of any other limit type leave txtLimit untouched.
                int hasBuyNum = Singleton<GuildModel>.Instance.GetMyGuildStoreItemBuyNum(currentItemData.Idx, currentItemData.Type);
                string balanceNumColor = "#5ae922";
                if (currentItemData.Type == EnumLimitBuyType.DayLimit)
                {
                    if (hasBuyNum >= currentItemData.Count)
                    {
                        balanceNumColor = "#e94242";
                    }
                    txtLimit.SetData(string.Format("{0}:[color={1}]{2}[/color]/{3}", LanguageManager.Get("GuildStoreUi_2"), balanceNumColor, currentItemData.Count - hasBuyNum, currentItemData.Count), 20);
                }
                else if (currentItemData.Type == EnumLimitBuyType.WeekLimit)
                {
                    if (hasBuyNum >= currentItemData.Count)
                    {
                        balanceNumColor = "#e94242";
                    }
                    txtLimit.SetData(string.Format("{0}:[color={1}]{2}[/color]/{3}", LanguageManager.Get("GuildStoreUi_1"), balanceNumColor, currentItemData.Count - hasBuyNum, currentItemData.Count), 20);
                }
            }
            else {
                // A null entry is drawn as locked, with a blank quality frame and number.
                isLock.selectedIndex = 1;
                quality.url = "";
                textNum.text = "";
            }
        }
    }

    private void RefreshDes(object obj = null) {
        // Item1 is the buy record used for day limits and Item2 the one used for week limits; both
        // are parsed into id-to-count maps on every refresh.
        var guildStoreInfo = Singleton<GuildModel>.Instance.GetMyGuildStoreInfo();
        var guildStoreInfoStr = guildStoreInfo.Item1;
        var guildStoreInfoStrLast = guildStoreInfo.Item2;
        var nowBuyInfo = Singleton<GuildModel>.Instance.GuildStoreProtoHandler(guildStoreInfoStr);
        var lastBuyInfo = Singleton<GuildModel>.Instance.GuildStoreProtoHandler(guildStoreInfoStrLast);
        var Bg = _nowShowGird.GetChild("loader_quality").asLoader;
        var icon = _nowShowGird.GetChild("loader_icon").asLoader;
        var textNum = _nowShowGird.GetChild("txt_count").asTextField;
        // The cost icon is refreshed on every call, whether or not an item is selected.
        _costIcon.url = Singleton<ToolManager>.Instance.GetItemIconById(Constant.ItemId.Contribute);

        if (_selectItem != null) {
            var meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _selectItem.Idx) as ItemMeta;
            if (meta != null) {
                _textDes.title = meta.Description;
                _textPrice.text = _selectItem.CostGuildMoney.ToString();
                Bg.url = Singleton<UIHelper>.Instance.GetEquipBgByTier(meta.Quality);
            }
            icon.url = Singleton<ToolManager>.Instance.GetItemIconById(_selectItem.Idx);
            // The handler reads _selectItem when clicked, not when set, and Set replaces the
            // previous handler.
            _nowShowGird.onClick.Set(() => Singleton<ToolManager>.Instance.ShowItemTip(_selectItem.Idx));
            textNum.text = _selectItem.Num.ToString();
            // Locked items can be viewed but not bought.
            _btnBuy.enabled = _selectItem.isLocked == false;
            string balanceNumColor = "#5ae922";
            // Stays 0 when the record has no entry for the id, so an item never bought shows
            // Count/Count in green.
            int nowBuyCount = 0;
            _hasBuyNum = 0;//已购买数量
            if (_selectItem.Type == EnumLimitBuyType.DayLimit)
            {
                if (nowBuyInfo.TryGetValue(_selectItem.Idx, out nowBuyCount))
                {
                    if (nowBuyCount >= _selectItem.Count)
                    {
                        balanceNumColor = "#e94242";
                    }
                }
                _textLimit.SetData(string.Format("{0}:[color={1}]{2}[/color]/{3}", LanguageManager.Get("GuildStoreUi_2"), balanceNumColor, _selectItem.Count - nowBuyCount, _selectItem.Count));
            }
            else if (_selectItem.Type == EnumLimitBuyType.WeekLimit)
            {
                // Week-limited items read their count from the Item2 record rather than the Item1
                // one.
                if (lastBuyInfo.TryGetValue(_selectItem.Idx, out nowBuyCount))
                {
                    if (nowBuyCount >= _selectItem.Count)
                    {
                        balanceNumColor = "#e94242";
                    }
                }
                _textLimit.SetData(string.Format("{0}:[color={1}]{2}[/color]/{3}", LanguageManager.Get("GuildStoreUi_1"), balanceNumColor, _selectItem.Count - nowBuyCount, _selectItem.Count));
            }
            // Example: a week limit with Count 3 and 1 recorded shows 2/3 in green and sets
            // _hasBuyNum to 1.
            _hasBuyNum = nowBuyCount;
            if (_selectItem.isLocked)
            {
                int unLockLevel = GetUnlockLevel(_selectItem.Idx);
               _txtName.SetData(LanguageManager.GetFormat("Guild_Ui_37", unLockLevel));
            }
            else
            {
                _txtName.SetData(Singleton<ToolManager>.Instance.GetItemNameById(_selectItem.Idx));
            }
        }
        else {
            // Empty state: clears the texts, shows a week-limit line of 0/0 and hides the number
            // text.
            _textDes.title = "";
            _textLimit.SetData(string.Format("{0}:[color=#5ae922]{1}[/color]/{2}", LanguageManager.Get("GuildStoreUi_1"), 0, 0));
            _textPrice.text = "0";
            icon.url = "";
            textNum.visible = false;
            _txtName.SetData("");
        }
    }

    public void OnBuyBtnClick() {
        if (_selectItem != null) {
            // Passes the _hasBuyNum from the last RefreshDes, which ran for this same selection.
            ShowItemBuy(_selectItem, _hasBuyNum);
        }
    }

    private void ShowItemBuy(GuildShopData data, int hasBuyNum) {
        // Packs the entry for the common buy panel: maxNum is the limit count and hasBuyNum is
        // what is already bought.
        var param = new ItemBuyInfo();
        param.limitType = data.Type;
        param.goodsItemId = data.Idx;
        param.price = data.CostGuildMoney;
        param.currencyId = 7;
        param.shopType = ShopType.GuildStore;
        param.maxNum = data.Count;
        param.hasBuyNum = hasBuyNum;
        param.goodsItemCount = data.Num;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.CommonItemBuyView, obj: param);
    }

    public void OnShowItemsListClick(EventContext eventContext) {
        // The clicked child's index is used as the _itemList index. An index of -1 keeps the old
        // selection but still refreshes the details.
        int index = _showItemsList.GetChildIndex(eventContext.data as GObject);
        if (index >= 0 && _itemList[index] != null) {
            _selectItem = _itemList[index];
        }
        RefreshDes();
    }
    //返回花园等级
    private int GetUnlockLevel(int  id)
    {
        // A cached id returns at once. Otherwise every GuildShopDB row is scanned in order, and
        // the first row whose Shop JSON lists the id gives the level, which is then cached.
        if (_unLockLevel.ContainsKey(id))
        {
            return _unLockLevel[id];
        }
        var DBValue = Singleton<DaoManager>.Instance.QueryAll(DBName.GuildShopDB);
        for (int i = 0; i < DBValue.Count; i++)
        {
            var meta = DBValue[i] as GuildShopMeta;
            var PrimeCostGuildMoney = LitJson.JsonMapper.ToObject(meta.Shop);
            for (int j = 0; j < PrimeCostGuildMoney.Count; j++)
            {
                if ((int)PrimeCostGuildMoney[j][0] == id)
                {
                    _unLockLevel.Add(id, meta.Level);
                    return meta.Level;
                }
            }
        }
        // An id listed in no row falls back to level 1 and is not cached, so each call scans the
        // table again.
        return 1;
    }

    public override void OnDisable() {
        base.OnDisable();
        // The list selection is cleared together with _selectItem, and OnShow later reselects the
        // first entry.
        _selectItem = null;
        _showItemsList.ClearSelection();
    }
    private void OnRefreshGuildStore(object obj = null)
    {
        // Re-renders the rows and details with fresh buy counts without rebuilding _itemList, so
        // lock states and order stay as last built.
        _showItemsList.numItems = _itemList != null ? _itemList.Count : 0;
        RefreshDes();
    }
    public override void OnAddUIListener() {
        // A guild info change reruns OnShow, which rebuilds the list for the possibly new museum
        // level and reselects the first entry.
        AddListener(UIEventType.GuildMyGuildInfoChange,OnShow);
        AddListener(UIEventType.RefreshGuildStore,OnRefreshGuildStore);
    }

    public override void OnRemoveUIListener() {
        RemoveListener(UIEventType.GuildMyGuildInfoChange, OnShow);
        RemoveListener(UIEventType.RefreshGuildStore, OnRefreshGuildStore);
    }
}

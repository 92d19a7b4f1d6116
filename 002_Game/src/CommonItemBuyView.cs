/*
 * Shows a purchase dialog for one shop good described by an ItemBuyInfo. OnCreate wires the
 * buttons and the input once, and each OnShow resets the count to 1, fills the fixed display and
 * runs CheckBuyNum. Every count change, from the step buttons or the typed text, is clamped in the
 * same order: at least 1, then at most the remaining limit when the good is limited, then at most
 * MAX_NUN, then by CheckBuyNum to what the held currency covers, which also refreshes the total
 * and the text. Buying runs item-kind checks that may ask for confirmation, then a currency check,
 * and then doBuyItem sends a request chosen by shop type.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Module.Guild;

public class CommonItemBuyView : UIPanelBase
{
    MidCommonItemBuyView _uiMid;
    /// <summary>
    /// Quantity to buy, kept at 1 or above by the input handlers, though CheckBuyNum may lower it
    /// to what the currency covers, which can be 0.
    /// </summary>
    int _curBuyNum;
    /// <summary>
    /// _curBuyNum times the unit price, recomputed only in CheckBuyNum and shown by UpdateBuyNum.
    /// </summary>
    long _totalCost;
    ItemBuyInfo _goodsInfo;
    CommonItemCom _shopItem;
    GButton _btnAdd;
    GButton _btnSub;
    GTextInput _txtBuyNum;
    GLoader _currencyIocn;
    /// <summary>
    /// Hard cap on one purchase, applied after the limit clamp whatever the limit type.
    /// </summary>
    private const int MAX_NUN = 999;

    public override void OnInitUIMid()
    {
        _uiMid = new MidCommonItemBuyView(view);
    }
    
    public override void OnCreate( object obj = null )
    {
        InitBtnClose(_uiMid.btnClose);
        InitMaskLayer();
        _uiMid.send.onClick.Set(OnClickBuy);
        _shopItem = _uiMid.shopitem as CommonItemCom;
        _uiMid.shopitem.onClick.Set(OnClickShopItem);
        var oneprice = _uiMid.oneprice as GComponent;
        _currencyIocn = oneprice.GetChild("icon").asLoader;
        // The currency id is read from _goodsInfo at click time, so the tooltip follows the latest
        // OnShow.
        _currencyIocn.onClick.Set(()=>{ Singleton<ToolManager>.Instance.ShowItemTip(_goodsInfo.currencyId); });
        // Quick-add buttons and the +/- buttons all go through OnNumCahnge with a signed step.
        _uiMid.addBtn10.onClick.Set(()=>{OnNumCahnge(10);});
        _uiMid.addBtn50.onClick.Set(()=>{OnNumCahnge(50);});
        _uiMid.addBtn100.onClick.Set(()=>{OnNumCahnge(100);});
        _btnAdd = _uiMid.proadd.GetChild("btnAdd") as GButton;
        _btnAdd.onClick.Set(()=>{OnNumCahnge(1);});
        _btnSub = _uiMid.proadd.GetChild("btnSub") as GButton;
        _btnSub.onClick.Set(()=>{OnNumCahnge(-1);});
        _txtBuyNum = _uiMid.proadd.GetChild("txtNum") as GTextInput;
        _txtBuyNum.onChanged.Add(OnInputNumChange);
        _uiMid.btnMask.onClick.Set(Hide);
        var allpricecom = _uiMid.allprice as GComponent;
        allpricecom.GetChild("icon").onClick.Set(()=>{ Singleton<ToolManager>.Instance.ShowItemTip(_goodsInfo.currencyId); });
    }

    /// <summary>
    /// CheckBuyNum trims the default of 1 to what the currency allows and computes _totalCost after
    /// InitShow has filled icons and the limit label.
    /// </summary>
    public override void OnShow( object obj = null )
    {
        _goodsInfo = (ItemBuyInfo)obj;
        _curBuyNum = 1;
        InitShow();
        CheckBuyNum();
        UpdateBuyNum();
    }

    private void OnClickShopItem(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowItemTip(_goodsInfo.goodsItemId);
    }

    private void OnInputNumChange()
    {
        if (!string.IsNullOrEmpty(_txtBuyNum.text))
        {
            // Convert.ToInt32 parses the typed text, and the clamps below match those in
            // OnNumCahnge.
            _curBuyNum = Convert.ToInt32(_txtBuyNum.text);
            if (_curBuyNum < 1) _curBuyNum = 1;
            // The remaining allowance is maxNum minus hasBuyNum: 20 and 8 leave 12, so typing 30
            // becomes 12. With NoLimit this clamp is skipped and only MAX_NUN applies.
            if (_curBuyNum > (_goodsInfo.maxNum - _goodsInfo.hasBuyNum) && _goodsInfo.limitType != EnumLimitBuyType.NoLimit)
            {
                _curBuyNum = _goodsInfo.maxNum - _goodsInfo.hasBuyNum;
            }
            _curBuyNum = _curBuyNum > MAX_NUN ? MAX_NUN : _curBuyNum;
            CheckBuyNum(true);
        }
    }

    /// <summary>
    /// Adds a signed step and then clamps. At 5, the +10 button gives 15; with maxNum 20 and
    /// hasBuyNum 8 the limit cuts it to 12, and CheckBuyNum may lower it further, showing
    /// StoreBuyErr_12 when it does.
    /// </summary>
    private void OnNumCahnge(int num)
    {
        _curBuyNum += num;
        if (_curBuyNum < 1) _curBuyNum = 1;
        if (_curBuyNum > (_goodsInfo.maxNum - _goodsInfo.hasBuyNum) && _goodsInfo.limitType != EnumLimitBuyType.NoLimit)
        {
            _curBuyNum = _goodsInfo.maxNum - _goodsInfo.hasBuyNum;
        }
        _curBuyNum = _curBuyNum > MAX_NUN ? MAX_NUN : _curBuyNum;
        CheckBuyNum(true);
    }

    /// <summary>
    /// Runs its guards in order: the good must exist in ItemDB, a limited good must have at least
    /// one purchase left, and the count must be 1 or more. Later branches choose between a
    /// confirmation dialog and a direct currency check, and every path ends in the currency
    /// overload of CheckItemCount with doBuyItem as its callback.
    /// </summary>
    private void OnClickBuy(object obj)
    {
        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _goodsInfo.goodsItemId) as ItemMeta;
        if (itemMeta == null)
        {
            return;
        }
        if(_goodsInfo.limitType != EnumLimitBuyType.NoLimit && _goodsInfo.maxNum - _goodsInfo.hasBuyNum < 1)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("NpcShopBuyError_3");
            return;
        }
        if (_curBuyNum < 1)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("NpcShopBuyError_2");
            return;
        }
        // For SKIN items, TypeValue is parsed as a bubble id, and the purchase stops with
        // Global_BuyItem_5 when ChatModel reports that bubble as already held.
        if (itemMeta.Kind == EnumItemKind.SKIN)
        {
            int bubbleId = int.Parse(itemMeta.TypeValue);
            if (Singleton<ChatModel>.Instance.IsHaveBubble(bubbleId))
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Global_BuyItem_5");
                return;
            }
        }

        if (itemMeta.Kind == EnumItemKind.GIFTBAG)
        {
            // Gift bags of Type 1 or 2 list their contents in TypeValue as entries split by '|'
            // and fields split by ':'. Field 0 is the item id, and field 4, when present, is a job
            // id.
            if (itemMeta.Type == 1 || itemMeta.Type == 2)
            {
                List<ItemMeta> listClothing = new List<ItemMeta>();
                bool isGroup = true;
                string[] itemArr = itemMeta.TypeValue.Split("|");
                foreach (var item in itemArr)
                {
                    string[] fields = item.Split(":");

                    // 顺便过滤掉非本职业的装备
                    if (fields.Length < 5 || (int.TryParse(fields[4], out int targetJobId) && targetJobId == (int)Singleton<HeroModel>.Instance.GetJob()))
                    {
                        if (int.TryParse(fields[0], out int id))
                        {
                            ItemMeta itemMetaTemp = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, id) as ItemMeta;
                            if (itemMetaTemp.Kind == EnumItemKind.CLOTHING)
                            {
                                listClothing.Add(itemMetaTemp);
                            }
                            else
                            {

                                // Any kept entry that is not CLOTHING means the bag is not a pure
                                // clothing set, so the ownership check is skipped and the normal
                                // buy path runs.
                                isGroup = false;
                                break;
                            }
                        }
                    }
                }

                if (isGroup)
                {
                    // Counts clothing items found neither by the item count check nor in the
                    // wardrobe. Zero means every piece is already owned, which also holds when no
                    // entry was kept, so the Global_BuyItem_3 confirmation comes first.
                    int countUnHads = 0;
                    for (int i = 0; i < listClothing.Count; i++)
                    {
                        var item = listClothing[i];
                        if (!Singleton<ItemModel>.Instance.CheckItemCount(item.ItemIdx) && !Singleton<WardrobeModel>.Instance.IsDressRoom(item.ItemIdx))
                        {
                            countUnHads++;
                        }
                    }

                    if (countUnHads == 0)
                    {
                        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("Global_BuyItem_3"),
                               () =>
                               {
                                   Singleton<ItemModel>.Instance.CheckItemCount(_goodsInfo.currencyId, _curBuyNum * _goodsInfo.price, () =>
                                   {
                                       doBuyItem();
                                   });
                               }, null);
                        return;
                    }
                }
            }
        }

        // A single clothing item already in the bag or already in the wardrobe gets a confirmation
        // dialog (Global_BuyItem_1 or Global_BuyItem_2). The cancel action is null, so cancelling
        // buys nothing.
        if (itemMeta.Kind == EnumItemKind.CLOTHING)
        {
            if (Singleton<ItemModel>.Instance.CheckItemCount(itemMeta.ItemIdx))
            {
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("Global_BuyItem_1"),
                () =>
                {
                    Singleton<ItemModel>.Instance.CheckItemCount(_goodsInfo.currencyId, _curBuyNum * _goodsInfo.price, () =>
                    {
                        doBuyItem();
                    });
                }, null);
                return;
            }
            else if (Singleton<WardrobeModel>.Instance.IsDressRoom(itemMeta.ItemIdx))
            {
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("Global_BuyItem_2"),
                () =>
                {
                    Singleton<ItemModel>.Instance.CheckItemCount(_goodsInfo.currencyId, _curBuyNum * _goodsInfo.price, () =>
                    {
                        doBuyItem();
                    });
                }, null);
                return;
            }
        }

        // All other cases go straight to the currency check for _curBuyNum times price.
        Singleton<ItemModel>.Instance.CheckItemCount(_goodsInfo.currencyId, _curBuyNum * _goodsInfo.price, () =>
        {
            doBuyItem();
        });

    }

    /// <summary>
    /// Sends the request for the current shop type and hides the panel. NpcShop, and any type not
    /// listed, send nothing and leave the panel open.
    /// </summary>
    private void doBuyItem()
    {
        //系统商店购买物品
        if (_goodsInfo.shopType != ShopType.NpcShop)
        {
            if (_goodsInfo.shopType == ShopType.SystemShop)
            {
                Singleton<MarketModule>.Instance.SendSystemShopBuy(_goodsInfo.shopId, _curBuyNum);
                this.Hide();
            }
            else if (_goodsInfo.shopType == ShopType.GuildStore)
            {
                Singleton<GuildModel>.Instance.BuyStoreItem(_goodsInfo.goodsItemId, _curBuyNum);
                this.Hide();
            }
            else if (_goodsInfo.shopType == ShopType.SeasonStore)
            {
                Singleton<SeasonModule>.Instance.SendBuySeasonShopItem((uint)_goodsInfo.shopId, (uint)_curBuyNum);
                this.Hide();
            }
            else if (_goodsInfo.shopType == ShopType.Store)
            {
                Singleton<StoreModule>.Instance.SendBuyMallItem(_goodsInfo.shopId, _curBuyNum, _goodsInfo.currencyId, _goodsInfo.goodsItemId, false);
                this.Hide();
            }
            else if (_goodsInfo.shopType == ShopType.CandyHouse)
            {
                Singleton<CandyHouseModule>.Instance.SendCandyHouseReq(3, _goodsInfo.shopId, _curBuyNum);
                this.Hide();
            }
        }
    }

    /// <summary>
    /// Currency id 1 skips the affordability clamp. Other currencies read the held amount: guild
    /// money for GuildStore, and the item count otherwise.
    /// </summary>
    private void CheckBuyNum(bool showTip = false)
    {
        //除金币所有都需要检测购买材料，金币无限制（暂时）
        if (_goodsInfo.currencyId != 1)
        {
            long haveNum;
            if(_goodsInfo.shopType == ShopType.GuildStore)
            {
                haveNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GuildMoney);
            }
            else
            {
                haveNum = (int)Singleton<ItemModel>.Instance.GetItemCount(_goodsInfo.currencyId);
            }
            
            // Integer division gives how many units the held amount pays for. Holding 250 at price
            // 30 gives 8, so a count of 12 drops to 8 and the total becomes 240. Holding less than
            // one price gives 0, which OnClickBuy then rejects.
            long canBuyNum = haveNum / _goodsInfo.price;
            if (_curBuyNum > canBuyNum)
            {
                _curBuyNum = (int)canBuyNum;
                if (showTip)
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("StoreBuyErr_12");
                }
            }
        }
        // Computed after any clamp and always followed by UpdateBuyNum, so the total and the text
        // never lag the count.
        _totalCost = _curBuyNum * _goodsInfo.price;
        UpdateBuyNum();
    }

    private void UpdateBuyNum()
    {
        _uiMid.allprice.title = _totalCost + "";
        _txtBuyNum.text = _curBuyNum + "";
    }

    private void InitShow()
    {
        _shopItem.SetData(_goodsInfo.goodsItemId,_goodsInfo.goodsItemCount,false,true);
        _uiMid.oneprice.title = _goodsInfo.price + "";
        var iconUrl = Singleton<ToolManager>.Instance.GetItemIconById(_goodsInfo.currencyId);
        _currencyIocn.url = iconUrl;
        _uiMid.allprice.icon = iconUrl;
        _uiMid.comBg.title = Singleton<ToolManager>.Instance.GetItemNameById(_goodsInfo.goodsItemId);
        IintLimitNum();
    }

    void IintLimitNum()
    {
        if(_goodsInfo.limitType == EnumLimitBuyType.NoLimit)
        {
            _uiMid.labLimitCount.text = "";
            return;
        }
        // The language key is built from the limit type's number as ShopLimit_{n} and filled with
        // the remaining count and the maximum.
        _uiMid.labLimitCount.text = LanguageManager.GetFormat(string.Format("ShopLimit_{0}",(int)_goodsInfo.limitType), _goodsInfo.maxNum - _goodsInfo.hasBuyNum, _goodsInfo.maxNum);
    }
}

/*
 * Confirms a purchase of the selected shop goods with an optional coupon. OnShow takes the goods
 * and shop type. UpdateUI totals the price and lists the player's coupons. A coupon click changes
 * the selection only when the coupon's qualifying price is met, then refreshes the discount and
 * payable text. Buying checks that the currency for the shop type covers the total minus the
 * coupon rebate before sending the order and closing; buying without a coupon first asks for
 * confirmation.
 */
using System.Collections.Generic;
using FairyGUI;

public class PddShopSettleMentView : UIPanelBase
{
    private MidPddShopSettleMentView _uiMid;
    private CommmonBgCom3 _comBg;

    private List<SelectedGoodsInfo> _listSelectedGoods = new List<SelectedGoodsInfo>();//购买的商品信息
    private List<PDDCouponMeta> _couponMetas = new List<PDDCouponMeta>(); //自身拥有的优惠券信息
    private PddShopType _shopType;
    /// <summary>
    /// Index into _couponMetas of the chosen coupon, or -1 for none; used to restore the list
    /// selection when a click is rejected.
    /// </summary>
    private int _curSelectIndex = -1;//选中的优惠券
    /// <summary>
    /// Coupon id sent with the order; 0 means no coupon.
    /// </summary>
    private uint _couponId = 0;//选定的优惠券
    private PDDCouponMeta _selectedCouponMeta;

    /// <summary>
    /// Sum of price times selected count over all goods, recomputed in UpdateUI.
    /// </summary>
    private int _totalPrice;//商品总价

    public override void OnInitUIMid()
    {
        _uiMid = new MidPddShopSettleMentView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _comBg = _uiMid.comBg as CommmonBgCom3;
        _comBg.Init(this);
        _uiMid.listMyCoupon.itemRenderer = ItemRenderMyCoupon;
        _uiMid.listSelect.itemRenderer = ItemRender;
        _uiMid.btnOk.onClick.Set(OnClickBuy);
        _uiMid.itemNoCoupon.onClick.Set(OnClickNoCoupon);
    }

    private void OnClickCouponItem(EventContext context)
    {
        var btn = context.sender as GButton;
        // The renderer stored the row index in data, so this maps back to _couponMetas.
        var index = (int)btn.data;
        _uiMid.itemNoCoupon.selected = false;
        var meta = _couponMetas[index];
        // The coupon applies only when the total reaches its qualifying price. With a total of 70,
        // a coupon needing 80 is rejected.
        if (meta.QualifyPrice > _totalPrice)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("PddShop_10");
            // Puts the list back on the previous choice, which clears it when that is -1.
            _uiMid.listMyCoupon.selectedIndex = _curSelectIndex;
        }
        else
        {
            // Accepted: with a total of 70 and a rebate of 10, the payable text becomes 60.
            _couponId = (uint)meta.ID;
            _selectedCouponMeta = meta;
            _curSelectIndex = index;
            _uiMid.listMyCoupon.selectedIndex = _curSelectIndex;
            //刷新抵扣文本
            UpdateCouponUse();
        }
    } 
    private void OnClickNoCoupon(EventContext context)
    {
        _uiMid.listMyCoupon.ClearSelection();
        // Returns to the no-coupon state, so the order sends coupon id 0.
        _curSelectIndex = -1;
        _couponId = 0;
        _selectedCouponMeta = null;
        //刷新抵扣文本
        UpdateCouponUse();
    }
        /// <summary>
    /// 点击购买
    /// </summary>
    /// <param name="context"></param>
    private void OnClickBuy(EventContext context)
    {
        if(_selectedCouponMeta == null)
        {
            // Without a coupon the player must confirm first; the confirm callback runs the same
            // check-and-send path.
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("PddShop_15"), CheckAndSendBuy);
        }
        else
        {
            CheckAndSendBuy();
        }
    }

    private void CheckAndSendBuy()
    {
        //检查当前是否有足够的货币进行交易
        var actPriceNum = 0;//优惠券抵扣的金额
        if (_selectedCouponMeta != null)
        {
            actPriceNum = _selectedCouponMeta.RebatePrice;//计算优惠券抵扣的费用
        }
        // Voucher shops pay with item 2, all others with item 1.
        var moneyType = _shopType == PddShopType.Voucher ? 2 : 1;//检查对应货币数量
        // The order is sent and the panel closed only from the callback given to CheckItemCount,
        // with the amount after the coupon rebate.
        Singleton<ItemModel>.Instance.CheckItemCount(moneyType, _totalPrice - actPriceNum, () =>
        {
            Singleton<PddShopModule>.Instance.SendBuyGoods(_listSelectedGoods, _couponId);
            Hide();
        });
    }

    public override void OnShow(object obj = null)
    {
        // The panel cannot work without a parameter, so it closes at once.
        if (obj == null)
        {
            Hide();
            return;
        }
        var param = obj as PddShopSettleMentParam;
        _listSelectedGoods = param.selectedGoodsList;
        _shopType = param.shopType;
        _uiMid.listSelect.numItems = _listSelectedGoods.Count;
        UpdateUI();
    }
    private void ItemRenderMyCoupon(int index, GObject item)
    {
        var metaCoupons = _couponMetas[index];
        var btn = item as GButton;
        var canUseCtrl = btn.GetController("ctCanUse");
        btn.icon = metaCoupons.Icon;
        // Row index stored for OnClickCouponItem.
        btn.data = index;
        // Controller state 0 marks coupons whose qualifying price the current total meets, 1 those
        // it does not.
        canUseCtrl.selectedIndex = metaCoupons.QualifyPrice <= _totalPrice ? 0 : 1;
        btn.onClick.Set(OnClickCouponItem);
    }
    private void ItemRender(int index, GObject item)
    {
        var data = _listSelectedGoods[index];
        var com = item as GComponent;
        var txtName = com.GetChild("txtItemName") as GTextField;
        var txtCount = com.GetChild("txtCount") as GTextField;
        var txtCost = com.GetChild("txtCost") as GTextField;
        var comItem = com.GetChild("comItem") as GComponent;

        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, data.itemId) as ItemMeta;
        var itemIcon = comItem as CommonItemCom;
        itemIcon.SetData(itemMeta, data.goodsNum);
        itemIcon.AddClickShowTip();
        
        // Per-row cost: price 30 with 2 selected shows 60.
        var totalPrice = data.price * data.selectedNum ;
        txtCost.text = LanguageManager.GetFormat("PddShop_4", Singleton<PddShopModel>.Instance.GetMoneyName(_shopType), totalPrice);
        txtCount.text = LanguageManager.GetFormat("PddShop_3", data.selectedNum);
        txtName.text = itemMeta.Name;
    }

    private void UpdateUI()
    {
        // Example: goods at 30 times 2 and 10 times 1 give a total of 70.
        _totalPrice = 0;
        foreach (var goods in _listSelectedGoods)
        {
            _totalPrice += goods.price * goods.selectedNum;
        }

        _uiMid.txtTotalPrize.text = LanguageManager.GetFormat("PddShop_16", _totalPrice, Singleton<PddShopModel>.Instance.GetMoneyName(_shopType));
        //刷新优惠券列表
        _couponMetas = Singleton<PddShopModel>.Instance.GetCouponInfos(0);
        // Coupons are re-listed on each show and nothing is preselected.
        _uiMid.listMyCoupon.numItems = _couponMetas.Count;
        _curSelectIndex = -1;
        _uiMid.listMyCoupon.ClearSelection();
        UpdateCouponUse();
    }

    /// <summary>
    /// 刷新使用优惠券后的使用情况
    /// </summary>
    private void UpdateCouponUse()
    {
        var actPriceNum = 0;
        if (_selectedCouponMeta != null)
        {
            actPriceNum = _selectedCouponMeta.RebatePrice;
        }
        _uiMid.txtCouponSub.text = LanguageManager.GetFormat("PddShop_8", actPriceNum, Singleton<PddShopModel>.Instance.GetMoneyName(_shopType));
        // Payable amount is the total minus the rebate, or the full total without a coupon.
        _uiMid.txtPay.text = LanguageManager.GetFormat("PddShop_9", _totalPrice - actPriceNum,Singleton<PddShopModel>.Instance.GetMoneyName(_shopType));
    }
    public override void OnHide()
    {
        // Clears the coupon choice so the next show starts without a coupon, since UpdateUI resets
        // only the list selection and index.
        _selectedCouponMeta = null;
        _couponId = 0;
    }
}

/*
 * Binds the settlement panel's children by name to typed fields: a background label, a no-coupon
 * button, a confirm button, two lists and three text fields for the sums.
 */
using FairyGUI;

public class MidPddShopSettleMentView
{
    public GLabel comBg;
    public GButton itemNoCoupon;
    public GButton btnOk;
    public GList listSelect;
    public GList listMyCoupon;
    public GTextField txtTotalPrize;
    public GTextField txtCouponSub;
    public GTextField txtPay;
    /// <summary>
    /// The root must already hold every named child, because these lookups are not repeated later.
    /// </summary>
    public MidPddShopSettleMentView(GComponent root)
    {
        comBg = root.GetChild("comBg").asLabel;
        itemNoCoupon = root.GetChild("itemNoCoupon").asButton;
        btnOk = root.GetChild("btnOk").asButton;
        listSelect = root.GetChild("listSelect").asList;
        listMyCoupon = root.GetChild("listMyCoupon").asList;
        txtTotalPrize = root.GetChild("txtTotalPrize").asTextField;
        txtCouponSub = root.GetChild("txtCouponSub").asTextField;
        txtPay = root.GetChild("txtPay").asTextField;
    }
}

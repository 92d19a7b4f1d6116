/*
 * Binds the shop panel's three controllers, its buttons, its goods and coupon lists, a background
 * loader and its text fields to typed fields in one pass of the constructor. Callers switch
 * display states by changing the controllers' selected pages instead of toggling children one by
 * one.
 */
using FairyGUI;

public class MidPddShopView
{
    /// <summary>
    /// Controllers come from GetController, a lookup kept apart from GetChild, so a controller and
    /// a child may share a name without clashing.
    /// </summary>
    public Controller ctHasCoupon;
    public Controller ctType;
    public Controller ctUseCoupon;
    public GButton btnClose;
    public GButton btnGetCoupon;
    public GButton btnSettlement;
    public GComponent moneyBar;
    public GList listGoods;
    public GList listCoupon;
    public GLoader imgBg;
    public GTextField ttxTip;
    public GTextField txtSelectNum;
    public GTextField txtUseCoupon;
    public GTextField txtTime;
    public GTextField txtTotalPrize;
    public GTextField txtNoCoupon;
    public MidPddShopView(GComponent root)
    {
        ctHasCoupon = root.GetController("ctHasCoupon");
        ctType = root.GetController("ctType");
        ctUseCoupon = root.GetController("ctUseCoupon");
        btnClose = root.GetChild("btnClose").asButton;
        btnGetCoupon = root.GetChild("btnGetCoupon").asButton;
        btnSettlement = root.GetChild("btnSettlement").asButton;
        moneyBar = root.GetChild("moneyBar").asCom;
        listGoods = root.GetChild("listGoods").asList;
        listCoupon = root.GetChild("listCoupon").asList;
        imgBg = root.GetChild("imgBg").asLoader;
        // The field and the child are both named ttxTip, so renaming only one of them breaks the
        // lookup.
        ttxTip = root.GetChild("ttxTip").asTextField;
        txtSelectNum = root.GetChild("txtSelectNum").asTextField;
        txtUseCoupon = root.GetChild("txtUseCoupon").asTextField;
        txtTime = root.GetChild("txtTime").asTextField;
        txtTotalPrize = root.GetChild("txtTotalPrize").asTextField;
        txtNoCoupon = root.GetChild("txtNoCoupon").asTextField;
    }
}

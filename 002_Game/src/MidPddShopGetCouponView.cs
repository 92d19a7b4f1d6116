/*
 * Wraps a coupon-draw panel's root component and resolves its named children into typed fields, so
 * other code can drive the panel through these fields instead of looking children up by string.
 * Every lookup happens once, inside the constructor, so each field points at the child that was
 * present when the wrapper was built.
 */
using FairyGUI;

public class MidPddShopGetCouponView
{
    public Transition t0;
    public GButton chou;
    /// <summary>
    /// award1 to award8 are eight separate fields rather than an array, so code that walks them in
    /// order has to list each name itself.
    /// </summary>
    public GButton award1;
    public GButton award2;
    public GButton award3;
    public GButton award4;
    public GButton award5;
    public GButton award6;
    public GButton award7;
    public GButton award8;
    public GButton btnRecharge;
    public GButton btnClose;
    public GButton btnTip;
    public GGroup awardlist;
    public GImage select;
    public GImage pointer;
    public GList listDes;
    public GLoader imgBG;
    public GLoader imgRole;
    public GTextField textDailyRechargeNum;
    public GTextField txtRemainTimes;
    public GTextField txtNextNeed;
    public GTextField txtTip;
    public MidPddShopGetCouponView(GComponent root)
    {
        // t0 comes from GetTransition rather than GetChild, because transitions are kept apart
        // from the display children.
        t0 = root.GetTransition("t0");
        chou = root.GetChild("chou").asButton;
        award1 = root.GetChild("award1").asButton;
        award2 = root.GetChild("award2").asButton;
        award3 = root.GetChild("award3").asButton;
        award4 = root.GetChild("award4").asButton;
        award5 = root.GetChild("award5").asButton;
        award6 = root.GetChild("award6").asButton;
        award7 = root.GetChild("award7").asButton;
        award8 = root.GetChild("award8").asButton;
        btnRecharge = root.GetChild("btnRecharge").asButton;
        btnClose = root.GetChild("btnClose").asButton;
        btnTip = root.GetChild("btnTip").asButton;
        awardlist = root.GetChild("awardlist").asGroup;
        select = root.GetChild("select").asImage;
        pointer = root.GetChild("pointer").asImage;
        listDes = root.GetChild("listDes").asList;
        imgBG = root.GetChild("imgBG").asLoader;
        imgRole = root.GetChild("imgRole").asLoader;
        textDailyRechargeNum = root.GetChild("textDailyRechargeNum").asTextField;
        txtRemainTimes = root.GetChild("txtRemainTimes").asTextField;
        txtNextNeed = root.GetChild("txtNextNeed").asTextField;
        txtTip = root.GetChild("txtTip").asTextField;
    }
}

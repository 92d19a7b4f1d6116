/*
 * Binds the privilege panel: four controllers, two sub-components, eight buttons, an effectRoot
 * graph and six text fields. The four controllers work independently of one another, so a caller
 * has to set each of them separately to bring the panel into a given state.
 */
using FairyGUI;

public class MidPrivilegeView
{
    public Controller cPrivilegeLevel;
    public Controller cIsGeted;
    public Controller cBuyType;
    public Controller cIsCanBuy;
    public GComponent PrivilegeRewardCom;
    public GComponent PrivilegeDetail;
    public GButton btnBuy;
    public GButton btnShop;
    public GButton btnClose;
    public GButton btnLeft;
    public GButton btnRight;
    /// <summary>
    /// btnBuy and btnCantBuy are two distinct buttons, and each must exist under its own name in
    /// the layout.
    /// </summary>
    public GButton btnCantBuy;
    public GButton getBtn;
    public GButton btnBuff;
    public GGraph effectRoot;
    public GTextField textPriviegeName_2;
    public GTextField textPriviegeName;
    public GTextField nameText;
    public GTextField hasGet;
    public GTextField tips;
    public GTextField countTimeText;
    public MidPrivilegeView(GComponent root)
    {
        cPrivilegeLevel = root.GetController("cPrivilegeLevel");
        cIsGeted = root.GetController("cIsGeted");
        cBuyType = root.GetController("cBuyType");
        cIsCanBuy = root.GetController("cIsCanBuy");
        PrivilegeRewardCom = root.GetChild("PrivilegeRewardCom").asCom;
        PrivilegeDetail = root.GetChild("PrivilegeDetail").asCom;
        btnBuy = root.GetChild("btnBuy").asButton;
        btnShop = root.GetChild("btnShop").asButton;
        btnClose = root.GetChild("btnClose").asButton;
        btnLeft = root.GetChild("btnLeft").asButton;
        btnRight = root.GetChild("btnRight").asButton;
        btnCantBuy = root.GetChild("btnCantBuy").asButton;
        getBtn = root.GetChild("getBtn").asButton;
        btnBuff = root.GetChild("btnBuff").asButton;
        // effectRoot is cast with asGraph, so the field is null if the child named effectRoot is
        // not a GGraph.
        effectRoot = root.GetChild("effectRoot").asGraph;
        // The lookup strings textPriviegeName and textPriviegeName_2 must match the layout exactly
        // as they are spelled.
        textPriviegeName_2 = root.GetChild("textPriviegeName_2").asTextField;
        textPriviegeName = root.GetChild("textPriviegeName").asTextField;
        nameText = root.GetChild("nameText").asTextField;
        hasGet = root.GetChild("hasGet").asTextField;
        tips = root.GetChild("tips").asTextField;
        countTimeText = root.GetChild("countTimeText").asTextField;
    }
}

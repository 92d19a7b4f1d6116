/*
 * Binds the box panel: tip and close buttons, btnGet1 and btnGet10 with their cost labels, two
 * check boxes, a shop button, twelve item slots, an item group and eight text fields. Each get
 * button is bound next to its own cost label, btnGet1 with itemCost_1 and btnGet10 with
 * itemCost_10, so changing one pair leaves the other pair intact.
 */
using FairyGUI;

public class MidQksBoxView
{
    public GButton btnTips;
    public GComponent comMoneyBar;
    public GButton btnClose;
    public GButton btnGet1;
    public GLabel itemCost_1;
    public GButton btnGet10;
    public GLabel itemCost_10;
    /// <summary>
    /// The two check boxes are bound with asButton because a FairyGUI check box is a button in
    /// check mode; callers read its selected flag to get the on or off state.
    /// </summary>
    public GButton checkBoxSkipAnimation;
    public GButton checkBoxAutoBuy;
    public GButton btnShop;
    /// <summary>
    /// item1 to item12 are numbered from one and held as separate GComponent fields, so a loop over
    /// the slots must map each index to its field.
    /// </summary>
    public GComponent item1;
    public GComponent item2;
    public GComponent item3;
    public GComponent item4;
    public GComponent item5;
    public GComponent item6;
    public GComponent item7;
    public GComponent item8;
    public GComponent item9;
    public GComponent item10;
    public GComponent item11;
    public GComponent item12;
    public GGroup groupItems;
    /// <summary>
    /// The tip fields are bound out of numeric order, with textTips_3 before textTips_1, but the
    /// order has no effect because each lookup is by name.
    /// </summary>
    public GTextField textTips_3;
    public GTextField textRank;
    public GTextField textTips_6;
    public GTextField textTime;
    public GTextField textTips_1;
    public GTextField textTips_2;
    public GTextField textTips_4;
    public GTextField textTips_5;
    public MidQksBoxView(GComponent root)
    {
        btnTips = root.GetChild("btnTips").asButton;
        comMoneyBar = root.GetChild("comMoneyBar").asCom;
        btnClose = root.GetChild("btnClose").asButton;
        btnGet1 = root.GetChild("btnGet1").asButton;
        itemCost_1 = root.GetChild("itemCost_1").asLabel;
        btnGet10 = root.GetChild("btnGet10").asButton;
        itemCost_10 = root.GetChild("itemCost_10").asLabel;
        checkBoxSkipAnimation = root.GetChild("checkBoxSkipAnimation").asButton;
        checkBoxAutoBuy = root.GetChild("checkBoxAutoBuy").asButton;
        btnShop = root.GetChild("btnShop").asButton;
        item1 = root.GetChild("item1").asCom;
        item2 = root.GetChild("item2").asCom;
        item3 = root.GetChild("item3").asCom;
        item4 = root.GetChild("item4").asCom;
        item5 = root.GetChild("item5").asCom;
        item6 = root.GetChild("item6").asCom;
        item7 = root.GetChild("item7").asCom;
        item8 = root.GetChild("item8").asCom;
        item9 = root.GetChild("item9").asCom;
        item10 = root.GetChild("item10").asCom;
        item11 = root.GetChild("item11").asCom;
        item12 = root.GetChild("item12").asCom;
        groupItems = root.GetChild("groupItems").asGroup;
        textTips_3 = root.GetChild("textTips_3").asTextField;
        textRank = root.GetChild("textRank").asTextField;
        textTips_6 = root.GetChild("textTips_6").asTextField;
        textTime = root.GetChild("textTime").asTextField;
        textTips_1 = root.GetChild("textTips_1").asTextField;
        textTips_2 = root.GetChild("textTips_2").asTextField;
        textTips_4 = root.GetChild("textTips_4").asTextField;
        textTips_5 = root.GetChild("textTips_5").asTextField;
    }
}

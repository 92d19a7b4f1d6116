/*
 * Binds a FairyGUI component's close and price buttons, a number-control component, two lists and
 * a level text to fields, each found by name once in the constructor.
 */
using FairyGUI;

public class MidActivityLevelBuyView
{
    public GButton btnClose;
    public GComponent numControl;
    public GButton btnPrice;
    public GList ListReward;
    public GList ListPass;
    public GTextField textBuyLevel;

    public MidActivityLevelBuyView(GComponent root)
    {
        btnClose = root.GetChild("btnClose").asButton;
        numControl = root.GetChild("numControl").asCom;
        btnPrice = root.GetChild("btnPrice").asButton;
        ListReward = root.GetChild("ListReward").asList;
        ListPass = root.GetChild("ListPass").asList;
        textBuyLevel = root.GetChild("textBuyLevel").asTextField;
    }
}

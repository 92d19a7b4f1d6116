/*
 * Holds typed references to a FairyGUI component's tip and close buttons, gift list, background
 * loader and countdown text, all resolved by name when the object is constructed.
 */
using FairyGUI;

public class MidAliceGiftView
{
    public GButton btnTip;
    public GButton close;
    public GList giftList;
    public GLoader bg1;
    public GTextField labCountDown;

    public MidAliceGiftView(GComponent root)
    {
        btnTip = root.GetChild("btnTip").asButton;
        close = root.GetChild("close").asButton;
        giftList = root.GetChild("giftList").asList;
        bg1 = root.GetChild("bg1").asLoader;
        labCountDown = root.GetChild("labCountDown").asTextField;
    }
}

/*
 * Binds the book page's background label, the petList sub-component, an award button, an image
 * named array and a property list, each looked up once by name.
 */
using FairyGUI;

public class MidPetBookView
{
    public GLabel imgBg;
    public GComponent petList;
    public GButton btnGotoAward;
    public GImage array;
    public GList propList;
    public MidPetBookView(GComponent root)
    {
        imgBg = root.GetChild("imgBg").asLabel;
        petList = root.GetChild("petList").asCom;
        btnGotoAward = root.GetChild("btnGotoAward").asButton;
        array = root.GetChild("array").asImage;
        propList = root.GetChild("propList").asList;
    }
}

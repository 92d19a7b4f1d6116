/*
 * Binds the selection panel's ctrType controller, background label, confirm button and item list,
 * each resolved once when the wrapper is constructed.
 */
using FairyGUI;

public class MidPetSelectionView
{
    public Controller ctrType;
    public GLabel comBg;
    public GButton btnOk;
    public GList listItem;
    public MidPetSelectionView(GComponent root)
    {
        ctrType = root.GetController("ctrType");
        comBg = root.GetChild("comBg").asLabel;
        btnOk = root.GetChild("btnOk").asButton;
        listItem = root.GetChild("listItem").asList;
    }
}

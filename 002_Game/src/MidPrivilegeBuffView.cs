/*
 * Binds the buff panel's cIsMax controller, a close button and the buff list, each looked up once
 * by name.
 */
using FairyGUI;

public class MidPrivilegeBuffView
{
    public Controller cIsMax;
    public GButton btnClose;
    public GList listBuff;
    public MidPrivilegeBuffView(GComponent root)
    {
        cIsMax = root.GetController("cIsMax");
        btnClose = root.GetChild("btnClose").asButton;
        listBuff = root.GetChild("listBuff").asList;
    }
}

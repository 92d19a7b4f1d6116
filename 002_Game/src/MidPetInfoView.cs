/*
 * Binds the info panel's ctNull controller and three sub-components, listCom, stageCom and
 * infoCom, whose own children are not bound here.
 */
using FairyGUI;

public class MidPetInfoView
{
    public Controller ctNull;
    public GComponent listCom;
    public GComponent stageCom;
    public GComponent infoCom;
    public MidPetInfoView(GComponent root)
    {
        ctNull = root.GetController("ctNull");
        listCom = root.GetChild("listCom").asCom;
        stageCom = root.GetChild("stageCom").asCom;
        infoCom = root.GetChild("infoCom").asCom;
    }
}

/*
 * Holds the named children and controllers of one chooser row, so GuardSelEquipView looks them up
 * once per component rather than on every render.
 */
using FairyGUI;

internal class ObjGuardEquipItem
{
    public GComponent com;
    public CommonEquipCom equipCom;
    public Controller ctContrast;
    public Controller ctType;
    public GTextField name;
    public GTextField power;
        
    public ObjGuardEquipItem(GComponent itemCom)
    {
        com = itemCom;
        ctContrast = itemCom.GetController("ctContrast");
        ctType = itemCom.GetController("ctType");
        name = itemCom.GetChild("name").asTextField;
        power = itemCom.GetChild("power").asTextField;
        equipCom = itemCom.GetChild("equipCom") as CommonEquipCom;
    }
}

/*
 * Caches handles to one equipment row's parts: two controllers, the name and power text fields and
 * the embedded equipment component, all looked up by child name once, at construction.
 */
using FairyGUI;

internal class ObjEquipItem
{
    public GComponent com;
    public CommonEquipCom equipCom;
    public Controller ctContrast;
    public Controller ctType;
    public GTextField name;
    public GTextField power;
    public ObjEquipItem(GComponent com)
    {
        this.com = com;
        this.ctContrast = com.GetController("ctContrast");
        this.ctType = com.GetController("ctType");
        this.name = com.GetChild("name").asTextField;
        this.power = com.GetChild("power").asTextField;
        this.equipCom = com.GetChild("equipCom") as CommonEquipCom;
    }
}

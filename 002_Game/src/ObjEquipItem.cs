using FairyGUI;

/// <summary>
/// Wraps one equip cell. Each child and controller is looked up by name, so the names must match
/// the package component.
/// </summary>
internal class ObjEquipItem
{
    public GComponent com;
    public CommonEquipCom equipCom;
    public Controller ctContrast;
    public Controller ctType;
    public GTextField name;
    public GTextField power;
    public ObjEquipItem(GComponent gComponent)
    {
        this.com = gComponent;
        this.ctContrast = gComponent.GetController("ctContrast");
        this.ctType = gComponent.GetController("ctType");
        this.name = gComponent.GetChild("name").asTextField;
        this.power = gComponent.GetChild("power").asTextField;
        this.equipCom = gComponent.GetChild("equipCom") as CommonEquipCom;
    }
}

using FairyGUI;

/// <summary>
/// Caches the child lookups of one selector row. The names must match the row component.
/// </summary>
internal class ObjGuardEquipItem
{
    public GComponent com;
    public CommonEquipCom equipCom;
    public Controller ctContrast;
    public Controller ctType;
    public GTextField name;
    public GTextField power;
        
    public ObjGuardEquipItem(GComponent gComponent)
    {
        com = gComponent;
        ctContrast = gComponent.GetController("ctContrast");
        ctType = gComponent.GetController("ctType");
        name = gComponent.GetChild("name").asTextField;
        power = gComponent.GetChild("power").asTextField;
        equipCom = gComponent.GetChild("equipCom") as CommonEquipCom;
    }
}

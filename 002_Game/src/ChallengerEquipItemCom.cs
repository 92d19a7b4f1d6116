/*
 * Wraps one cell of the challenger equipment list, looking up its star controller, text fields and
 * item slot once so renderers can reuse them.
 */
using FairyGUI;

internal class ChallengerEquipItemCom
{
    public GComponent com;
    public Controller CStar;
    public GTextField EquipName;
    public GTextField TierText;
    public GTextField StrLevel;
    public GTextField EquipLevel;
    public CommonEquipCom ItemCom;

    /// <summary>
    /// Each named child must exist in the cell component.
    /// </summary>
    public ChallengerEquipItemCom(GObject gObject)
    {
        com = gObject.asCom;
        CStar = com.GetController("cStar");
        EquipName = com.GetChild("equipName").asTextField;
        TierText = com.GetChild("tierText").asTextField;
        StrLevel = com.GetChild("strLevel").asTextField;
        EquipLevel = com.GetChild("equipLevel").asTextField;

        ItemCom = com.GetChild("itemCom") as CommonEquipCom;
    }
}

/*
 * Shows a targeted NPC's head icon and name. The HP bar is fixed at 1 of 1, so it always reads
 * full, and no UpdateHpMp override changes it.
 */
using FairyGUI;

/// <summary>
/// 目标NPC
/// </summary>
public class ComTargetNpc : ComTargetBase
{
    public const string URL = "ui://Main/targetNpc";

    private GLabel objHead_target;
    private GTextField txt_name_target;
    private GProgressBar prog_HP_target;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        objHead_target = GetChild("objHead_target") as GLabel;
        txt_name_target = GetChild("txt_name_target") as GTextField;
        prog_HP_target = GetChild("prog_HP_target") as GProgressBar;
    }

    public override void SetTarget(Entity target)
    {
        objHead_target.icon = target.GetComponent<ComChar>(true).GetHeadPath();
        CharPropertyData charPropertyData = target.GetComponent<ComProperty>(true).propertyData;
        txt_name_target.text = target.GetName();
        prog_HP_target.max = 1;
        prog_HP_target.value = 1;
    }
}

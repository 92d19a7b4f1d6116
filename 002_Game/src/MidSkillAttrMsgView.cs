using FairyGUI;

/// <summary>
/// Binds the children SkillAttrMsgView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSkillAttrMsgView
{
	public GList attrs;
	public MidSkillAttrMsgView(GComponent root)
	{
		attrs = root.GetChild("attrs").asList;
	}
}

using FairyGUI;

/// <summary>
/// Binds the children SkillOptView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSkillOptView
{
	public GLabel bg;
	public GList optList;
	public MidSkillOptView(GComponent root)
	{
		bg = root.GetChild("bg").asLabel;
		optList = root.GetChild("optList").asList;
	}
}

using FairyGUI;

/// <summary>
/// Binds the children SkillDpsView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSkillDpsView
{
	public GButton btnStart;
	public GLabel bgView;
	public GList list;
	public GTextField damage;
	public GTextField aDamage;
	public MidSkillDpsView(GComponent root)
	{
		btnStart = root.GetChild("btnStart").asButton;
		bgView = root.GetChild("bgView").asLabel;
		list = root.GetChild("list").asList;
		damage = root.GetChild("damage").asTextField;
		aDamage = root.GetChild("aDamage").asTextField;
	}
}

using FairyGUI;

/// <summary>
/// Binds the children SkillDpsTipsView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSkillDpsTipsView
{
	public GButton btnAdd;
	public GButton btnSub;
	public GButton btnStart;
	public GLabel bgView;
	public GTextField title;
	public MidSkillDpsTipsView(GComponent root)
	{
		btnAdd = root.GetChild("btnAdd").asButton;
		btnSub = root.GetChild("btnSub").asButton;
		btnStart = root.GetChild("btnStart").asButton;
		bgView = root.GetChild("bgView").asLabel;
		title = root.GetChild("title").asTextField;
	}
}

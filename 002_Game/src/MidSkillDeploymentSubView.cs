/*
 * Resolves the skill deployment panel's two controllers, buttons, skill components, drag masks,
 * lists and cooldown text from a FairyGUI component by name, once at construction.
 */
using FairyGUI;

/// <summary>
/// Binds the children SkillDeploymentSubView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSkillDeploymentSubView
{
	public Controller cDeployment;
	public Controller cUse;
	public GButton btnUse;
	public GButton btnAutoUse;
	public GButton change;
	public GButton btnOk;
	public GComponent skillInfo;
	public GComponent skillPad;
	public GComponent skillList;
	public GComponent tipsLine;
	public GGraph mask;
	public GGraph onDragMask;
	public GList toggle;
	public GList btnSelOptList;
	public GTextField cdTime;
	/// <summary>
	/// Each lookup is independent of the others, so their order here does not matter.
	/// </summary>
	public MidSkillDeploymentSubView(GComponent root)
	{
		// cDeployment and cUse are controllers of root, read with GetController rather than
		// GetChild.
		cDeployment = root.GetController("cDeployment");
		cUse = root.GetController("cUse");
		btnUse = root.GetChild("btnUse").asButton;
		btnAutoUse = root.GetChild("btnAutoUse").asButton;
		change = root.GetChild("change").asButton;
		btnOk = root.GetChild("btnOk").asButton;
		skillInfo = root.GetChild("skillInfo").asCom;
		skillPad = root.GetChild("skillPad").asCom;
		skillList = root.GetChild("skillList").asCom;
		tipsLine = root.GetChild("tipsLine").asCom;
		mask = root.GetChild("mask").asGraph;
		onDragMask = root.GetChild("onDragMask").asGraph;
		toggle = root.GetChild("toggle").asList;
		btnSelOptList = root.GetChild("btnSelOptList").asList;
		cdTime = root.GetChild("cdTime").asTextField;
	}
}

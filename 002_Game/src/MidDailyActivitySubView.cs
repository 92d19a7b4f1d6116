/*
 * Caches a type controller and seven named children of a FairyGUI component in typed fields for
 * later use.
 */
using FairyGUI;

public class MidDailyActivitySubView
{
	public Controller ctType;
	public GButton btnStore;
	/// <summary>
	/// ProcessReward is kept only as a GComponent, so its own children still need GetChild on this
	/// field.
	/// </summary>
	public GComponent ProcessReward;
	public GList list_Type;
	public GList list_Activity;
	public GLoader icon;
	public GTextField labTarget;
	public GTextField labProcess;
	public MidDailyActivitySubView(GComponent root)
	{
		ctType = root.GetController("ctType");
		btnStore = root.GetChild("btnStore").asButton;
		ProcessReward = root.GetChild("ProcessReward").asCom;
		list_Type = root.GetChild("list_Type").asList;
		list_Activity = root.GetChild("list_Activity").asList;
		icon = root.GetChild("icon").asLoader;
		labTarget = root.GetChild("labTarget").asTextField;
		labProcess = root.GetChild("labProcess").asTextField;
	}
}

/*
 * Binds a guild join panel: a cUi controller, two tab buttons, join and create sub-views and a
 * time text field, each found by name.
 */
using FairyGUI;

public class MidGuildJoinPanel
{
	public Controller cUi;
	public GLabel viewBg;
	public GButton btnTab1;
	public GButton btnTab2;
	public GComponent viewJoin;
	public GComponent viewCreate;
	public GTextField txtTime;

	
	public MidGuildJoinPanel(GComponent root)
	{
		cUi = root.GetController("cUi");
		viewBg = root.GetChild("viewBg").asLabel;
		btnTab1 = root.GetChild("btnTab1").asButton;
		btnTab2 = root.GetChild("btnTab2").asButton;
		viewJoin = root.GetChild("viewJoin").asCom;
		viewCreate = root.GetChild("viewCreate").asCom;
		txtTime = root.GetChild("txtTime").asTextField;
	}
}

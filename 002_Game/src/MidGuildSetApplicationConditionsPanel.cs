/*
 * Resolves an application-conditions panel's background label, two buttons, proadd component,
 * checkBox button and lab1 text field from root by name.
 */
using FairyGUI;

public class MidGuildSetApplicationConditionsPanel
{
	public GLabel viewBg;
	public GButton btnNo;
	public GButton btnOk;
	public GComponent proadd;
	public GButton checkBox;
	public GTextField lab1;

	
	public MidGuildSetApplicationConditionsPanel(GComponent root)
	{
		viewBg = root.GetChild("viewBg").asLabel;
		btnNo = root.GetChild("btnNo").asButton;
		btnOk = root.GetChild("btnOk").asButton;
		proadd = root.GetChild("proadd").asCom;
		checkBox = root.GetChild("checkBox").asButton;
		lab1 = root.GetChild("lab1").asTextField;
	}
}

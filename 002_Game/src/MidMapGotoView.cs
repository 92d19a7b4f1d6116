/*
 * Stores the background label, the go button and the tips text field found by name on the given
 * root.
 */
using FairyGUI;

/// <summary>
/// MidMapGotoView
/// </summary>
public class MidMapGotoView
{
	public GLabel viewBg;
	public GButton btnGo;
	public GTextField tips;
	public MidMapGotoView(GComponent root)
	{
		viewBg = root.GetChild("viewBg").asLabel;
		btnGo = root.GetChild("btnGo").asButton;
		tips = root.GetChild("tips").asTextField;
	}
}

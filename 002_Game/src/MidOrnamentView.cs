/*
 * Looks up two buttons, two lists and a loader by name on a FairyGUI root and stores them as typed
 * public fields.
 */
using FairyGUI;

/// <summary>
/// MidOrnamentView
/// </summary>
public class MidOrnamentView
{
	public GButton btnClose;
	public GButton btnTips;
	public GList equipList;
	public GList btns;
	/// <summary>
	/// dot1 is a GLoader, not an image or a button.
	/// </summary>
	public GLoader dot1;
	public MidOrnamentView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		btnTips = root.GetChild("btnTips").asButton;
		equipList = root.GetChild("equipList").asList;
		btns = root.GetChild("btns").asList;
		dot1 = root.GetChild("dot1").asLoader;
	}
}

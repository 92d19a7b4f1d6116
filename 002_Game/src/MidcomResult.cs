/*
 * Binds a controller, an item button, three progress bars, an OK button and five text fields of a
 * FairyGUI component.
 */
using FairyGUI;

public class MidcomResult
{
	public Controller caffixCount;
	/// <summary>
	/// equipCom is cast with asButton, so it is null unless the child is a GButton.
	/// </summary>
	public GButton equipCom;
	/// <summary>
	/// The three bars line up by number with affix1 to affix3 and are separate fields, so callers
	/// must index them by hand.
	/// </summary>
	public GProgressBar affixBar1;
	public GProgressBar affixBar2;
	public GProgressBar affixBar3;
	public GButton btnOK;
	public GTextField affix1;
	public GTextField affix2;
	public GTextField affix3;
	public GTextField retainCaffixCount;
	public GTextField tips;
	public MidcomResult(GComponent root)
	{
		caffixCount = root.GetController("caffixCount");
		equipCom = root.GetChild("equipCom").asButton;
		affixBar1 = root.GetChild("affixBar1").asProgress;
		affixBar2 = root.GetChild("affixBar2").asProgress;
		affixBar3 = root.GetChild("affixBar3").asProgress;
		btnOK = root.GetChild("btnOK").asButton;
		affix1 = root.GetChild("affix1").asTextField;
		affix2 = root.GetChild("affix2").asTextField;
		affix3 = root.GetChild("affix3").asTextField;
		retainCaffixCount = root.GetChild("retainCaffixCount").asTextField;
		tips = root.GetChild("tips").asTextField;
	}
}

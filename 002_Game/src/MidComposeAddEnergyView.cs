/*
 * Binds the buttons, image, labels, progress bar and text field in the constructor, each by exact
 * name. A missing child throws, and a wrong type leaves a null field.
 */
using FairyGUI;

/// <summary>
/// Binds the children ComposeAddEnergyView reads, by their names in its FairyGUI component.
/// </summary>
public class MidComposeAddEnergyView
{
	public GButton btnMin;
	public GButton btnSub;
	public GButton btnAdd;
	public GButton btnMax;
	public GButton btnOk;
	public GButton btnCancel;
	public GImage imgCurValue;
	public GLabel labItem1;
	public GLabel labItem2;
	public GProgressBar progEnergy;
	public GTextField txtValue;
	public MidComposeAddEnergyView(GComponent root)
	{
		btnMin = root.GetChild("btnMin").asButton;
		btnSub = root.GetChild("btnSub").asButton;
		btnAdd = root.GetChild("btnAdd").asButton;
		btnMax = root.GetChild("btnMax").asButton;
		btnOk = root.GetChild("btnOk").asButton;
		btnCancel = root.GetChild("btnCancel").asButton;
		imgCurValue = root.GetChild("imgCurValue").asImage;
		labItem1 = root.GetChild("labItem1").asLabel;
		labItem2 = root.GetChild("labItem2").asLabel;
		// progEnergy uses asProgress, the FairyGUI cast for GProgressBar.
		progEnergy = root.GetChild("progEnergy").asProgress;
		txtValue = root.GetChild("txtValue").asTextField;
	}
}

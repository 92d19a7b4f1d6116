/*
 * Binds the settings window's page controller, tab buttons and page components from a FairyGUI
 * component once, at construction.
 */
using FairyGUI;

/// <summary>
/// Binds the children SettingView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSettingView
{
	public Controller ctPage;
	public GButton tabInfo;
	public GButton tabSound;
	public GButton tabQuality;
	public GComponent panelbg;
	public GComponent viewBase;
	public GComponent viewSound;
	public GComponent viewQuality;
	public MidSettingView(GComponent root)
	{
		// ctPage is a controller of root rather than a child, so it comes from GetController.
		ctPage = root.GetController("ctPage");
		tabInfo = root.GetChild("tabInfo").asButton;
		tabSound = root.GetChild("tabSound").asButton;
		tabQuality = root.GetChild("tabQuality").asButton;
		panelbg = root.GetChild("panelbg").asCom;
		viewBase = root.GetChild("viewBase").asCom;
		viewSound = root.GetChild("viewSound").asCom;
		viewQuality = root.GetChild("viewQuality").asCom;
	}
}

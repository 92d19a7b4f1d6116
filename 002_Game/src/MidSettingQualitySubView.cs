/*
 * Looks up the quality settings panel's children in a FairyGUI component by name and keeps them in
 * typed public fields, so the view code reads them without repeated lookups.
 */
using FairyGUI;

/// <summary>
/// Binds the children SettingQualitySubView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSettingQualitySubView
{
	public GButton btnHelpSameModel;
	public GComponent labQuality;
	public GComponent labAntiAliasing;
	public GComponent labSight;
	public GComponent labFrame;
	public GComponent labEffect;
	public GComponent labSameModel;
	public GList limitSort;
	public GSlider sliderPlayerLimit;
	/// <summary>
	/// Each name must exist under root, because the cast is read straight off GetChild's result; a
	/// child of another type leaves its field null.
	/// </summary>
	public MidSettingQualitySubView(GComponent root)
	{
		btnHelpSameModel = root.GetChild("btnHelpSameModel").asButton;
		labQuality = root.GetChild("labQuality").asCom;
		labAntiAliasing = root.GetChild("labAntiAliasing").asCom;
		labSight = root.GetChild("labSight").asCom;
		labFrame = root.GetChild("labFrame").asCom;
		labEffect = root.GetChild("labEffect").asCom;
		labSameModel = root.GetChild("labSameModel").asCom;
		limitSort = root.GetChild("limitSort").asList;
		sliderPlayerLimit = root.GetChild("sliderPlayerLimit").asSlider;
	}
}

/*
 * Resolves a controller, a background label, two map components and two page buttons from a
 * FairyGUI root by name when the object is constructed.
 */
using FairyGUI;

/// <summary>
/// MidMapView
/// </summary>
public class MidMapView
{
	/// <summary>
	/// The controller field is named type and is fetched with GetController, unlike the children
	/// below it.
	/// </summary>
	public Controller type;
	public GLabel viewBg;
	public GComponent bigMap;
	public GComponent worldMap;
	public GButton bagpage;
	public GButton worldepage;
	public MidMapView(GComponent root)
	{
		type = root.GetController("type");
		viewBg = root.GetChild("viewBg").asLabel;
		bigMap = root.GetChild("bigMap").asCom;
		worldMap = root.GetChild("worldMap").asCom;
		bagpage = root.GetChild("bagpage").asButton;
		worldepage = root.GetChild("worldepage").asButton;
	}
}

/*
 * Exposes the big map sub-view's controller, components, buttons, loader and text fields as public
 * fields. Each one is found by exact name on a FairyGUI root when the object is constructed.
 */
using FairyGUI;

/// <summary>
/// MidMapBigMapSubView
/// </summary>
public class MidMapBigMapSubView
{
	/// <summary>
	/// ctShowType comes from the root's controllers, not from its children.
	/// </summary>
	public Controller ctShowType;
	public GComponent mapArea;
	public GComponent msgListView;
	public GComponent debugCom;
	public GButton btnOpenCommand;
	public GButton btnTogShare;
	/// <summary>
	/// debug is a GLoader, unlike debugCom just above it, which is a GComponent.
	/// </summary>
	public GLoader debug;
	public GTextField title;
	public GTextField pvpTips;
	public MidMapBigMapSubView(GComponent root)
	{
		ctShowType = root.GetController("ctShowType");
		mapArea = root.GetChild("mapArea").asCom;
		msgListView = root.GetChild("msgListView").asCom;
		debugCom = root.GetChild("debugCom").asCom;
		btnOpenCommand = root.GetChild("btnOpenCommand").asButton;
		btnTogShare = root.GetChild("btnTogShare").asButton;
		debug = root.GetChild("debug").asLoader;
		title = root.GetChild("title").asTextField;
		pvpTips = root.GetChild("pvpTips").asTextField;
	}
}

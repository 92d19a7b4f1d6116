/*
 * Collects a state controller and the world map sub-view's components, buttons and loaders from a
 * FairyGUI root by exact name, all in the constructor. Each field stays bound to the instance
 * found then. The lookups read only the root, so their order has no effect. No logic lives here.
 */
using FairyGUI;

/// <summary>
/// MidMapWorldMapSubView
/// </summary>
public class MidMapWorldMapSubView
{
	/// <summary>
	/// ctState is taken from the root's controllers, not from its children.
	/// </summary>
	public Controller ctState;
	public GComponent objMap;
	public GComponent debugCom;
	public GButton btnTerritory;
	/// <summary>
	/// Five panel components, comMyTerritory to comStateTip, are all typed only as GComponent, so
	/// their inner children must be fetched from them.
	/// </summary>
	public GComponent comMyTerritory;
	public GComponent comKaiHuang;
	public GComponent comTerritoryInfo;
	public GComponent comTheirTerritory;
	public GComponent comStateTip;
	public GButton btnKaiHuangHelp;
	public GButton btnTerriWarHelp;
	public GComponent comStrategy;
	public GComponent comMoneyBar;
	/// <summary>
	/// debug and imgRightBg are GLoader fields, while debugCom is a component.
	/// </summary>
	public GLoader debug;
	public GLoader imgRightBg;
	public MidMapWorldMapSubView(GComponent root)
	{
		ctState = root.GetController("ctState");
		objMap = root.GetChild("objMap").asCom;
		debugCom = root.GetChild("debugCom").asCom;
		btnTerritory = root.GetChild("btnTerritory").asButton;
		comMyTerritory = root.GetChild("comMyTerritory").asCom;
		comKaiHuang = root.GetChild("comKaiHuang").asCom;
		comTerritoryInfo = root.GetChild("comTerritoryInfo").asCom;
		comTheirTerritory = root.GetChild("comTheirTerritory").asCom;
		comStateTip = root.GetChild("comStateTip").asCom;
		btnKaiHuangHelp = root.GetChild("btnKaiHuangHelp").asButton;
		btnTerriWarHelp = root.GetChild("btnTerriWarHelp").asButton;
		comStrategy = root.GetChild("comStrategy").asCom;
		comMoneyBar = root.GetChild("comMoneyBar").asCom;
		debug = root.GetChild("debug").asLoader;
		imgRightBg = root.GetChild("imgRightBg").asLoader;
	}
}

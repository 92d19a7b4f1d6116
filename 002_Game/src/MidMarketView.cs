/*
 * Exposes the market window's buttons, components, groups, three lists, two background loaders and
 * a text field as public fields. Each is resolved once by exact name from a FairyGUI root in the
 * constructor.
 */
using FairyGUI;

/// <summary>
/// MidMarketView
/// </summary>
public class MidMarketView
{
	public GButton close;
	public GButton help;
	public GButton btnTipMask;
	public GComponent tipHelp;
	public GComponent moneyBar;
	/// <summary>
	/// groupFriend and groupTip are GGroup layout groupings, not containers with children of their
	/// own.
	/// </summary>
	public GGroup groupFriend;
	public GGroup groupTip;
	/// <summary>
	/// kindList, goodsList and tabList are separate GList children. Nothing here links their
	/// selections to one another.
	/// </summary>
	public GList kindList;
	public GList goodsList;
	public GList tabList;
	/// <summary>
	/// imgBg1 and imgBg2 are GLoader fields, each found by its own name.
	/// </summary>
	public GLoader imgBg1;
	public GLoader imgBg2;
	public GTextField dayLimit;
	public MidMarketView(GComponent root)
	{
		close = root.GetChild("close").asButton;
		help = root.GetChild("help").asButton;
		btnTipMask = root.GetChild("btnTipMask").asButton;
		tipHelp = root.GetChild("tipHelp").asCom;
		moneyBar = root.GetChild("moneyBar").asCom;
		groupFriend = root.GetChild("groupFriend").asGroup;
		groupTip = root.GetChild("groupTip").asGroup;
		kindList = root.GetChild("kindList").asList;
		goodsList = root.GetChild("goodsList").asList;
		tabList = root.GetChild("tabList").asList;
		imgBg1 = root.GetChild("imgBg1").asLoader;
		imgBg2 = root.GetChild("imgBg2").asLoader;
		dayLimit = root.GetChild("dayLimit").asTextField;
	}
}

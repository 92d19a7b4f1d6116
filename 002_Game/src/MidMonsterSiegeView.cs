/*
 * Resolves the monster siege window's labels, components, close button and text fields by exact
 * name from a FairyGUI root in the constructor, and exposes them as public fields.
 */
using FairyGUI;

/// <summary>
/// MidMonsterSiegeView
/// </summary>
public class MidMonsterSiegeView
{
	public GLabel viewBg;
	/// <summary>
	/// snapShoot and bossMsg are plain GComponent fields, so their contents must be reached through
	/// their own children.
	/// </summary>
	public GComponent snapShoot;
	public GComponent bossMsg;
	public GLabel KFCTips;
	public GButton btnClose;
	/// <summary>
	/// levelText is a GRichTextField, while serverTips and title are plain GTextField fields.
	/// </summary>
	public GRichTextField levelText;
	public GTextField serverTips;
	public GTextField title;
	public MidMonsterSiegeView(GComponent root)
	{
		viewBg = root.GetChild("viewBg").asLabel;
		snapShoot = root.GetChild("snapShoot").asCom;
		bossMsg = root.GetChild("bossMsg").asCom;
		KFCTips = root.GetChild("KFCTips").asLabel;
		btnClose = root.GetChild("btnClose").asButton;
		levelText = root.GetChild("levelText").asRichTextField;
		serverTips = root.GetChild("serverTips").asTextField;
		title = root.GetChild("title").asTextField;
	}
}

/*
 * Binds one controller of root and seven children in the constructor. A missing child throws, and
 * a wrong type leaves its field null.
 */
using FairyGUI;

/// <summary>
/// Binds the children SeasonRankRewardView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSeasonRankRewardView
{
	public Controller ctRankType;
	public GButton btnMask;
	public GButton btnTip;
	public GLabel bg;
	public GList rankPerList;
	public GList rankGuildList;
	public GTextField txtTitle;
	public GTextField txtJiesuanType;
	public MidSeasonRankRewardView(GComponent root)
	{
		ctRankType = root.GetController("ctRankType");
		btnMask = root.GetChild("btnMask").asButton;
		btnTip = root.GetChild("btnTip").asButton;
		// bg is cast as a label, so the child must be a GLabel.
		bg = root.GetChild("bg").asLabel;
		rankPerList = root.GetChild("rankPerList").asList;
		rankGuildList = root.GetChild("rankGuildList").asList;
		txtTitle = root.GetChild("txtTitle").asTextField;
		txtJiesuanType = root.GetChild("txtJiesuanType").asTextField;
	}
}

using FairyGUI;

/// <summary>
/// Binds the children ChampionshipsTeamView reads, by their names in its FairyGUI component.
/// </summary>
public class MidChampionshipsTeamView
{
	public GButton btnSupport;
	public GLabel comBg;
	public GLabel labCost;
	public GList listTeam;
	public GList rewardList;
	public GTextField txtTip;
	public GTextField txtMySupport;
	public MidChampionshipsTeamView(GComponent root)
	{
		btnSupport = root.GetChild("btnSupport").asButton;
		comBg = root.GetChild("comBg").asLabel;
		labCost = root.GetChild("labCost").asLabel;
		listTeam = root.GetChild("listTeam").asList;
		rewardList = root.GetChild("rewardList").asList;
		txtTip = root.GetChild("txtTip").asTextField;
		txtMySupport = root.GetChild("txtMySupport").asTextField;
	}
}

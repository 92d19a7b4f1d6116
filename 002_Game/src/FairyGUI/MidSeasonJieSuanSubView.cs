/*
 * Binds two controllers and sixteen named children of a FairyGUI component in one constructor
 * pass, covering four buttons, three labels, two groups, three lists and two text fields.
 */
namespace FairyGUI
{
	public class MidSeasonJieSuanSubView
	{
		public Controller ctRankType;
		public Controller ctHasData;
		public GButton tabPVP;
		public GButton tabGuild;
		public GButton tabPVE;
		public GLabel labCurRank;
		public GLabel labRewardTitle;
		public GButton btnPreview;
		public GComponent comTitle;
		public GLabel labSysGuild;
		public GGroup rankGuild;
		public GGroup rankPersonal;
		public GImage bg;
		public GList guildRankList;
		public GList rewardList;
		public GList personalRankList;
		public GTextField txtNextTime;
		public GTextField txtMergeTip;

		public MidSeasonJieSuanSubView(GComponent root)
		{
			// Both controllers are read from the root itself; a wrong name leaves the field null
			// here and only fails later when the controller is used.
			ctRankType = root.GetController("ctRankType");
			ctHasData = root.GetController("ctHasData");
			tabPVP = root.GetChild("tabPVP").asButton;
			tabGuild = root.GetChild("tabGuild").asButton;
			tabPVE = root.GetChild("tabPVE").asButton;
			labCurRank = root.GetChild("labCurRank").asLabel;
			labRewardTitle = root.GetChild("labRewardTitle").asLabel;
			btnPreview = root.GetChild("btnPreview").asButton;
			comTitle = root.GetChild("comTitle").asCom;
			labSysGuild = root.GetChild("labSysGuild").asLabel;
			// In FairyGUI a group's members are siblings under the same parent, so the lists shown
			// inside these groups are still fetched directly from root.
			rankGuild = root.GetChild("rankGuild").asGroup;
			rankPersonal = root.GetChild("rankPersonal").asGroup;
			bg = root.GetChild("bg").asImage;
			guildRankList = root.GetChild("guildRankList").asList;
			rewardList = root.GetChild("rewardList").asList;
			personalRankList = root.GetChild("personalRankList").asList;
			txtNextTime = root.GetChild("txtNextTime").asTextField;
			txtMergeTip = root.GetChild("txtMergeTip").asTextField;
		}
	}
}

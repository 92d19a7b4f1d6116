/*
 * Binds one controller and eight named children, including two nested components and a tab list,
 * from a FairyGUI component at construction.
 */
namespace FairyGUI
{
	public class MidSeasonMedalView
	{
		public Controller ctPage;
		public GButton btnBack;
		public GComponent SeasonMedalAchieveSubView;
		public GComponent SeasonMedalTalentSubView;
		public GButton btnClose;
		public GComponent moneyBar;
		public GList listTab;
		public GLoader imgBG;

		public MidSeasonMedalView(GComponent root)
		{
			ctPage = root.GetController("ctPage");
			btnBack = root.GetChild("btnBack").asButton;
			// The nested components are bound only as GComponent; this constructor builds no view
			// objects for their own children.
			SeasonMedalAchieveSubView = root.GetChild("SeasonMedalAchieveSubView").asCom;
			SeasonMedalTalentSubView = root.GetChild("SeasonMedalTalentSubView").asCom;
			btnClose = root.GetChild("btnClose").asButton;
			moneyBar = root.GetChild("moneyBar").asCom;
			listTab = root.GetChild("listTab").asList;
			imgBG = root.GetChild("imgBG").asLoader;
		}
	}
}

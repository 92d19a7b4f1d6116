/*
 * Binds three buttons, a progress bar, a list, a loader and a text field from a FairyGUI component
 * by name at construction.
 */
namespace FairyGUI
{
	public class MidSeasonMedalAchieveSubView
	{
		public GButton btnGetAll;
		public GButton btnTips;
		public GProgressBar barTotal;
		public GButton btnSeason;
		public GList listInfo;
		public GLoader loaderMedal;
		public GTextField txtAchieve;

		public MidSeasonMedalAchieveSubView(GComponent root)
		{
			btnGetAll = root.GetChild("btnGetAll").asButton;
			btnTips = root.GetChild("btnTips").asButton;
			// barTotal is only a reference; its value is set by whatever code uses this view, not
			// here.
			barTotal = root.GetChild("barTotal").asProgress;
			btnSeason = root.GetChild("btnSeason").asButton;
			listInfo = root.GetChild("listInfo").asList;
			loaderMedal = root.GetChild("loaderMedal").asLoader;
			txtAchieve = root.GetChild("txtAchieve").asTextField;
		}
	}
}

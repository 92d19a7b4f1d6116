/*
 * Binds thirteen named children of a FairyGUI component, including a progress bar, two images, two
 * lists and four text fields, to fields at construction.
 */
namespace FairyGUI
{
	public class MidRoundTask
	{
		public GButton btnClose;
		public GButton gotoBtn;
		public GProgressBar taskProcess;
		public GButton btnFinish;
		public GGraph maskGraph;
		public GImage isGet;
		public GImage isGetOnce;
		public GList reward;
		public GList bigreward;
		public GTextField taskName;
		public GTextField taskNumProcess;
		public GTextField processNum;
		public GTextField countText;

		/// <summary>
		/// GetChild searches only the root's direct children by name, so each of these must sit
		/// directly under root, not inside a nested component.
		/// </summary>
		public MidRoundTask(GComponent root)
		{
			btnClose = root.GetChild("btnClose").asButton;
			gotoBtn = root.GetChild("gotoBtn").asButton;
			taskProcess = root.GetChild("taskProcess").asProgress;
			btnFinish = root.GetChild("btnFinish").asButton;
			maskGraph = root.GetChild("maskGraph").asGraph;
			isGet = root.GetChild("isGet").asImage;
			isGetOnce = root.GetChild("isGetOnce").asImage;
			reward = root.GetChild("reward").asList;
			bigreward = root.GetChild("bigreward").asList;
			taskName = root.GetChild("taskName").asTextField;
			taskNumProcess = root.GetChild("taskNumProcess").asTextField;
			processNum = root.GetChild("processNum").asTextField;
			countText = root.GetChild("countText").asTextField;
		}
	}
}

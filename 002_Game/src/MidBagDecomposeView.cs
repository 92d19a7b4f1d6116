/*
 * Binds a FairyGUI component's buttons, groups, lists, loader and texts to typed fields in one
 * constructor pass. This gives other code direct access to its close, decompose and fill buttons,
 * its check boxes and its grade set and hide buttons.
 */
using FairyGUI;

public class MidBagDecomposeView
{
		public GButton btnClose;
		public GButton btnDecompose;
		public GButton btnAllIn;
		/// <summary>
		/// The cbox fields use asButton because FairyGUI check boxes are buttons in check mode, and
		/// GButton exposes their selected state.
		/// </summary>
		public GButton cboxAuto;
		public GButton cboxQuality1;
		public GButton cboxQuality2;
		public GButton cboxQuality3;
		public GButton cboxQuality4;
		public GButton cboxQuality5;
		public GButton gradeSetBtn;
		public GButton gradeHideBtn;
		/// <summary>
		/// grade and MAIN are groups, so setting their visibility shows or hides their members
		/// together.
		/// </summary>
		public GGroup grade;
		public GGroup MAIN;
		public GList listItem;
		public GList listResult;
		public GList gradeList;
		public GLoader imgBg;
		public GTextField txtTitle;
		public GTextField title;

		public MidBagDecomposeView(GComponent root)
		{
				btnClose = root.GetChild("btnClose").asButton;
				btnDecompose = root.GetChild("btnDecompose").asButton;
				btnAllIn = root.GetChild("btnAllIn").asButton;
				cboxAuto = root.GetChild("cboxAuto").asButton;
				cboxQuality1 = root.GetChild("cboxQuality1").asButton;
				cboxQuality2 = root.GetChild("cboxQuality2").asButton;
				cboxQuality3 = root.GetChild("cboxQuality3").asButton;
				cboxQuality4 = root.GetChild("cboxQuality4").asButton;
				cboxQuality5 = root.GetChild("cboxQuality5").asButton;
				gradeSetBtn = root.GetChild("gradeSetBtn").asButton;
				gradeHideBtn = root.GetChild("gradeHideBtn").asButton;
				grade = root.GetChild("grade").asGroup;
				MAIN = root.GetChild("MAIN").asGroup;
				listItem = root.GetChild("listItem").asList;
				listResult = root.GetChild("listResult").asList;
				gradeList = root.GetChild("gradeList").asList;
				imgBg = root.GetChild("imgBg").asLoader;
				txtTitle = root.GetChild("txtTitle").asTextField;
				title = root.GetChild("title").asTextField;
		}
}

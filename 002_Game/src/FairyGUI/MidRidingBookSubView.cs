/*
 * Collects two controllers and nine named children of a FairyGUI component into fields in a single
 * constructor pass; callers then set the progress bar, lists and texts through these references.
 */
namespace FairyGUI
{
	public class MidRidingBookSubView
	{
		public Controller ctrlType;
		public Controller ctrlLevelType;
		public GProgressBar progressBarExp;
		public GButton btnUpLevel;
		public GList listItems;
		public GList listAttr;
		public GTextField textLevel;
		public GTextField textProBarExp;
		public GTextField textCurLevel;
		public GTextField textNextLevel;
		public GTextField textMaxLevel;

		/// <summary>
		/// The root is not stored, so the fields keep pointing at the children found here even if
		/// the root's children are later replaced.
		/// </summary>
		public MidRidingBookSubView(GComponent root)
		{
			ctrlType = root.GetController("ctrlType");
			ctrlLevelType = root.GetController("ctrlLevelType");
			progressBarExp = root.GetChild("progressBarExp").asProgress;
			btnUpLevel = root.GetChild("btnUpLevel").asButton;
			listItems = root.GetChild("listItems").asList;
			listAttr = root.GetChild("listAttr").asList;
			textLevel = root.GetChild("textLevel").asTextField;
			textProBarExp = root.GetChild("textProBarExp").asTextField;
			textCurLevel = root.GetChild("textCurLevel").asTextField;
			textNextLevel = root.GetChild("textNextLevel").asTextField;
			textMaxLevel = root.GetChild("textMaxLevel").asTextField;
		}
	}
}

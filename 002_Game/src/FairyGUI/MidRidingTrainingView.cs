/*
 * Binds two controllers and twelve named children of a FairyGUI component in its constructor,
 * including three star components, two lists and five text fields.
 */
namespace FairyGUI
{
	public class MidRidingTrainingView
	{
		public Controller ctrlType;
		public Controller ctrlStar;
		public GButton btnClose;
		public GComponent comCurRidingStars;
		public GComponent comNextRidingStars;
		public GComponent comMaxRidingStars;
		public GButton btnUpLevel;
		public GList listAttr;
		public GList listCostItems;
		public GTextField textCurLevel;
		public GTextField textNextLevel;
		public GTextField textMaxLevel;
		public GTextField needLv;
		public GTextField textMaxTip;

		public MidRidingTrainingView(GComponent root)
		{
			// Both controllers are read from the root itself, so their names must exist on the
			// root component, not on a child.
			ctrlType = root.GetController("ctrlType");
			ctrlStar = root.GetController("ctrlStar");
			btnClose = root.GetChild("btnClose").asButton;
			// The three star components are separate children; each is fetched by its own name,
			// and a missing one stops the constructor with an exception.
			comCurRidingStars = root.GetChild("comCurRidingStars").asCom;
			comNextRidingStars = root.GetChild("comNextRidingStars").asCom;
			comMaxRidingStars = root.GetChild("comMaxRidingStars").asCom;
			btnUpLevel = root.GetChild("btnUpLevel").asButton;
			listAttr = root.GetChild("listAttr").asList;
			listCostItems = root.GetChild("listCostItems").asList;
			textCurLevel = root.GetChild("textCurLevel").asTextField;
			textNextLevel = root.GetChild("textNextLevel").asTextField;
			textMaxLevel = root.GetChild("textMaxLevel").asTextField;
			needLv = root.GetChild("needLv").asTextField;
			textMaxTip = root.GetChild("textMaxTip").asTextField;
		}
	}
}

/*
 * Binds two controllers and seven named children, a label, a button, a loader and four text
 * fields, of a FairyGUI component at construction.
 */
namespace FairyGUI
{
	public class MidSeasonMedalSkillView
	{
		public Controller ctType;
		public Controller ctState;
		public GLabel labCost;
		public GButton btnLearn;
		public GLoader loaderIcon;
		public GTextField txtSkillName;
		public GTextField txtDes;
		public GTextField txtCondition;
		public GTextField txtCost;

		public MidSeasonMedalSkillView(GComponent root)
		{
			ctType = root.GetController("ctType");
			ctState = root.GetController("ctState");
			// labCost and txtCost are two separate children; each field receives whatever child
			// carries its exact name.
			labCost = root.GetChild("labCost").asLabel;
			btnLearn = root.GetChild("btnLearn").asButton;
			loaderIcon = root.GetChild("loaderIcon").asLoader;
			txtSkillName = root.GetChild("txtSkillName").asTextField;
			txtDes = root.GetChild("txtDes").asTextField;
			txtCondition = root.GetChild("txtCondition").asTextField;
			txtCost = root.GetChild("txtCost").asTextField;
		}
	}
}

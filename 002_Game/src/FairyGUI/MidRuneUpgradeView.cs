/*
 * Binds one controller and nineteen named children of a FairyGUI component, including two groups,
 * four lists and eight text fields, into fields at construction.
 */
namespace FairyGUI
{
	public class MidRuneUpgradeView
	{
		/// <summary>
		/// isMax is a FairyGUI controller, not a flag; callers read or set its selected page rather
		/// than a boolean.
		/// </summary>
		public Controller isMax;
		public GComponent bg;
		public GComponent IconBefore;
		public GComponent IconAfter;
		public GComponent moneyCost;
		public GButton BtnUpgrade;
		public GGroup before;
		public GGroup after;
		public GList buffBefore;
		public GList buffAfter;
		public GList costList;
		public GList costList1;
		public GTextField name1;
		public GTextField name2;
		public GTextField text;
		public GTextField tip;
		public GTextField usetitle;
		public GTextField costtitle;
		public GTextField text1;
		public GTextField enough;

		public MidRuneUpgradeView(GComponent root)
		{
			isMax = root.GetController("isMax");
			bg = root.GetChild("bg").asCom;
			IconBefore = root.GetChild("IconBefore").asCom;
			IconAfter = root.GetChild("IconAfter").asCom;
			moneyCost = root.GetChild("moneyCost").asCom;
			BtnUpgrade = root.GetChild("BtnUpgrade").asButton;
			// before and after are GGroup references; in FairyGUI, hiding a group also hides the
			// children that belong to it.
			before = root.GetChild("before").asGroup;
			after = root.GetChild("after").asGroup;
			buffBefore = root.GetChild("buffBefore").asList;
			buffAfter = root.GetChild("buffAfter").asList;
			// costList and costList1 are separate lists; the lookup string, not the field name,
			// decides which child each field gets.
			costList = root.GetChild("costList").asList;
			costList1 = root.GetChild("costList1").asList;
			name1 = root.GetChild("name1").asTextField;
			name2 = root.GetChild("name2").asTextField;
			text = root.GetChild("text").asTextField;
			tip = root.GetChild("tip").asTextField;
			usetitle = root.GetChild("usetitle").asTextField;
			costtitle = root.GetChild("costtitle").asTextField;
			text1 = root.GetChild("text1").asTextField;
			enough = root.GetChild("enough").asTextField;
		}
	}
}

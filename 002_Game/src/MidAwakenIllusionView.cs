/*
 * Caches a controller and the named label, components, progress bar, buttons, group, list and
 * texts of a FairyGUI component as typed fields, set once in the constructor.
 */
using FairyGUI;

public class MidAwakenIllusionView
{
		public Controller cMax;
		public GLabel viewBg;
		public GComponent jiantou;
		public GProgressBar valueBar;
		public GComponent modelInfo;
		public GButton btnTips;
		public GButton yes;
		/// <summary>
		/// Bound with asGroup, so the child named CONTENT must be a group or this field stays null.
		/// </summary>
		public GGroup CONTENT;
		public GList proplist;
		public GTextField levelTitle;
		public GTextField needTitle;
		public GTextField awakenValue;

		public MidAwakenIllusionView(GComponent root)
		{
				cMax = root.GetController("cMax");
				viewBg = root.GetChild("viewBg").asLabel;
				jiantou = root.GetChild("jiantou").asCom;
				valueBar = root.GetChild("valueBar").asProgress;
				modelInfo = root.GetChild("modelInfo").asCom;
				btnTips = root.GetChild("btnTips").asButton;
				yes = root.GetChild("yes").asButton;
				CONTENT = root.GetChild("CONTENT").asGroup;
				proplist = root.GetChild("proplist").asList;
				levelTitle = root.GetChild("levelTitle").asTextField;
				needTitle = root.GetChild("needTitle").asTextField;
				awakenValue = root.GetChild("awakenValue").asTextField;
		}
}

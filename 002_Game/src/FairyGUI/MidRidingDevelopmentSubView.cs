/*
 * Binds one controller and fifteen named children of a FairyGUI component in its constructor: two
 * components, four buttons, a graph, two groups, two lists, a loader and three text fields.
 */
namespace FairyGUI
{
	public class MidRidingDevelopmentSubView
	{
		public Controller ctrlType;
		public GComponent comStars;
		public GComponent com_model;
		public GButton btnSetDefault;
		public GButton btnTraining;
		public GButton btnOpt;
		public GButton btnBuff;
		public GGraph modelTouch;
		public GGroup groupName;
		public GGroup groupAttr;
		public GList listItems;
		public GList listAttr;
		public GLoader loaderQuality;
		public GTextField textName;
		public GTextField textAttr;
		public GTextField textNoRiding;

		public MidRidingDevelopmentSubView(GComponent root)
		{
			ctrlType = root.GetController("ctrlType");
			comStars = root.GetChild("comStars").asCom;
			com_model = root.GetChild("com_model").asCom;
			btnSetDefault = root.GetChild("btnSetDefault").asButton;
			btnTraining = root.GetChild("btnTraining").asButton;
			btnOpt = root.GetChild("btnOpt").asButton;
			btnBuff = root.GetChild("btnBuff").asButton;
			// modelTouch is read through asGraph, so it is non-null only if the child named
			// modelTouch is a GGraph.
			modelTouch = root.GetChild("modelTouch").asGraph;
			// Groups are fetched by name like any other child; asGroup gives the GGroup itself,
			// not the objects it contains.
			groupName = root.GetChild("groupName").asGroup;
			groupAttr = root.GetChild("groupAttr").asGroup;
			listItems = root.GetChild("listItems").asList;
			listAttr = root.GetChild("listAttr").asList;
			loaderQuality = root.GetChild("loaderQuality").asLoader;
			textName = root.GetChild("textName").asTextField;
			textAttr = root.GetChild("textAttr").asTextField;
			textNoRiding = root.GetChild("textNoRiding").asTextField;
		}
	}
}

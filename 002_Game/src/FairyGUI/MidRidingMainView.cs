/*
 * Binds one controller, a background label, two nested components and a tab list from a FairyGUI
 * component at construction.
 */
namespace FairyGUI
{
	public class MidRidingMainView
	{
		public Controller ctPage;
		public GLabel comBg;
		public GComponent ridingDevelopmentSubView;
		public GComponent ridingBookSubView;
		public GList list_tab;

		public MidRidingMainView(GComponent root)
		{
			ctPage = root.GetController("ctPage");
			comBg = root.GetChild("comBg").asLabel;
			ridingDevelopmentSubView = root.GetChild("ridingDevelopmentSubView").asCom;
			ridingBookSubView = root.GetChild("ridingBookSubView").asCom;
			list_tab = root.GetChild("list_tab").asList;
		}
	}
}

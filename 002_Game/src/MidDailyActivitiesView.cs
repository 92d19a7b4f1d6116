/*
 * Binds the page controller, two sub-view components, two buttons, a tab list and a background
 * loader of a FairyGUI component.
 */
using FairyGUI;

public class MidDailyActivitiesView
{
	public Controller ctPage;
	/// <summary>
	/// asCom accepts any GComponent-derived child, including buttons and lists, so these fields are
	/// non-null for any such type.
	/// </summary>
	public GComponent DailyActivitySubView;
	public GComponent WeeklyActivitySubView;
	public GButton btnTip;
	public GButton btnClose;
	public GList list_Tab;
	public GLoader imgBg;
	public MidDailyActivitiesView(GComponent root)
	{
		ctPage = root.GetController("ctPage");
		DailyActivitySubView = root.GetChild("DailyActivitySubView").asCom;
		WeeklyActivitySubView = root.GetChild("WeeklyActivitySubView").asCom;
		btnTip = root.GetChild("btnTip").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		list_Tab = root.GetChild("list_Tab").asList;
		imgBg = root.GetChild("imgBg").asLoader;
	}
}

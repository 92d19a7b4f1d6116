/*
 * Binds three buttons, a component, two lists, a loader and two text fields from a FairyGUI
 * component.
 */
using FairyGUI;

public class MidDailyDetailView
{
	public GButton btnClose;
	public GButton btnLastDay;
	public GButton btnNextDay;
	/// <summary>
	/// labDesCom is cast with asCom, so it is a container component, not a text field, despite
	/// holding its text inside.
	/// </summary>
	public GComponent labDesCom;
	public GList list_Reward;
	public GList list_Reservation;
	public GLoader icon_Bg;
	public GTextField labDate;
	public GTextField labTip;
	public MidDailyDetailView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		btnLastDay = root.GetChild("btnLastDay").asButton;
		btnNextDay = root.GetChild("btnNextDay").asButton;
		labDesCom = root.GetChild("labDesCom").asCom;
		list_Reward = root.GetChild("list_Reward").asList;
		list_Reservation = root.GetChild("list_Reservation").asList;
		icon_Bg = root.GetChild("icon_Bg").asLoader;
		labDate = root.GetChild("labDate").asTextField;
		labTip = root.GetChild("labTip").asTextField;
	}
}

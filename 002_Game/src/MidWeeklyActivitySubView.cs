/*
 * Caches controller ctWeek, a button and three lists from the given root once, so the caller fills
 * each list without repeating the name lookup.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWeeklyActivitySubView
{
	public Controller ctWeek;
	public GButton btnWeekly;
	public GList list_Date;
	public GList list_ActivityMorning;
	public GList list_ActivityAfternoon;
	public MidWeeklyActivitySubView( GComponent root)
	{
		ctWeek = root.GetController("ctWeek");
		btnWeekly = root.GetChild("btnWeekly").asButton;
		list_Date = root.GetChild("list_Date").asList;
		list_ActivityMorning = root.GetChild("list_ActivityMorning").asList;
		list_ActivityAfternoon = root.GetChild("list_ActivityAfternoon").asList;
	}
}

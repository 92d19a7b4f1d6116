/*
 * Gathers three controllers, four tab buttons, six content components and one group from a
 * FairyGUI root by name, once, in the constructor. Other code switches between panels through the
 * controllers and these references. No state beyond the references is kept.
 */
using FairyGUI;

/// <summary>
/// MidMainTaskView
/// </summary>
public class MidMainTaskView
{
	/// <summary>
	/// All three controllers are read from the root's controllers, not from its children.
	/// </summary>
	public Controller ctType;
	public Controller ctHide;
	public Controller cActivity;
	/// <summary>
	/// The four tab buttons are separate fields. Nothing here links a tab to a content component;
	/// any such link comes from the controllers or from code elsewhere.
	/// </summary>
	public GButton tabTask;
	public GButton tabTeam;
	public GButton tabMonster;
	public GButton tabGuildDup;
	/// <summary>
	/// Six content components are typed only as GComponent, so their inner children must be looked
	/// up from each of them.
	/// </summary>
	public GComponent objTaskInfo;
	public GComponent objTeamInfo;
	public GComponent objMonster;
	public GComponent objSeasonDungeon;
	public GComponent objChallengerTeam;
	public GComponent objChampionTeam;
	public GGroup MAIN;
	public MidMainTaskView(GComponent root)
	{
		ctType = root.GetController("ctType");
		ctHide = root.GetController("ctHide");
		cActivity = root.GetController("cActivity");
		tabTask = root.GetChild("tabTask").asButton;
		tabTeam = root.GetChild("tabTeam").asButton;
		tabMonster = root.GetChild("tabMonster").asButton;
		tabGuildDup = root.GetChild("tabGuildDup").asButton;
		objTaskInfo = root.GetChild("objTaskInfo").asCom;
		objTeamInfo = root.GetChild("objTeamInfo").asCom;
		objMonster = root.GetChild("objMonster").asCom;
		objSeasonDungeon = root.GetChild("objSeasonDungeon").asCom;
		objChallengerTeam = root.GetChild("objChallengerTeam").asCom;
		objChampionTeam = root.GetChild("objChampionTeam").asCom;
		MAIN = root.GetChild("MAIN").asGroup;
	}
}

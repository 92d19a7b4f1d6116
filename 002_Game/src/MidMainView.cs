/*
 * Resolves the main screen's widgets from a FairyGUI root: two controllers plus many named
 * children. Each child is cast to the type the screen code expects, such as button, label,
 * component, progress bar, graph, group, list or text field. Every lookup happens once, in the
 * constructor, and reads only the root. The public fields therefore stay bound to those instances
 * for the life of the object, and the assignment order carries no dependency. Several fields have
 * a type that differs from what their prefix suggests, so callers must use the members of the
 * declared type.
 */
using FairyGUI;

/// <summary>
/// MidMainView
/// </summary>
public class MidMainView
{
	/// <summary>
	/// Both controllers come from GetController on the root, not from GetChild.
	/// </summary>
	public Controller ctSkillMenu;
	public Controller cObMod;
	/// <summary>
	/// objJoyStick and objJoyStick2 are both cast with asButton, so their button members and events
	/// are available to callers.
	/// </summary>
	public GButton objJoyStick;
	public GProgressBar barExp;
	public GComponent objTopRightMenu;
	public GComponent objSkillPad;
	public GButton objRightItem;
	public GButton btnTaskDinner;
	public GButton btnTarget;
	public GComponent textEff;
	/// <summary>
	/// btnPetState is looked up with asCom and kept as a GComponent, so button-only members are not
	/// reachable through this field despite the prefix.
	/// </summary>
	public GComponent btnPetState;
	public GComponent objTransformBar;
	public GComponent objFlyBar;
	public GButton btnCallBoss;
	public GButton btnHurtRank;
	public GComponent objTask;
	public GComponent objRoleInfo;
	public GComponent comCallBossTime;
	/// <summary>
	/// btnMask is stored as a GLabel, not a GButton.
	/// </summary>
	public GLabel btnMask;
	public GComponent teamHurtInfo;
	public GLabel labTime;
	public GComponent eventList;
	public GComponent objRoundTask;
	public GComponent objGuildDupMenu;
	public GComponent objTerriWarMenu;
	public GButton btnChallengerStage;
	public GButton btnChallengerSafe;
	public GButton btnChallengerRank;
	public GButton btnChampionStage;
	/// <summary>
	/// ReliveMask and imgStopAutoRelive are cast with asLabel, so each is a GLabel here, not an
	/// image or a button.
	/// </summary>
	public GLabel ReliveMask;
	public GButton objJoyStick2;
	public GButton btnRelive;
	public GLabel imgStopAutoRelive;
	public GButton btnStopAutoRelive;
	/// <summary>
	/// objMiniMap is declared as a GLabel, so map content inside it has to be reached through its
	/// own children.
	/// </summary>
	public GLabel objMiniMap;
	public GButton objRightMenu;
	public GComponent objChat;
	public GComponent comSelectTarget;
	public GComponent objDungeonBtns;
	public GComponent objChampionInfo;
	public GLabel labTime2;
	public GButton btnPhoto;
	/// <summary>
	/// flyEffectParent is a GGraph, a plain shape or placeholder object, not a component with
	/// children of its own.
	/// </summary>
	public GGraph flyEffectParent;
	/// <summary>
	/// TopGroup and groupPhotoHide are GGroup layout groupings over other children of the same
	/// root.
	/// </summary>
	public GGroup TopGroup;
	public GGroup groupPhotoHide;
	public GList listInteractiveNpc;
	public GTextField bigTips;
	public GTextField bigTips2;
	public GTextField txtWatermark;
	public MidMainView(GComponent root)
	{
		ctSkillMenu = root.GetController("ctSkillMenu");
		cObMod = root.GetController("cObMod");
		objJoyStick = root.GetChild("objJoyStick").asButton;
		// asProgress converts the child to GProgressBar, matching the type of barExp.
		barExp = root.GetChild("barExp").asProgress;
		objTopRightMenu = root.GetChild("objTopRightMenu").asCom;
		objSkillPad = root.GetChild("objSkillPad").asCom;
		objRightItem = root.GetChild("objRightItem").asButton;
		btnTaskDinner = root.GetChild("btnTaskDinner").asButton;
		btnTarget = root.GetChild("btnTarget").asButton;
		textEff = root.GetChild("textEff").asCom;
		btnPetState = root.GetChild("btnPetState").asCom;
		objTransformBar = root.GetChild("objTransformBar").asCom;
		objFlyBar = root.GetChild("objFlyBar").asCom;
		btnCallBoss = root.GetChild("btnCallBoss").asButton;
		btnHurtRank = root.GetChild("btnHurtRank").asButton;
		objTask = root.GetChild("objTask").asCom;
		objRoleInfo = root.GetChild("objRoleInfo").asCom;
		comCallBossTime = root.GetChild("comCallBossTime").asCom;
		btnMask = root.GetChild("btnMask").asLabel;
		teamHurtInfo = root.GetChild("teamHurtInfo").asCom;
		labTime = root.GetChild("labTime").asLabel;
		eventList = root.GetChild("eventList").asCom;
		objRoundTask = root.GetChild("objRoundTask").asCom;
		objGuildDupMenu = root.GetChild("objGuildDupMenu").asCom;
		objTerriWarMenu = root.GetChild("objTerriWarMenu").asCom;
		btnChallengerStage = root.GetChild("btnChallengerStage").asButton;
		btnChallengerSafe = root.GetChild("btnChallengerSafe").asButton;
		btnChallengerRank = root.GetChild("btnChallengerRank").asButton;
		btnChampionStage = root.GetChild("btnChampionStage").asButton;
		ReliveMask = root.GetChild("ReliveMask").asLabel;
		objJoyStick2 = root.GetChild("objJoyStick2").asButton;
		btnRelive = root.GetChild("btnRelive").asButton;
		imgStopAutoRelive = root.GetChild("imgStopAutoRelive").asLabel;
		btnStopAutoRelive = root.GetChild("btnStopAutoRelive").asButton;
		objMiniMap = root.GetChild("objMiniMap").asLabel;
		objRightMenu = root.GetChild("objRightMenu").asButton;
		objChat = root.GetChild("objChat").asCom;
		comSelectTarget = root.GetChild("comSelectTarget").asCom;
		objDungeonBtns = root.GetChild("objDungeonBtns").asCom;
		objChampionInfo = root.GetChild("objChampionInfo").asCom;
		labTime2 = root.GetChild("labTime2").asLabel;
		btnPhoto = root.GetChild("btnPhoto").asButton;
		flyEffectParent = root.GetChild("flyEffectParent").asGraph;
		TopGroup = root.GetChild("TopGroup").asGroup;
		groupPhotoHide = root.GetChild("groupPhotoHide").asGroup;
		listInteractiveNpc = root.GetChild("listInteractiveNpc").asList;
		bigTips = root.GetChild("bigTips").asTextField;
		bigTips2 = root.GetChild("bigTips2").asTextField;
		txtWatermark = root.GetChild("txtWatermark").asTextField;
	}
}

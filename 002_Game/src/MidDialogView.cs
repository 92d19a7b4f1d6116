/*
 * Resolves one controller and fourteen named children of a FairyGUI component into typed public
 * fields when built. The two groups and two rich text fields come in parallel pairs, and callers
 * pick which pair to fill.
 */
using FairyGUI;

public class MidDialogView
{
	public Controller ctShowReward;
	public GButton btnSkip;
	public GButton btnQuit;
	public GComponent modelNpc;
	public GComponent modelPlayer;
	/// <summary>
	/// btnMask is a GGraph, so it has no button state, and clicks on it must come through GObject
	/// events.
	/// </summary>
	public GGraph btnMask;
	public GGroup talkGroup;
	/// <summary>
	/// Hiding a GGroup also hides the objects it groups, so talkGroup and talkGroup2 can switch
	/// whole sets of children at once.
	/// </summary>
	public GGroup talkGroup2;
	public GGroup panelGroup;
	public GList listCmds;
	public GList listReward;
	/// <summary>
	/// asRichTextField succeeds only for a GRichTextField; a plain GTextField child named
	/// "talkContent" would leave this field null.
	/// </summary>
	public GRichTextField talkContent;
	public GRichTextField talkContent2;
	public GTextField txtName;
	public GTextField txtName1;
	public MidDialogView(GComponent root)
	{
		ctShowReward = root.GetController("ctShowReward");
		btnSkip = root.GetChild("btnSkip").asButton;
		btnQuit = root.GetChild("btnQuit").asButton;
		modelNpc = root.GetChild("modelNpc").asCom;
		modelPlayer = root.GetChild("modelPlayer").asCom;
		btnMask = root.GetChild("btnMask").asGraph;
		talkGroup = root.GetChild("talkGroup").asGroup;
		talkGroup2 = root.GetChild("talkGroup2").asGroup;
		panelGroup = root.GetChild("panelGroup").asGroup;
		listCmds = root.GetChild("listCmds").asList;
		listReward = root.GetChild("listReward").asList;
		talkContent = root.GetChild("talkContent").asRichTextField;
		talkContent2 = root.GetChild("talkContent2").asRichTextField;
		txtName = root.GetChild("txtName").asTextField;
		txtName1 = root.GetChild("txtName1").asTextField;
	}
}

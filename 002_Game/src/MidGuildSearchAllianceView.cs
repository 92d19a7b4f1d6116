/*
 * Binds an alliance search view, each part fetched by name: a ctResult controller, the viewBg and
 * guildItem labels, find and back buttons, the labTishi text and an id input.
 */
using FairyGUI;

public class MidGuildSearchAllianceView
{
	public Controller ctResult;
	public GLabel viewBg;
	public GButton btnFind;
	public GButton btnBack;
	public GLabel guildItem;
	public GTextField labTishi;
	public GTextInput inputFindId;

	
	public MidGuildSearchAllianceView(GComponent root)
	{
		ctResult = root.GetController("ctResult");
		viewBg = root.GetChild("viewBg").asLabel;
		btnFind = root.GetChild("btnFind").asButton;
		btnBack = root.GetChild("btnBack").asButton;
		guildItem = root.GetChild("guildItem").asLabel;
		labTishi = root.GetChild("labTishi").asTextField;
		inputFindId = root.GetChild("inputFindId").asTextInput;
	}
}

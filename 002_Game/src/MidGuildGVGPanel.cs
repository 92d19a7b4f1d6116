/*
 * Binds a GVG panel's hasResult controller, its background, two page components, a combo box and a
 * close button from root.
 */
using FairyGUI;

public class MidGuildGVGPanel
{
	public Controller hasResult;
	public GComponent BG;
	public GComponent GuildGVGPreparePage;
	public GComponent GuildGVGFightPage;
	/// <summary>
	/// Cast with asComboBox, so the child must be a GComboBox or the field is null.
	/// </summary>
	public GComboBox StrongholdComboBox;
	public GButton btnClose;

	
	public MidGuildGVGPanel(GComponent root)
	{
		hasResult = root.GetController("hasResult");
		BG = root.GetChild("BG").asCom;
		GuildGVGPreparePage = root.GetChild("GuildGVGPreparePage").asCom;
		GuildGVGFightPage = root.GetChild("GuildGVGFightPage").asCom;
		StrongholdComboBox = root.GetChild("StrongholdComboBox").asComboBox;
		btnClose = root.GetChild("btnClose").asButton;
	}
}

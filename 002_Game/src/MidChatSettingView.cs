using FairyGUI;

/// <summary>
/// Binds the children ChatSettingView reads, by their names in its FairyGUI component.
/// </summary>
public class MidChatSettingView
{
	public GButton btnClose;
	public GButton checkLevel;
	public GComponent numControl;
	public GList listBtns;
	public MidChatSettingView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		checkLevel = root.GetChild("checkLevel").asButton;
		numControl = root.GetChild("numControl").asCom;
		listBtns = root.GetChild("listBtns").asList;
	}
}

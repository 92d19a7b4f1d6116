/*
 * Binds two controllers and the chat children in the constructor. GetController returns null
 * without throwing when a name is absent, whereas a missing child throws when its cast is read.
 */
using FairyGUI;

/// <summary>
/// Binds the children ChatView reads, by their names in its FairyGUI component.
/// </summary>
public class MidChatView
{
	public Controller cShow;
	public Controller cChannel;
	public GList listChat;
	public GTextInput inputChat;
	public GButton btnSend;
	public GButton btnFace;
	public GButton btnClose;
	public GButton btnSkin;
	public GButton btnSetting;
	public GButton btnFilter;
	public MidChatView(GComponent root)
	{
		// cShow and cChannel are controllers of root itself, not children, so they are fetched
		// with GetController.
		cShow = root.GetController("cShow");
		cChannel = root.GetController("cChannel");
		listChat = root.GetChild("listChat").asList;
		inputChat = root.GetChild("inputChat").asTextInput;
		btnSend = root.GetChild("btnSend").asButton;
		btnFace = root.GetChild("btnFace").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		btnSkin = root.GetChild("btnSkin").asButton;
		btnSetting = root.GetChild("btnSetting").asButton;
		btnFilter = root.GetChild("btnFilter").asButton;
	}
}

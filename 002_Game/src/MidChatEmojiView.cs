using FairyGUI;

/// <summary>
/// Binds the children CtrlChatEmojiView reads, by their names in its FairyGUI component.
/// </summary>
public class MidChatEmojiView
{
	public GButton btnClose;
	public GList listEmoji;
	public MidChatEmojiView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		listEmoji = root.GetChild("listEmoji").asList;
	}
}

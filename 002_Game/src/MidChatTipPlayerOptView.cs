using FairyGUI;

/// <summary>
/// Binds the children ChatTipPlayerOptView reads, by their names in its FairyGUI component.
/// </summary>
public class MidChatTipPlayerOptView
{
	public GButton btnClose;
	public GButton btnBlack;
	public MidChatTipPlayerOptView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		btnBlack = root.GetChild("btnBlack").asButton;
	}
}

/*
 * The constructor binds each named child into a public field, once. A renamed child makes the
 * constructor throw, and a child of the wrong type leaves its field null.
 */
using FairyGUI;

/// <summary>
/// Binds the children ChatTipPlayerView reads, by their names in its FairyGUI component.
/// </summary>
public class MidChatTipPlayerView
{
	public GButton btnClose;
	public GComponent objPlayer;
	public GImage imgListBg;
	public GList listBtns;
	public GLoader iconJob;
	public GTextField txtName;
	public GTextField txtFamily;
	public GTextField txtLevel;
	public GTextField txtScore;
	public MidChatTipPlayerView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		// objPlayer is taken as a plain GComponent, so any component child satisfies the cast.
		objPlayer = root.GetChild("objPlayer").asCom;
		imgListBg = root.GetChild("imgListBg").asImage;
		listBtns = root.GetChild("listBtns").asList;
		iconJob = root.GetChild("iconJob").asLoader;
		txtName = root.GetChild("txtName").asTextField;
		txtFamily = root.GetChild("txtFamily").asTextField;
		txtLevel = root.GetChild("txtLevel").asTextField;
		txtScore = root.GetChild("txtScore").asTextField;
	}
}

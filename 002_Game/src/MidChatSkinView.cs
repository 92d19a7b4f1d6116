using FairyGUI;

/// <summary>
/// Binds the children ChatSkinView reads, by their names in its FairyGUI component.
/// </summary>
public class MidChatSkinView
{
	public Controller ctType;
	public GLabel viewBg;
	public GList listObjs;
	public GLoader imgCurrent;
	public GLoader imgCurrent_ext;
	public GLoader decoration;
	public MidChatSkinView(GComponent root)
	{
		ctType = root.GetController("ctType");
		viewBg = root.GetChild("viewBg").asLabel;
		listObjs = root.GetChild("listObjs").asList;
		imgCurrent = root.GetChild("imgCurrent").asLoader;
		imgCurrent_ext = root.GetChild("imgCurrent_ext").asLoader;
		decoration = root.GetChild("decoration").asLoader;
	}
}

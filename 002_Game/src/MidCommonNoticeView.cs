using FairyGUI;

/// <summary>
/// Binds the children CommonNoticeView reads, by their names in its FairyGUI component.
/// </summary>
public class MidCommonNoticeView
{
	public GLabel labTitle;
	public GList listNoticeTab;
	public GTextField content;
	public MidCommonNoticeView(GComponent root)
	{
		labTitle = root.GetChild("labTitle").asLabel;
		listNoticeTab = root.GetChild("listNoticeTab").asList;
		content = root.GetChild("content").asTextField;
	}
}

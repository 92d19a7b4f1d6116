using FairyGUI;

/// <summary>
/// Binds the children CommonTipsView reads, by their names in its FairyGUI component.
/// </summary>
public class MidCommonTipsView
{
	public GList list;
	public GTextField desc;
	public GTextField title;
	public MidCommonTipsView(GComponent root)
	{
		list = root.GetChild("list").asList;
		desc = root.GetChild("desc").asTextField;
		title = root.GetChild("title").asTextField;
	}
}

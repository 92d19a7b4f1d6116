using FairyGUI;

/// <summary>
/// Binds the children ChatFilterView reads, by their names in its FairyGUI component.
/// </summary>
public class MidChatFilterView
{
	public GLabel viewBg;
	public GList listType;
	public GList listMap;
	public MidChatFilterView(GComponent root)
	{
		viewBg = root.GetChild("viewBg").asLabel;
		listType = root.GetChild("listType").asList;
		listMap = root.GetChild("listMap").asList;
	}
}

/*
 * Looks up a background label and a list by name on the root and keeps them as typed fields.
 */
using FairyGUI;

/// <summary>
/// MidMapGotoListView
/// </summary>
public class MidMapGotoListView
{
	public GLabel bgView;
	public GList list;
	public MidMapGotoListView(GComponent root)
	{
		bgView = root.GetChild("bgView").asLabel;
		list = root.GetChild("list").asList;
	}
}

/*
 * Holds a single list found by the name list on the root.
 */
using FairyGUI;

/// <summary>
/// MidOrnamentSelEquipView
/// </summary>
public class MidOrnamentSelEquipView
{
	public GList list;
	public MidOrnamentSelEquipView(GComponent root)
	{
		list = root.GetChild("list").asList;
	}
}

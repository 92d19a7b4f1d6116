/*
 * Holds a single list, btnList, looked up by name on the root in the constructor.
 */
using FairyGUI;

/// <summary>
/// MidMapSharePosView
/// </summary>
public class MidMapSharePosView
{
	public GList btnList;
	public MidMapSharePosView(GComponent root)
	{
		btnList = root.GetChild("btnList").asList;
	}
}

/*
 * Exposes the single listView list found under root by name.
 */
using FairyGUI;

public class MidLibraActAddUpSubView
{
	public GList listView;

	
	public MidLibraActAddUpSubView(GComponent root)
	{
		listView = root.GetChild("listView").asList;
	}
}

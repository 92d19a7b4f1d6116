/*
 * Binds the effect graph and gift list of a FairyGUI component.
 */
using FairyGUI;

public class MidDailyGiftView
{
	public GGraph modelEff;
	public GList listGift;
	public MidDailyGiftView(GComponent root)
	{
		modelEff = root.GetChild("modelEff").asGraph;
		listGift = root.GetChild("listGift").asList;
	}
}

/*
 * Looks up three children of the root component by name, a background label, a money bar component
 * and an item list, and keeps them as typed fields.
 */
using FairyGUI;

/// <summary>
/// MidLuckyBingoShopView
/// </summary>
public class MidLuckyBingoShopView
{
	public GLabel viewBg;
	public GComponent comMoneyBar;
	public GList listItems;
	public MidLuckyBingoShopView(GComponent root)
	{
		viewBg = root.GetChild("viewBg").asLabel;
		comMoneyBar = root.GetChild("comMoneyBar").asCom;
		listItems = root.GetChild("listItems").asList;
	}
}

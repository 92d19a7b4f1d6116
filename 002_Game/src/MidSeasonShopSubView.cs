using FairyGUI;

/// <summary>
/// Binds the children SeasonShopSubView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSeasonShopSubView
{
	public Controller ctShopType;
	public GButton tabSupply;
	public GButton tabChallenger;
	public GComponent labMoneyBar;
	public GList goodsList;
	public MidSeasonShopSubView(GComponent root)
	{
		ctShopType = root.GetController("ctShopType");
		tabSupply = root.GetChild("tabSupply").asButton;
		tabChallenger = root.GetChild("tabChallenger").asButton;
		labMoneyBar = root.GetChild("labMoneyBar").asCom;
		goodsList = root.GetChild("goodsList").asList;
	}
}

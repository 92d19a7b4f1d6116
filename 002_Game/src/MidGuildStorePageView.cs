/*
 * Uses the same store layout as the store page, with a moneyBar component and viewBg label in
 * place of the close button. Every field is fetched once from root.
 */
using FairyGUI;

public class MidGuildStorePageView
{
	public Controller StoreIndex;
	public GComponent moneyBar;
	public GLabel viewBg;
	public GButton btnTag_1;
	public GButton btnTag_2;
	public GButton btnTag_3;
	public GList GoodsItemList;

	
	public MidGuildStorePageView(GComponent root)
	{
		StoreIndex = root.GetController("StoreIndex");
		moneyBar = root.GetChild("moneyBar").asCom;
		viewBg = root.GetChild("viewBg").asLabel;
		btnTag_1 = root.GetChild("btnTag_1").asButton;
		btnTag_2 = root.GetChild("btnTag_2").asButton;
		btnTag_3 = root.GetChild("btnTag_3").asButton;
		GoodsItemList = root.GetChild("GoodsItemList").asList;
	}
}

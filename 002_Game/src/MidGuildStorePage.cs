/*
 * Binds a guild store page's StoreIndex controller, three tag buttons, a close button and a goods
 * list from root by name.
 */
using FairyGUI;

public class MidGuildStorePage
{
	public Controller StoreIndex;
	public GButton btnTag_1;
	public GButton btnTag_2;
	public GButton btnTag_3;
	public GButton BtnClose;
	public GList GoodsItemList;

	
	public MidGuildStorePage(GComponent root)
	{
		StoreIndex = root.GetController("StoreIndex");
		btnTag_1 = root.GetChild("btnTag_1").asButton;
		btnTag_2 = root.GetChild("btnTag_2").asButton;
		btnTag_3 = root.GetChild("btnTag_3").asButton;
		// Child names are compared as exact strings, so "BtnClose" must match the component's name
		// including case.
		BtnClose = root.GetChild("BtnClose").asButton;
		GoodsItemList = root.GetChild("GoodsItemList").asList;
	}
}

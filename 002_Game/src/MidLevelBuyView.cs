/*
 * Binds a level purchase view's close and price buttons, numControl component, reward and pass
 * lists and buy-level text from root, all by name.
 */
using FairyGUI;

public class MidLevelBuyView
{
	public GButton btnClose;
	public GComponent numControl;
	public GButton btnPrice;
	public GList ListReward;
	public GList ListPass;
	public GTextField textBuyLevel;

	
	public MidLevelBuyView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		numControl = root.GetChild("numControl").asCom;
		btnPrice = root.GetChild("btnPrice").asButton;
		ListReward = root.GetChild("ListReward").asList;
		ListPass = root.GetChild("ListPass").asList;
		textBuyLevel = root.GetChild("textBuyLevel").asTextField;
	}
}

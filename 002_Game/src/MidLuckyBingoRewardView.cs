/*
 * Binds a bingo reward view's cType controller, tranBingo transition, mask button, itemNum label,
 * two images, two lists and a background loader.
 */
using FairyGUI;

public class MidLuckyBingoRewardView
{
	public Controller cType;
	public Transition tranBingo;
	public GButton btnMask;
	public GLabel itemNum;
	public GImage imgTitle;
	/// <summary>
	/// textBingoReward is bound with asImage, so it must be a GImage child, not a text field.
	/// </summary>
	public GImage textBingoReward;
	public GList listItem;
	public GList listRewards;
	public GLoader imgBg;

	
	public MidLuckyBingoRewardView(GComponent root)
	{
		cType = root.GetController("cType");
		tranBingo = root.GetTransition("tranBingo");
		btnMask = root.GetChild("btnMask").asButton;
		itemNum = root.GetChild("itemNum").asLabel;
		imgTitle = root.GetChild("imgTitle").asImage;
		textBingoReward = root.GetChild("textBingoReward").asImage;
		listItem = root.GetChild("listItem").asList;
		listRewards = root.GetChild("listRewards").asList;
		imgBg = root.GetChild("imgBg").asLoader;
	}
}

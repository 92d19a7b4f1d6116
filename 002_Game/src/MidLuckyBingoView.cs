/*
 * Wraps a FairyGUI root component: the constructor looks up each named child or controller once,
 * converts it to its widget type and stores it in a public field. Other code then reaches the
 * widgets through those fields to hook up events and fill in content. The class keeps no state
 * beyond these references and has no other methods. Every lookup reads only the root, so the
 * fields do not depend on one another. Each string must match a child name in the root exactly.
 */
using FairyGUI;

/// <summary>
/// MidLuckyBingoView
/// </summary>
public class MidLuckyBingoView
{
	public GButton help;
	public GComponent moneybar;
	public GButton btnClose;
	/// <summary>
	/// The twelve award slots are separate button fields, not a list. Names from ten onward keep
	/// the leading zero (awardItem010 to awardItem012), and the lookup strings must match that
	/// spelling.
	/// </summary>
	public GButton awardItem01;
	public GButton awardItem02;
	public GButton awardItem03;
	public GButton awardItem04;
	public GButton awardItem05;
	public GButton awardItem06;
	public GButton awardItem07;
	public GButton awardItem08;
	public GButton awardItem09;
	public GButton awardItem010;
	public GButton awardItem011;
	public GButton awardItem012;
	public GButton btnSkip;
	public GButton btnAutoBuy;
	public GButton btnShop;
	/// <summary>
	/// The cost labels pair by suffix with the buttons declared next to them: itemCost_1 with one,
	/// and itemCost_10 with ten.
	/// </summary>
	public GLabel itemCost_1;
	public GButton one;
	public GLabel itemCost_10;
	public GButton ten;
	public GList bingoItemList;
	public GLoader imgBg;
	public GTextField textTime;
	public GTextField textRank;
	public GTextField textRank_1;
	/// <summary>
	/// textTips_3 to textTips_6 come before textTips_1 and textTips_2. Each is found by name, so
	/// this order has no effect.
	/// </summary>
	public GTextField textTips_3;
	public GTextField textTips_4;
	public GTextField textTips_5;
	public GTextField textTips_6;
	public GTextField textTips_1;
	public GTextField textTips_2;
	/// <summary>
	/// The assignments follow the field order, but none reads another field, so they could be
	/// reordered without any change in behaviour.
	/// </summary>
	public MidLuckyBingoView(GComponent root)
	{
		help = root.GetChild("help").asButton;
		moneybar = root.GetChild("moneybar").asCom;
		btnClose = root.GetChild("btnClose").asButton;
		awardItem01 = root.GetChild("awardItem01").asButton;
		awardItem02 = root.GetChild("awardItem02").asButton;
		awardItem03 = root.GetChild("awardItem03").asButton;
		awardItem04 = root.GetChild("awardItem04").asButton;
		awardItem05 = root.GetChild("awardItem05").asButton;
		awardItem06 = root.GetChild("awardItem06").asButton;
		awardItem07 = root.GetChild("awardItem07").asButton;
		awardItem08 = root.GetChild("awardItem08").asButton;
		awardItem09 = root.GetChild("awardItem09").asButton;
		awardItem010 = root.GetChild("awardItem010").asButton;
		awardItem011 = root.GetChild("awardItem011").asButton;
		awardItem012 = root.GetChild("awardItem012").asButton;
		btnSkip = root.GetChild("btnSkip").asButton;
		btnAutoBuy = root.GetChild("btnAutoBuy").asButton;
		btnShop = root.GetChild("btnShop").asButton;
		itemCost_1 = root.GetChild("itemCost_1").asLabel;
		one = root.GetChild("one").asButton;
		itemCost_10 = root.GetChild("itemCost_10").asLabel;
		ten = root.GetChild("ten").asButton;
		bingoItemList = root.GetChild("bingoItemList").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		textTime = root.GetChild("textTime").asTextField;
		textRank = root.GetChild("textRank").asTextField;
		textRank_1 = root.GetChild("textRank_1").asTextField;
		textTips_3 = root.GetChild("textTips_3").asTextField;
		textTips_4 = root.GetChild("textTips_4").asTextField;
		textTips_5 = root.GetChild("textTips_5").asTextField;
		textTips_6 = root.GetChild("textTips_6").asTextField;
		textTips_1 = root.GetChild("textTips_1").asTextField;
		textTips_2 = root.GetChild("textTips_2").asTextField;
	}
}

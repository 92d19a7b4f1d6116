/*
 * Binds two controllers and fifteen children by name in the constructor. A child name absent from
 * the component throws from its cast, a child of another type yields null, and an absent
 * controller yields null.
 */
using FairyGUI;

/// <summary>
/// Binds the children SeasonPrivilegeView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSeasonPrivilegeView
{
	public Controller ctSeason;
	public Controller ctHasBuy;
	public GButton btnClose;
	public GButton btnBuy;
	public GButton btnLeft;
	public GButton btnRight;
	public GButton btnItem_1;
	public GButton btnItem_2;
	public GButton btnItem_3;
	public GButton btnItem_4;
	public GButton btnItem_5;
	public GGraph graphEff;
	public GList listReward;
	public GLoader imgBg;
	public GRichTextField richTextDes;
	public GTextField textReward;
	public GTextField txtSeason;
	public MidSeasonPrivilegeView(GComponent root)
	{
		ctSeason = root.GetController("ctSeason");
		ctHasBuy = root.GetController("ctHasBuy");
		btnClose = root.GetChild("btnClose").asButton;
		btnBuy = root.GetChild("btnBuy").asButton;
		btnLeft = root.GetChild("btnLeft").asButton;
		btnRight = root.GetChild("btnRight").asButton;
		// btnItem_1 to btnItem_5 are five separate named buttons, bound one by one.
		btnItem_1 = root.GetChild("btnItem_1").asButton;
		btnItem_2 = root.GetChild("btnItem_2").asButton;
		btnItem_3 = root.GetChild("btnItem_3").asButton;
		btnItem_4 = root.GetChild("btnItem_4").asButton;
		btnItem_5 = root.GetChild("btnItem_5").asButton;
		// graphEff is cast as a GGraph, so the child must be a graph object.
		graphEff = root.GetChild("graphEff").asGraph;
		listReward = root.GetChild("listReward").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		// richTextDes needs a rich text field; a plain text field would leave it null.
		richTextDes = root.GetChild("richTextDes").asRichTextField;
		textReward = root.GetChild("textReward").asTextField;
		txtSeason = root.GetChild("txtSeason").asTextField;
	}
}

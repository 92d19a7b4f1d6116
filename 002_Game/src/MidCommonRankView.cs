/*
 * Binds three controllers of root and eight children in the constructor. Absent controllers leave
 * their fields null, and a missing child throws when its cast is read.
 */
using FairyGUI;

/// <summary>
/// Binds the children CommonRankView reads, by their names in its FairyGUI component.
/// </summary>
public class MidCommonRankView
{
	public Controller cIsReward;
	public Controller cJobType;
	public Controller cUIType;
	public GButton btnTip;
	public GButton btnGoto;
	public GComboBox btnSelect;
	public GList listRank;
	public GList listAward;
	public GTextField textDamage;
	public GTextField textRank;
	public GTextField txtRankTitle;
	public MidCommonRankView(GComponent root)
	{
		cIsReward = root.GetController("cIsReward");
		cJobType = root.GetController("cJobType");
		cUIType = root.GetController("cUIType");
		btnTip = root.GetChild("btnTip").asButton;
		btnGoto = root.GetChild("btnGoto").asButton;
		// btnSelect is a GComboBox, not a button, and is cast with asComboBox.
		btnSelect = root.GetChild("btnSelect").asComboBox;
		listRank = root.GetChild("listRank").asList;
		listAward = root.GetChild("listAward").asList;
		textDamage = root.GetChild("textDamage").asTextField;
		textRank = root.GetChild("textRank").asTextField;
		txtRankTitle = root.GetChild("txtRankTitle").asTextField;
	}
}

/*
 * Looks up each child once in the constructor by its exact name and casts it with FairyGUI's
 * as-properties into a public field. GetChild returns null for an unknown name, so the cast then
 * throws. A child of another type leaves the field null instead.
 */
using FairyGUI;

/// <summary>
/// Binds the children ChampionshipsView reads, by their names in its FairyGUI component.
/// </summary>
public class MidChampionshipsView
{
	public GButton btnEnter;
	public GButton btnRank;
	public GButton btnTips;
	public GButton btnWatch;
	public GLabel imgBg;
	public GList weekList;
	public GLoader imgBg2;
	public GTextField openTips2;
	public GTextField openTips;
	public GTextField txtDes;
	public GTextField serverTips;
	public GTextField countTimeText;
	public MidChampionshipsView(GComponent root)
	{
		btnEnter = root.GetChild("btnEnter").asButton;
		btnRank = root.GetChild("btnRank").asButton;
		btnTips = root.GetChild("btnTips").asButton;
		btnWatch = root.GetChild("btnWatch").asButton;
		// imgBg must be a label and imgBg2 a loader for these casts to yield non-null fields.
		imgBg = root.GetChild("imgBg").asLabel;
		weekList = root.GetChild("weekList").asList;
		imgBg2 = root.GetChild("imgBg2").asLoader;
		openTips2 = root.GetChild("openTips2").asTextField;
		openTips = root.GetChild("openTips").asTextField;
		txtDes = root.GetChild("txtDes").asTextField;
		serverTips = root.GetChild("serverTips").asTextField;
		countTimeText = root.GetChild("countTimeText").asTextField;
	}
}

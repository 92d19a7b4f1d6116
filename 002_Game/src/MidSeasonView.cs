/*
 * Binds one controller and nine children in the constructor by exact name. A missing child throws
 * and a mismatched type yields null.
 */
using FairyGUI;

/// <summary>
/// Binds the children SeasonView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSeasonView
{
	public Controller ctPage;
	public GButton btnClose;
	public GButton btnTip;
	public GButton btnAchieve;
	public GComponent pageSeason;
	public GComponent pageJieSuan;
	public GComponent pageShop;
	public GComponent pageMilitaryRank;
	public GList tabList;
	public GTextField txtSeaonName;
	public MidSeasonView(GComponent root)
	{
		ctPage = root.GetController("ctPage");
		btnClose = root.GetChild("btnClose").asButton;
		btnTip = root.GetChild("btnTip").asButton;
		btnAchieve = root.GetChild("btnAchieve").asButton;
		// The four page fields are plain components, so any component child fits.
		pageSeason = root.GetChild("pageSeason").asCom;
		pageJieSuan = root.GetChild("pageJieSuan").asCom;
		pageShop = root.GetChild("pageShop").asCom;
		pageMilitaryRank = root.GetChild("pageMilitaryRank").asCom;
		tabList = root.GetChild("tabList").asList;
		// txtSeaonName is looked up under that exact spelling.
		txtSeaonName = root.GetChild("txtSeaonName").asTextField;
	}
}

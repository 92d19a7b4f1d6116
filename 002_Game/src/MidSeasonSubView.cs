/*
 * Binds three controllers and fourteen children in the constructor. Controllers that are absent
 * give null fields. Children that are absent throw when their cast is read, and children of the
 * wrong type give null fields.
 */
using FairyGUI;

/// <summary>
/// Binds the children SeasonSubView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSeasonSubView
{
	public Controller ctStage;
	public Controller ctTerriOpen;
	public Controller ctShowTime;
	public GButton btnShowPreview;
	public GButton btnTerri;
	public GComponent comNormal;
	public GComponent comJieSuan;
	public GComponent comMatch;
	public GComponent comPublic;
	public GImage imgTipBg;
	public GList stageList;
	public GList listTerri;
	public GLoader imgBg;
	public GTextField txtStageDesc;
	public GTextField stageTitle;
	public GTextField txtMergeTip;
	public GTextField stageCountDown;
	public MidSeasonSubView(GComponent root)
	{
		// The three controllers belong to root and are fetched by name without throwing.
		ctStage = root.GetController("ctStage");
		ctTerriOpen = root.GetController("ctTerriOpen");
		ctShowTime = root.GetController("ctShowTime");
		btnShowPreview = root.GetChild("btnShowPreview").asButton;
		btnTerri = root.GetChild("btnTerri").asButton;
		// The four com fields are plain components, so any component child satisfies the cast.
		comNormal = root.GetChild("comNormal").asCom;
		comJieSuan = root.GetChild("comJieSuan").asCom;
		comMatch = root.GetChild("comMatch").asCom;
		comPublic = root.GetChild("comPublic").asCom;
		// imgTipBg must be a GImage, while imgBg below must be a loader.
		imgTipBg = root.GetChild("imgTipBg").asImage;
		stageList = root.GetChild("stageList").asList;
		listTerri = root.GetChild("listTerri").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		txtStageDesc = root.GetChild("txtStageDesc").asTextField;
		stageTitle = root.GetChild("stageTitle").asTextField;
		txtMergeTip = root.GetChild("txtMergeTip").asTextField;
		stageCountDown = root.GetChild("stageCountDown").asTextField;
	}
}

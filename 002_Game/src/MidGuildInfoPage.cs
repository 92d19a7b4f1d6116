/*
 * Wires a guild info page into typed fields: two controllers, four build buttons, sub-components,
 * a list, a background loader and many text fields, each found by child name in the constructor.
 * Nothing is cached beyond these references, so building a second instance over the same root
 * reads the same children again.
 */
using FairyGUI;

public class MidGuildInfoPage
{
	public Controller cBuild;
	public Controller ctGuildType;
	/// <summary>
	/// The four build buttons are separate fields, so code that treats them as a set must name each
	/// one.
	/// </summary>
	public GButton btnBuild1;
	public GButton btnBuild2;
	public GButton btnBuild3;
	public GButton btnBuild4;
	public GComponent viewFalg;
	public GLabel titleEdit;
	public GComponent viewTip;
	public GButton btnRename;
	public GList listBtn;
	public GLoader bg;
	public GTextField labGuildName;
	public GTextField labGuildId;
	public GTextField labLevel;
	public GTextField labMoney;
	public GTextField labLeaderName;
	public GTextField labMebCount;
	public GTextField labValue;
	/// <summary>
	/// labNotice is bound with asTextInput, so the child must be a GTextInput for this field to be
	/// non-null. It is the only editable input on this page.
	/// </summary>
	public GTextInput labNotice;
	public GTextField textNoticeLimitNum;
	public GTextField labRadianceOfKing;
	public GTextField labBuild;
	public GTextField labSeasonScore;
	public GTextField labRank;
	public GTextField txtSysTip;
	public GTextField txtSysTip2;

	
	public MidGuildInfoPage(GComponent root)
	{
		// Controllers are looked up before children. A missing controller leaves a null field, but
		// a missing child throws.
		cBuild = root.GetController("cBuild");
		ctGuildType = root.GetController("ctGuildType");
		btnBuild1 = root.GetChild("btnBuild1").asButton;
		btnBuild2 = root.GetChild("btnBuild2").asButton;
		btnBuild3 = root.GetChild("btnBuild3").asButton;
		btnBuild4 = root.GetChild("btnBuild4").asButton;
		viewFalg = root.GetChild("viewFalg").asCom;
		titleEdit = root.GetChild("titleEdit").asLabel;
		viewTip = root.GetChild("viewTip").asCom;
		btnRename = root.GetChild("btnRename").asButton;
		listBtn = root.GetChild("listBtn").asList;
		bg = root.GetChild("bg").asLoader;
		labGuildName = root.GetChild("labGuildName").asTextField;
		labGuildId = root.GetChild("labGuildId").asTextField;
		labLevel = root.GetChild("labLevel").asTextField;
		labMoney = root.GetChild("labMoney").asTextField;
		labLeaderName = root.GetChild("labLeaderName").asTextField;
		labMebCount = root.GetChild("labMebCount").asTextField;
		labValue = root.GetChild("labValue").asTextField;
		labNotice = root.GetChild("labNotice").asTextInput;
		textNoticeLimitNum = root.GetChild("textNoticeLimitNum").asTextField;
		labRadianceOfKing = root.GetChild("labRadianceOfKing").asTextField;
		labBuild = root.GetChild("labBuild").asTextField;
		labSeasonScore = root.GetChild("labSeasonScore").asTextField;
		labRank = root.GetChild("labRank").asTextField;
		txtSysTip = root.GetChild("txtSysTip").asTextField;
		txtSysTip2 = root.GetChild("txtSysTip2").asTextField;
	}
}

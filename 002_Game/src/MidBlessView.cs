/*
 * Gathers four controllers and many named children of a FairyGUI root into public fields during
 * construction. These include buttons, a progress bar, images, four icon loaders and both rich and
 * plain text fields. Nothing here sets up the controllers' pages or the text; this class only
 * finds the parts and casts them once.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidBlessView
{
	/// <summary>
	/// The four controllers come from GetController and are stored as found, so a name that does
	/// not exist leaves its field null instead of throwing.
	/// </summary>
	public FairyGUI.Controller cUi;
	public FairyGUI.Controller cBtnType;
	public FairyGUI.Controller cGetReward1;
	public FairyGUI.Controller cGetReward2;
	public FairyGUI.GButton btnMax;
	public FairyGUI.GButton btnTask;
	public FairyGUI.GProgressBar pro;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GButton btnGetBless;
	/// <summary>
	/// chkOpen is kept as a GButton, so any check state has to be read through the GButton API.
	/// </summary>
	public FairyGUI.GButton chkOpen;
	public FairyGUI.GImage red1;
	public FairyGUI.GImage red2;
	public FairyGUI.GLoader icon1;
	public FairyGUI.GLoader icon2;
	public FairyGUI.GLoader icon3;
	public FairyGUI.GLoader icon4;
	/// <summary>
	/// title1 and title2 are cast to GRichTextField, while title3 and title4 are plain GTextField.
	/// A child of the wrong text type yields null from its cast.
	/// </summary>
	public FairyGUI.GRichTextField title1;
	public FairyGUI.GRichTextField title2;
	public FairyGUI.GTextField TextDes;
	public FairyGUI.GTextField TextDes2;
	public FairyGUI.GTextField processText;
	public FairyGUI.GTextField expText;
	public FairyGUI.GTextField timeText1;
	public FairyGUI.GTextField timeText2;
	public FairyGUI.GTextField title3;
	public FairyGUI.GTextField title4;
	public FairyGUI.GTextField ExpRateText;
	public FairyGUI.GTextField lvRange;
	/// <summary>
	/// Every GetChild lookup must find its name or the constructor throws, so the fields set after
	/// a failed lookup are left unassigned.
	/// </summary>
	public MidBlessView(FairyGUI.GComponent root)
	{
		cUi = root.GetController("cUi");
		cBtnType = root.GetController("cBtnType");
		cGetReward1 = root.GetController("cGetReward1");
		cGetReward2 = root.GetController("cGetReward2");
		btnMax = root.GetChild("btnMax").asButton;
		btnTask = root.GetChild("btnTask").asButton;
		pro = root.GetChild("pro").asProgress;
		btnClose = root.GetChild("btnClose").asButton;
		btnGetBless = root.GetChild("btnGetBless").asButton;
		chkOpen = root.GetChild("chkOpen").asButton;
		red1 = root.GetChild("red1").asImage;
		red2 = root.GetChild("red2").asImage;
		icon1 = root.GetChild("icon1").asLoader;
		icon2 = root.GetChild("icon2").asLoader;
		icon3 = root.GetChild("icon3").asLoader;
		icon4 = root.GetChild("icon4").asLoader;
		title1 = root.GetChild("title1").asRichTextField;
		title2 = root.GetChild("title2").asRichTextField;
		TextDes = root.GetChild("TextDes").asTextField;
		TextDes2 = root.GetChild("TextDes2").asTextField;
		processText = root.GetChild("processText").asTextField;
		expText = root.GetChild("expText").asTextField;
		timeText1 = root.GetChild("timeText1").asTextField;
		timeText2 = root.GetChild("timeText2").asTextField;
		title3 = root.GetChild("title3").asTextField;
		title4 = root.GetChild("title4").asTextField;
		ExpRateText = root.GetChild("ExpRateText").asTextField;
		lvRange = root.GetChild("lvRange").asTextField;
	}
}

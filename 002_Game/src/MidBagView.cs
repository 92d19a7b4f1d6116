/*
 * Caches typed references to named parts of two FairyGUI components, so other code can reach them
 * without repeating name lookups. Each class takes an already created root GComponent and fills
 * every public field once in its constructor, in declaration order. Nothing here writes the fields
 * again, and the two classes do not refer to each other.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidBagScoreSubview
{
	public FairyGUI.GLabel labSeasonScore;
	public FairyGUI.GLabel labRank;
	public FairyGUI.GLabel labContribute;
	public FairyGUI.GLabel labHisContribute;
	public FairyGUI.GLabel labRadiance;
	public FairyGUI.GLabel labPVPScore;
	public FairyGUI.GLabel labPVPHisScore;
	public FairyGUI.GLabel labPVEScore;
	public FairyGUI.GLabel labPVEHisScore;
	/// <summary>
	/// Each field is found by child name and then cast. The root must hold a child with that exact
	/// name: a name that is not found makes the constructor throw when the cast is read, and a
	/// child of another type leaves the field null.
	/// </summary>
	public MidBagScoreSubview(FairyGUI.GComponent root)
	{
		labSeasonScore = root.GetChild("labSeasonScore").asLabel;
		labRank = root.GetChild("labRank").asLabel;
		labContribute = root.GetChild("labContribute").asLabel;
		labHisContribute = root.GetChild("labHisContribute").asLabel;
		labRadiance = root.GetChild("labRadiance").asLabel;
		labPVPScore = root.GetChild("labPVPScore").asLabel;
		labPVPHisScore = root.GetChild("labPVPHisScore").asLabel;
		labPVEScore = root.GetChild("labPVEScore").asLabel;
		labPVEHisScore = root.GetChild("labPVEHisScore").asLabel;
	}
}
public class MidBagView
{
	public FairyGUI.Controller ctPage;
	public FairyGUI.GComponent moneyBar;
	public FairyGUI.GLabel comBg;
	public FairyGUI.GComponent pageBag;
	public FairyGUI.GComponent pageAttr;
	public FairyGUI.GComponent objEquipInfo;
	public FairyGUI.GComponent pageScore;
	public FairyGUI.GComponent comStorageItem;
	public FairyGUI.GList list_tab;
	/// <summary>
	/// Looks up one controller and eight children of the root. The lookups are independent of each
	/// other, so their order only matters when one of them throws and the constructor stops part
	/// way.
	/// </summary>
	public MidBagView(FairyGUI.GComponent root)
	{
		// A controller is found by name through GetController, which is a separate lookup from
		// GetChild, and it is never cast.
		ctPage = root.GetController("ctPage");
		moneyBar = root.GetChild("moneyBar").asCom;
		comBg = root.GetChild("comBg").asLabel;
		pageBag = root.GetChild("pageBag").asCom;
		pageAttr = root.GetChild("pageAttr").asCom;
		objEquipInfo = root.GetChild("objEquipInfo").asCom;
		pageScore = root.GetChild("pageScore").asCom;
		comStorageItem = root.GetChild("comStorageItem").asCom;
		list_tab = root.GetChild("list_tab").asList;
	}
}

/*
 * Resolves four controllers and twenty-three named direct children of the given root in one
 * constructor pass and keeps them in public fields. The class holds no logic, so every update of
 * these elements is done by its caller.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTowerView
{
	public Controller cBattleScoreColor;
	public Controller cIsSimpleFinish;
	public Controller cIsFirstPass;
	public Controller cIsGreatFinish;
	public GLabel bg;
	public GButton btnStart;
	public GButton btnPositioning;
	public GLabel addaward1;
	public GLabel addaward2;
	public GLabel addaward3;
	public GButton btnQuick;
	public GLabel award1;
	public GLabel award2;
	public GLabel award3;
	public GButton btnLvupLimit;
	public GButton btnTips;
	public GGraph boxEffect;
	public GList TowerList;
	public GList TowerBglList;
	public GList TowerLevelList;
	public GList rewardList;
	public GList greatRewardList;
	public GLoader boxloader;
	public GTextField textLimitLevel;
	public GTextField textLevel;
	public GTextField textperfect;
	public GTextField textExpDes;
	public MidTowerView( GComponent root)
	{
		// All four controllers must be defined on the root itself, since GetController does not
		// search child components.
		cBattleScoreColor = root.GetController("cBattleScoreColor");
		cIsSimpleFinish = root.GetController("cIsSimpleFinish");
		cIsFirstPass = root.GetController("cIsFirstPass");
		cIsGreatFinish = root.GetController("cIsGreatFinish");
		bg = root.GetChild("bg").asLabel;
		btnStart = root.GetChild("btnStart").asButton;
		btnPositioning = root.GetChild("btnPositioning").asButton;
		// The addaward and award labels are fetched as numbered triples by fixed names. Showing a
		// different count of them needs new children and new fields, not a loop.
		addaward1 = root.GetChild("addaward1").asLabel;
		addaward2 = root.GetChild("addaward2").asLabel;
		addaward3 = root.GetChild("addaward3").asLabel;
		btnQuick = root.GetChild("btnQuick").asButton;
		award1 = root.GetChild("award1").asLabel;
		award2 = root.GetChild("award2").asLabel;
		award3 = root.GetChild("award3").asLabel;
		btnLvupLimit = root.GetChild("btnLvupLimit").asButton;
		btnTips = root.GetChild("btnTips").asButton;
		boxEffect = root.GetChild("boxEffect").asGraph;
		// Five separate lists are kept. Each is a distinct child, so items added to one do not
		// appear in the others.
		TowerList = root.GetChild("TowerList").asList;
		TowerBglList = root.GetChild("TowerBglList").asList;
		TowerLevelList = root.GetChild("TowerLevelList").asList;
		rewardList = root.GetChild("rewardList").asList;
		greatRewardList = root.GetChild("greatRewardList").asList;
		boxloader = root.GetChild("boxloader").asLoader;
		textLimitLevel = root.GetChild("textLimitLevel").asTextField;
		textLevel = root.GetChild("textLevel").asTextField;
		textperfect = root.GetChild("textperfect").asTextField;
		textExpDes = root.GetChild("textExpDes").asTextField;
	}
}

/*
 * Collects two controllers and eleven named children of the given root into public fields in one
 * constructor pass. The class keeps no other state and does no layout itself.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsRewardView
{
	public Controller ctType;
	public Controller ctFirstKill;
	public GButton btnMask;
	public GList listRewards;
	public GList listRewards2;
	public GList listRewards3;
	public GLoader imgBg;
	public GLoader imgTitle;
	public GTextField txtTitle;
	public GTextField txtRewardTimes;
	public GTextField txtDes;
	public GTextField txtTile1;
	public GTextField txtTile2;
	public MidTipsRewardView( GComponent root)
	{
		ctType = root.GetController("ctType");
		ctFirstKill = root.GetController("ctFirstKill");
		btnMask = root.GetChild("btnMask").asButton;
		// Three separate lists are looked up, each by its own exact name, and the caller decides
		// which of them to fill.
		listRewards = root.GetChild("listRewards").asList;
		listRewards2 = root.GetChild("listRewards2").asList;
		listRewards3 = root.GetChild("listRewards3").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		imgTitle = root.GetChild("imgTitle").asLoader;
		txtTitle = root.GetChild("txtTitle").asTextField;
		txtRewardTimes = root.GetChild("txtRewardTimes").asTextField;
		txtDes = root.GetChild("txtDes").asTextField;
		txtTile1 = root.GetChild("txtTile1").asTextField;
		txtTile2 = root.GetChild("txtTile2").asTextField;
	}
}

/*
 * Resolves one controller and six direct children of the given root once. It keeps them in public
 * fields for the caller to fill and wire up.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsMonsterRefreshView
{
	public Controller cMonsterType;
	public GButton btnCheck;
	public GButton btnGo;
	public GButton icon;
	public GButton btnClose;
	public GTextField txtName;
	public GTextField txtTime;
	public MidTipsMonsterRefreshView( GComponent root)
	{
		cMonsterType = root.GetController("cMonsterType");
		btnCheck = root.GetChild("btnCheck").asButton;
		btnGo = root.GetChild("btnGo").asButton;
		icon = root.GetChild("icon").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		txtName = root.GetChild("txtName").asTextField;
		txtTime = root.GetChild("txtTime").asTextField;
	}
}

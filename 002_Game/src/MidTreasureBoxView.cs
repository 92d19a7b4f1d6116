/*
 * Caches five buttons and components, a group, a loader and three text fields from the given root
 * in one constructor pass, exposing them as public fields.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTreasureBoxView
{
	public GButton btnClose;
	public GComponent boxTab1;
	public GComponent boxTab2;
	public GComponent selectBox;
	public GButton jumpBtn;
	public GGroup UnOpen;
	public GLoader loader_icon;
	public GTextField speedText;
	public GTextField tipsText;
	public GTextField descText;
	public MidTreasureBoxView( GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		boxTab1 = root.GetChild("boxTab1").asCom;
		boxTab2 = root.GetChild("boxTab2").asCom;
		selectBox = root.GetChild("selectBox").asCom;
		jumpBtn = root.GetChild("jumpBtn").asButton;
		// UnOpen is cast to GGroup, so it carries group settings such as visibility for its
		// members, not content of its own.
		UnOpen = root.GetChild("UnOpen").asGroup;
		loader_icon = root.GetChild("loader_icon").asLoader;
		speedText = root.GetChild("speedText").asTextField;
		tipsText = root.GetChild("tipsText").asTextField;
		descText = root.GetChild("descText").asTextField;
	}
}

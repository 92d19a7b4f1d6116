/*
 * Resolves one controller and six named direct children of the root once. It exposes them as
 * public fields for the caller to fill and wire to handlers.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTowerBoxLvUpView
{
	public Controller isMax;
	public GButton closeBtn;
	public GComponent currentBoxState;
	public GComponent nextBoxState;
	public GButton btnLvup;
	public GList costList;
	public GTextField title;
	public MidTowerBoxLvUpView( GComponent root)
	{
		isMax = root.GetController("isMax");
		closeBtn = root.GetChild("closeBtn").asButton;
		currentBoxState = root.GetChild("currentBoxState").asCom;
		nextBoxState = root.GetChild("nextBoxState").asCom;
		btnLvup = root.GetChild("btnLvup").asButton;
		costList = root.GetChild("costList").asList;
		title = root.GetChild("title").asTextField;
	}
}

/*
 * Caches one controller, a label and three buttons from the given root, each fetched once by name
 * when the view is constructed.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWardrobeLevelTipsView
{
	public Controller cIsHighestLevel;
	public GLabel bgview;
	public GButton item1;
	public GButton item2;
	public GButton btnLevelUp;
	public MidWardrobeLevelTipsView( GComponent root)
	{
		cIsHighestLevel = root.GetController("cIsHighestLevel");
		bgview = root.GetChild("bgview").asLabel;
		item1 = root.GetChild("item1").asButton;
		item2 = root.GetChild("item2").asButton;
		btnLevelUp = root.GetChild("btnLevelUp").asButton;
	}
}

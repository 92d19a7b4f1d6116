/*
 * Keeps controller ctype, a label, a button, a component and a list from the root, looked up once
 * by name in the constructor.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWardrobePanel
{
	public Controller ctype;
	public GLabel comBg;
	public GButton btnTips;
	public GComponent Wardrobe;
	public GList list_tab;
	public MidWardrobePanel( GComponent root)
	{
		ctype = root.GetController("ctype");
		comBg = root.GetChild("comBg").asLabel;
		btnTips = root.GetChild("btnTips").asButton;
		Wardrobe = root.GetChild("Wardrobe").asCom;
		list_tab = root.GetChild("list_tab").asList;
	}
}

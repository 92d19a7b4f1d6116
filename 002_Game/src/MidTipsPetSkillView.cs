/*
 * Holds two loaders and three text fields fetched by name from the root's direct children, so
 * callers can set icons and text without searching again.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsPetSkillView
{
	public GLoader que;
	public GLoader icon;
	public GTextField name;
	public GTextField skillType;
	public GTextField des;
	public MidTipsPetSkillView( GComponent root)
	{
		que = root.GetChild("que").asLoader;
		icon = root.GetChild("icon").asLoader;
		name = root.GetChild("name").asTextField;
		skillType = root.GetChild("skillType").asTextField;
		des = root.GetChild("des").asTextField;
	}
}

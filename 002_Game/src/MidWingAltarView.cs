/*
 * Keeps label bgview and list list, both found by name among the root's direct children.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWingAltarView
{
	public GLabel bgview;
	public GList list;
	public MidWingAltarView( GComponent root)
	{
		bgview = root.GetChild("bgview").asLabel;
		list = root.GetChild("list").asList;
	}
}

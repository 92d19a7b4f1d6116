/*
 * Holds a close button, two lists and a title text field, taken by name from the root's direct
 * children when the view is built.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTransmitView
{
	public GButton btnClose;
	public GList areaList;
	public GList transmitList;
	public GTextField title;
	public MidTransmitView( GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		areaList = root.GetChild("areaList").asList;
		transmitList = root.GetChild("transmitList").asList;
		title = root.GetChild("title").asTextField;
	}
}

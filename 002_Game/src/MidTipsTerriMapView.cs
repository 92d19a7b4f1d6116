/*
 * Stores two loaders and two text fields found by name among the root's direct children, giving
 * callers direct access for setting images and text.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsTerriMapView
{
	public GLoader imgFlagColor;
	public GLoader imgFlag;
	public GTextField txtContent;
	public GTextField txtGuildName;
	public MidTipsTerriMapView( GComponent root)
	{
		imgFlagColor = root.GetChild("imgFlagColor").asLoader;
		imgFlag = root.GetChild("imgFlag").asLoader;
		txtContent = root.GetChild("txtContent").asTextField;
		txtGuildName = root.GetChild("txtGuildName").asTextField;
	}
}

/*
 * Looks up two controllers on the root and four named direct children, among them a graph and a
 * label. Each is kept in a public field for the caller.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidUserGuideView
{
	public Controller ctLock;
	public Controller ctFinger;
	public GButton btnFinger;
	public GLabel objTipContent;
	public GButton objJoyStick;
	public GGraph objMask;
	public MidUserGuideView( GComponent root)
	{
		ctLock = root.GetController("ctLock");
		ctFinger = root.GetController("ctFinger");
		btnFinger = root.GetChild("btnFinger").asButton;
		objTipContent = root.GetChild("objTipContent").asLabel;
		objJoyStick = root.GetChild("objJoyStick").asButton;
		objMask = root.GetChild("objMask").asGraph;
	}
}

/*
 * Stores one controller, three numbered buttons and an OK button from the given root, each found
 * once by its exact name in the constructor.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidViewPointView
{
	public Controller ctType;
	public GButton viewPort1;
	public GButton viewPort2;
	public GButton viewPort3;
	public GButton btnOk;
	public MidViewPointView( GComponent root)
	{
		ctType = root.GetController("ctType");
		viewPort1 = root.GetChild("viewPort1").asButton;
		viewPort2 = root.GetChild("viewPort2").asButton;
		viewPort3 = root.GetChild("viewPort3").asButton;
		btnOk = root.GetChild("btnOk").asButton;
	}
}

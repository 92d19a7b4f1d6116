/*
 * Stores controller cChannel, a button, a list and a loader from the given root, each looked up
 * once by name.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWeChatView
{
	public Controller cChannel;
	public GButton btnCDK;
	public GList awards;
	public GLoader loaderQR;
	public MidWeChatView( GComponent root)
	{
		cChannel = root.GetController("cChannel");
		btnCDK = root.GetChild("btnCDK").asButton;
		awards = root.GetChild("awards").asList;
		loaderQR = root.GetChild("loaderQR").asLoader;
	}
}

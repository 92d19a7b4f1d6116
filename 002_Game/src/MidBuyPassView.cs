/*
 * Resolves three buttons and two lists named list30 and list67 from a FairyGUI root once, when the
 * object is constructed.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidBuyPassView
{
	public FairyGUI.GButton btnClose;
	public FairyGUI.GButton btnBuyNormal;
	public FairyGUI.GButton btnBuyPlus;
	public FairyGUI.GList list30;
	public FairyGUI.GList list67;
	public MidBuyPassView(FairyGUI.GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		btnBuyNormal = root.GetChild("btnBuyNormal").asButton;
		btnBuyPlus = root.GetChild("btnBuyPlus").asButton;
		// list30 and list67 are separate lookups with no link between them in this class.
		list30 = root.GetChild("list30").asList;
		list67 = root.GetChild("list67").asList;
	}
}

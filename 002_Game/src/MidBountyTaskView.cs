/*
 * Resolves a controller, buttons, a nested money bar component, a list, a background loader and
 * five rich text fields from a FairyGUI root. It stores each of them once when the object is
 * constructed.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidBountyTaskView
{
	public FairyGUI.Controller cFree;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GButton btnRefresh;
	public FairyGUI.GButton btnQuestion;
	public FairyGUI.GButton btnAdd;
	public FairyGUI.GComponent moneyBar;
	public FairyGUI.GList list;
	public FairyGUI.GLoader bg;
	/// <summary>
	/// All five labels here are cast with asRichTextField, so each named child has to be a rich
	/// text field or its field becomes null.
	/// </summary>
	public FairyGUI.GRichTextField lab2;
	public FairyGUI.GRichTextField labCount;
	public FairyGUI.GRichTextField lab1;
	public FairyGUI.GRichTextField labFree;
	public FairyGUI.GRichTextField labTime;
	public MidBountyTaskView(FairyGUI.GComponent root)
	{
		// cFree is looked up on the root itself, not on any child component.
		cFree = root.GetController("cFree");
		btnClose = root.GetChild("btnClose").asButton;
		btnRefresh = root.GetChild("btnRefresh").asButton;
		btnQuestion = root.GetChild("btnQuestion").asButton;
		btnAdd = root.GetChild("btnAdd").asButton;
		moneyBar = root.GetChild("moneyBar").asCom;
		list = root.GetChild("list").asList;
		bg = root.GetChild("bg").asLoader;
		lab2 = root.GetChild("lab2").asRichTextField;
		labCount = root.GetChild("labCount").asRichTextField;
		lab1 = root.GetChild("lab1").asRichTextField;
		labFree = root.GetChild("labFree").asRichTextField;
		labTime = root.GetChild("labTime").asRichTextField;
	}
}

/*
 * Resolves a page controller, two buttons, three sub-components and a tab list from a FairyGUI
 * root by name during construction.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidBoxAppView
{
	public FairyGUI.Controller ctPage;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GButton btnGo;
	public FairyGUI.GComponent buff;
	public FairyGUI.GComponent gift;
	public FairyGUI.GComponent phone;
	public FairyGUI.GList list_tab;
	public MidBoxAppView(FairyGUI.GComponent root)
	{
		ctPage = root.GetController("ctPage");
		btnClose = root.GetChild("btnClose").asButton;
		btnGo = root.GetChild("btnGo").asButton;
		// buff, gift and phone are stored only as generic components; callers wrap or query them
		// further as they need.
		buff = root.GetChild("buff").asCom;
		gift = root.GetChild("gift").asCom;
		phone = root.GetChild("phone").asCom;
		list_tab = root.GetChild("list_tab").asList;
	}
}

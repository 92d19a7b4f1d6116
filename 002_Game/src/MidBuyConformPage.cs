/*
 * Binds the buttons, item loaders and text fields of a FairyGUI purchase page to typed public
 * fields, each found by name. All of them are resolved once in the constructor. The fields are
 * public and mutable, so callers set texts, icons and button handlers on them directly.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidBuyConformPage
{
	/// <summary>
	/// The five buttons are plain GButton references; no handlers are attached here.
	/// </summary>
	public FairyGUI.GButton BtnCancel;
	public FairyGUI.GButton BtnBuyConform;
	public FairyGUI.GButton BtnSub;
	public FairyGUI.GButton BtnAdd;
	public FairyGUI.GButton BtnMax;
	public FairyGUI.GLoader ItemBg;
	public FairyGUI.GLoader ItemIconLoader;
	public FairyGUI.GRichTextField TxtItemDes;
	public FairyGUI.GTextField TxtItemName;
	public FairyGUI.GTextField TxtItemType;
	public FairyGUI.GTextField TxtItemLevel;
	public FairyGUI.GTextField TxtHaveNum;
	public FairyGUI.GTextField TxtItemLimitType;
	public FairyGUI.GTextField TxtItemLimit;
	public FairyGUI.GTextField TxtItemBuyTime;
	public FairyGUI.GTextField TxtItemPrice;
	public FairyGUI.GTextField TxtItemBuyCount;
	public FairyGUI.GTextField TxtItemTotalPrice;
	/// <summary>
	/// Each of the seventeen children is found by its exact name, with upper-case initials as
	/// written, and then cast. A missing name throws from the constructor, and a wrong type gives a
	/// null field.
	/// </summary>
	public MidBuyConformPage(FairyGUI.GComponent root)
	{
		BtnCancel = root.GetChild("BtnCancel").asButton;
		BtnBuyConform = root.GetChild("BtnBuyConform").asButton;
		BtnSub = root.GetChild("BtnSub").asButton;
		BtnAdd = root.GetChild("BtnAdd").asButton;
		BtnMax = root.GetChild("BtnMax").asButton;
		ItemBg = root.GetChild("ItemBg").asLoader;
		ItemIconLoader = root.GetChild("ItemIconLoader").asLoader;
		// TxtItemDes is the only rich text field; every other Txt field is cast to a plain
		// GTextField.
		TxtItemDes = root.GetChild("TxtItemDes").asRichTextField;
		TxtItemName = root.GetChild("TxtItemName").asTextField;
		TxtItemType = root.GetChild("TxtItemType").asTextField;
		TxtItemLevel = root.GetChild("TxtItemLevel").asTextField;
		TxtHaveNum = root.GetChild("TxtHaveNum").asTextField;
		TxtItemLimitType = root.GetChild("TxtItemLimitType").asTextField;
		TxtItemLimit = root.GetChild("TxtItemLimit").asTextField;
		TxtItemBuyTime = root.GetChild("TxtItemBuyTime").asTextField;
		TxtItemPrice = root.GetChild("TxtItemPrice").asTextField;
		TxtItemBuyCount = root.GetChild("TxtItemBuyCount").asTextField;
		TxtItemTotalPrice = root.GetChild("TxtItemTotalPrice").asTextField;
	}
}

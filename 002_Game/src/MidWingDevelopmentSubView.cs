/*
 * Resolves controller ctrlType and fourteen named direct children of the given root in one
 * constructor pass, keeping each in a public field. The class holds references only.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWingDevelopmentSubView
{
	public Controller ctrlType;
	public GComponent com_model;
	public GComponent comStars;
	public GButton btnPutOn;
	public GButton btnOpt;
	public GButton btnTraining;
	public GGraph modelTouch;
	public GGroup groupName;
	public GGroup groupAttr;
	public GList listItems;
	public GList listAttr;
	public GLoader loaderQuality;
	public GTextField textName;
	public GTextField textAttr;
	public GTextField textNoWing;
	public MidWingDevelopmentSubView( GComponent root)
	{
		ctrlType = root.GetController("ctrlType");
		// Each name must be a direct child of root, since GetChild does not search nested
		// components.
		com_model = root.GetChild("com_model").asCom;
		comStars = root.GetChild("comStars").asCom;
		btnPutOn = root.GetChild("btnPutOn").asButton;
		btnOpt = root.GetChild("btnOpt").asButton;
		btnTraining = root.GetChild("btnTraining").asButton;
		modelTouch = root.GetChild("modelTouch").asGraph;
		// groupName and groupAttr are cast to GGroup, so they control their members' visibility
		// and layout instead of holding content.
		groupName = root.GetChild("groupName").asGroup;
		groupAttr = root.GetChild("groupAttr").asGroup;
		listItems = root.GetChild("listItems").asList;
		listAttr = root.GetChild("listAttr").asList;
		loaderQuality = root.GetChild("loaderQuality").asLoader;
		textName = root.GetChild("textName").asTextField;
		textAttr = root.GetChild("textAttr").asTextField;
		textNoWing = root.GetChild("textNoWing").asTextField;
	}
}

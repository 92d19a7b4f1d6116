/*
 * Caches two controllers and nine named children of the given root in one constructor pass. It
 * exposes a progress bar, a button, two lists and five text fields for the caller.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWingBookSubView
{
	public Controller ctrlType;
	public Controller ctrlLevelType;
	public GProgressBar progressBarExp;
	public GButton btnUpLevel;
	public GList listItems;
	public GList listAttr;
	public GTextField textLevel;
	public GTextField textProBarExp;
	public GTextField textCurLevel;
	public GTextField textNextLevel;
	public GTextField textMaxLevel;
	public MidWingBookSubView( GComponent root)
	{
		ctrlType = root.GetController("ctrlType");
		ctrlLevelType = root.GetController("ctrlLevelType");
		// progressBarExp is cast to GProgressBar, so its value and maximum are set on it, while
		// textProBarExp is a separate text field.
		progressBarExp = root.GetChild("progressBarExp").asProgress;
		btnUpLevel = root.GetChild("btnUpLevel").asButton;
		listItems = root.GetChild("listItems").asList;
		listAttr = root.GetChild("listAttr").asList;
		textLevel = root.GetChild("textLevel").asTextField;
		textProBarExp = root.GetChild("textProBarExp").asTextField;
		textCurLevel = root.GetChild("textCurLevel").asTextField;
		textNextLevel = root.GetChild("textNextLevel").asTextField;
		textMaxLevel = root.GetChild("textMaxLevel").asTextField;
	}
}

/*
 * Holds two buttons, a list, a loader and two text inputs from the root. The inputs are
 * GTextInput, so callers read what the user typed from them.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWelfareBindPhoneView
{
	public GButton btnGetCode;
	public GButton btnBind;
	public GList listReward;
	public GLoader bg;
	public GTextInput inputPhoneNum;
	public GTextInput inputCode;
	public MidWelfareBindPhoneView( GComponent root)
	{
		btnGetCode = root.GetChild("btnGetCode").asButton;
		btnBind = root.GetChild("btnBind").asButton;
		listReward = root.GetChild("listReward").asList;
		bg = root.GetChild("bg").asLoader;
		inputPhoneNum = root.GetChild("inputPhoneNum").asTextInput;
		inputCode = root.GetChild("inputCode").asTextInput;
	}
}

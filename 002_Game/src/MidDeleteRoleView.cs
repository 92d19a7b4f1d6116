/*
 * Binds thirteen named children of a FairyGUI component, including the number input, to typed
 * public fields. The class compares nothing and holds no values; callers read inputNum and
 * checkNum through these references.
 */
using FairyGUI;

public class MidDeleteRoleView
{
	public GLabel bg;
	public GButton btnConfirm;
	public GButton btnCancel;
	/// <summary>
	/// playerIcon is cast with asLabel, so it gives null if the child is a button or plain
	/// component.
	/// </summary>
	public GLabel playerIcon;
	public GComponent head;
	public GGroup CONTENTS;
	public GLoader jobIcon;
	public GTextField checkNum;
	public GTextField des2;
	public GTextField name;
	/// <summary>
	/// inputNum is a GTextInput, which derives from GTextField, so its entered text is read like
	/// any text field.
	/// </summary>
	public GTextInput inputNum;
	public GTextField txtLv;
	public GTextField txtJob;
	public MidDeleteRoleView(GComponent root)
	{
		bg = root.GetChild("bg").asLabel;
		btnConfirm = root.GetChild("btnConfirm").asButton;
		btnCancel = root.GetChild("btnCancel").asButton;
		playerIcon = root.GetChild("playerIcon").asLabel;
		head = root.GetChild("head").asCom;
		CONTENTS = root.GetChild("CONTENTS").asGroup;
		jobIcon = root.GetChild("jobIcon").asLoader;
		checkNum = root.GetChild("checkNum").asTextField;
		des2 = root.GetChild("des2").asTextField;
		name = root.GetChild("name").asTextField;
		inputNum = root.GetChild("inputNum").asTextInput;
		txtLv = root.GetChild("txtLv").asTextField;
		txtJob = root.GetChild("txtJob").asTextField;
	}
}

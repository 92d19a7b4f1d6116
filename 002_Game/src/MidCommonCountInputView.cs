/*
 * Binds every child in the constructor by exact name and stores it in a public field. An unknown
 * name makes the constructor throw, because GetChild returns null and the cast is then read on
 * null. A child of another type leaves its field null without failing here.
 */
using FairyGUI;

/// <summary>
/// Binds the children CommonCountInputView reads, by their names in its FairyGUI component.
/// </summary>
public class MidCommonCountInputView
{
	public GButton btnAdd;
	public GButton btnSub;
	public GButton btnMin;
	public GButton btnMax;
	public GButton btnConfirm;
	public GButton btnNum_0;
	public GButton btnNum_1;
	public GButton btnNum_2;
	public GButton btnNum_3;
	public GButton btnNum_4;
	public GButton btnNum_5;
	public GButton btnNum_6;
	public GButton btnNum_7;
	public GButton btnNum_8;
	public GButton btnNum_9;
	public GComponent comBg;
	public GSlider bar;
	public GTextField textNum;
	public MidCommonCountInputView(GComponent root)
	{
		btnAdd = root.GetChild("btnAdd").asButton;
		btnSub = root.GetChild("btnSub").asButton;
		btnMin = root.GetChild("btnMin").asButton;
		btnMax = root.GetChild("btnMax").asButton;
		btnConfirm = root.GetChild("btnConfirm").asButton;
		// The ten digit buttons are bound one per name, btnNum_0 to btnNum_9, and each must exist
		// under that exact name.
		btnNum_0 = root.GetChild("btnNum_0").asButton;
		btnNum_1 = root.GetChild("btnNum_1").asButton;
		btnNum_2 = root.GetChild("btnNum_2").asButton;
		btnNum_3 = root.GetChild("btnNum_3").asButton;
		btnNum_4 = root.GetChild("btnNum_4").asButton;
		btnNum_5 = root.GetChild("btnNum_5").asButton;
		btnNum_6 = root.GetChild("btnNum_6").asButton;
		btnNum_7 = root.GetChild("btnNum_7").asButton;
		btnNum_8 = root.GetChild("btnNum_8").asButton;
		btnNum_9 = root.GetChild("btnNum_9").asButton;
		comBg = root.GetChild("comBg").asCom;
		// bar must be a slider and textNum a text field; otherwise these fields stay null.
		bar = root.GetChild("bar").asSlider;
		textNum = root.GetChild("textNum").asTextField;
	}
}

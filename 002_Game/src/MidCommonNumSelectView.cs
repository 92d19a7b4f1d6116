/*
 * Looks up eight named children of the given component once, in the constructor, and casts each
 * one to the button, slider or text-input type its field holds.
 */
using FairyGUI;

/// <summary>
/// Binds the children CommonNumSelectView reads, by their names in its FairyGUI component.
/// </summary>
public class MidCommonNumSelectView
{
	public GButton btnAdd;
	public GButton btnSub;
	public GButton btnMin;
	public GButton btnMax;
	public GButton btnCancel;
	public GButton btnOk;
	public GSlider bar;
	public GTextInput txtCount;
	public MidCommonNumSelectView(GComponent root)
	{
		btnAdd = root.GetChild("btnAdd").asButton;
		btnSub = root.GetChild("btnSub").asButton;
		btnMin = root.GetChild("btnMin").asButton;
		btnMax = root.GetChild("btnMax").asButton;
		btnCancel = root.GetChild("btnCancel").asButton;
		btnOk = root.GetChild("btnOk").asButton;
		// asSlider is a type cast, so a child published as another type leaves bar null without an
		// error.
		bar = root.GetChild("bar").asSlider;
		txtCount = root.GetChild("txtCount").asTextInput;
	}
}

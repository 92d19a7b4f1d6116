/*
 * Pairs a text input with its confirm button, both looked up by name from the given root.
 */
using FairyGUI;

public class MidGuildDungeonInputView
{
	public GButton btnConfirm;
	public GTextInput input;

	
	public MidGuildDungeonInputView(GComponent root)
	{
		btnConfirm = root.GetChild("btnConfirm").asButton;
		input = root.GetChild("input").asTextInput;
	}
}

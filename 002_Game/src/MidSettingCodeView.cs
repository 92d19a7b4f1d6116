using FairyGUI;

/// <summary>
/// Binds the children SettingCodeView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSettingCodeView
{
	public GButton btnCancel;
	public GButton btnOk;
	public GTextField txt;
	public MidSettingCodeView(GComponent root)
	{
		btnCancel = root.GetChild("btnCancel").asButton;
		btnOk = root.GetChild("btnOk").asButton;
		txt = root.GetChild("txt").asTextField;
	}
}

using FairyGUI;

/// <summary>
/// Binds the children SettingLockView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSettingLockView
{
	public GSlider slider;
	public MidSettingLockView(GComponent root)
	{
		slider = root.GetChild("slider").asSlider;
	}
}

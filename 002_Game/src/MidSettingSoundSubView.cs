using FairyGUI;

/// <summary>
/// Binds the children SettingSoundSubView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSettingSoundSubView
{
	public GButton btnBackground;
	public GButton btnSound;
	public GButton btnTeamVoice;
	public GSlider sliderBackGround;
	public GSlider sliderSound;
	public GSlider sliderTeamVoice;
	public MidSettingSoundSubView(GComponent root)
	{
		btnBackground = root.GetChild("btnBackground").asButton;
		btnSound = root.GetChild("btnSound").asButton;
		btnTeamVoice = root.GetChild("btnTeamVoice").asButton;
		sliderBackGround = root.GetChild("sliderBackGround").asSlider;
		sliderSound = root.GetChild("sliderSound").asSlider;
		sliderTeamVoice = root.GetChild("sliderTeamVoice").asSlider;
	}
}

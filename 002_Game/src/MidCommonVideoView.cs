using FairyGUI;

/// <summary>
/// Binds the children CommonVideoView reads, by their names in its FairyGUI component.
/// </summary>
public class MidCommonVideoView
{
	public GComponent comVideo;
	public MidCommonVideoView(GComponent root)
	{
		comVideo = root.GetChild("comVideo").asCom;
	}
}

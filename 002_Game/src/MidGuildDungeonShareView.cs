/*
 * Holds references to a share component's result controller, background image, result loader and
 * two text fields, bound by name once.
 */
using FairyGUI;

public class MidGuildDungeonShareView
{
	public Controller ctResult;
	public GImage loaderBg;
	public GLoader loaderResult;
	public GTextField txtResult;
	public GTextField txtScore;

	
	public MidGuildDungeonShareView(GComponent root)
	{
		ctResult = root.GetController("ctResult");
		// loaderBg is fetched with asImage, so it needs a GImage child, not a loader.
		loaderBg = root.GetChild("loaderBg").asImage;
		loaderResult = root.GetChild("loaderResult").asLoader;
		txtResult = root.GetChild("txtResult").asTextField;
		txtScore = root.GetChild("txtScore").asTextField;
	}
}

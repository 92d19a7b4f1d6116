/*
 * Keeps the text field text_fps of a FairyGUI component as a public field.
 */
using FairyGUI;
namespace Game
{
	public class MidGMFPSView
	{
		public FairyGUI.GTextField text_fps;
		public MidGMFPSView(FairyGUI.GComponent root)
		{
			this.text_fps = (root.GetChild("text_fps").asTextField);
		}
	}
}

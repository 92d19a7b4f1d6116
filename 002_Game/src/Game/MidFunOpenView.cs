/*
 * Binds a background label and a list of a FairyGUI component to public fields by name.
 */
using FairyGUI;
namespace Game
{
	public class MidFunOpenView
	{
		public FairyGUI.GLabel imgBgCom;
		public FairyGUI.GList listFunIcon;
		public MidFunOpenView(FairyGUI.GComponent root)
		{
			this.imgBgCom = (root.GetChild("imgBgCom").asLabel);
			this.listFunIcon = (root.GetChild("listFunIcon").asList);
		}
	}
}

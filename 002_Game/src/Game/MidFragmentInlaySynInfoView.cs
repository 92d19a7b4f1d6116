/*
 * Resolves a list and a text field by name from the given component and keeps them as public
 * fields.
 */
using FairyGUI;
namespace Game
{
	public class MidFragmentInlaySynInfoView
	{
		public FairyGUI.GList listItem;
		public FairyGUI.GTextField textDes;
		public MidFragmentInlaySynInfoView(FairyGUI.GComponent root)
		{
			this.listItem = (root.GetChild("listItem").asList);
			this.textDes = (root.GetChild("textDes").asTextField);
		}
	}
}

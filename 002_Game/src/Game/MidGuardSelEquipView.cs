/*
 * Keeps the list named list of a FairyGUI component as a public field.
 */
using FairyGUI;
namespace Game
{
	public class MidGuardSelEquipView
	{
		public FairyGUI.GList list;
		public MidGuardSelEquipView(FairyGUI.GComponent root)
		{
			this.list = (root.GetChild("list").asList);
		}
	}
}

/*
 * Resolves a controller, a background label and a list named suitList from a FairyGUI component
 * and stores them as public fields.
 */
using FairyGUI;
namespace Game
{
	public class MidGoldEquipChangeView
	{
		public FairyGUI.Controller ctType;
		public FairyGUI.GLabel bgView;
		public FairyGUI.GList suitList;
		public MidGoldEquipChangeView(FairyGUI.GComponent root)
		{
			this.ctType = root.GetController("ctType");
			this.bgView = (root.GetChild("bgView").asLabel);
			this.suitList = (root.GetChild("suitList").asList);
		}
	}
}

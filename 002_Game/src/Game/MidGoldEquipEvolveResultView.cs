/*
 * Keeps the single child component resultCom of a FairyGUI component as a public field.
 */
using FairyGUI;
namespace Game
{
	public class MidGoldEquipEvolveResultView
	{
		public FairyGUI.GComponent resultCom;
		public MidGoldEquipEvolveResultView(FairyGUI.GComponent root)
		{
			this.resultCom = (root.GetChild("resultCom").asCom);
		}
	}
}

/*
 * Resolves two buttons, two lists and a loader named dot1 from a FairyGUI component at
 * construction.
 */
using FairyGUI;
namespace Game
{
	public class MidGuardView
	{
		public FairyGUI.GButton btnClose;
		public FairyGUI.GButton btnTips;
		public FairyGUI.GList equipList;
		/// <summary>
		/// btns is bound as a list, not a button.
		/// </summary>
		public FairyGUI.GList btns;
		public FairyGUI.GLoader dot1;
		public MidGuardView(FairyGUI.GComponent root)
		{
			this.btnClose = (root.GetChild("btnClose").asButton);
			this.btnTips = (root.GetChild("btnTips").asButton);
			this.equipList = (root.GetChild("equipList").asList);
			this.btns = (root.GetChild("btns").asList);
			this.dot1 = (root.GetChild("dot1").asLoader);
		}
	}
}

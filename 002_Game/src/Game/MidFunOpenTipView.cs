/*
 * Resolves a controller, a graph, an icon loader and a name text field from a FairyGUI component
 * at construction.
 */
using FairyGUI;
namespace Game
{
	public class MidFunOpenTipView
	{
		public FairyGUI.Controller ctFunType;
		public FairyGUI.GGraph effectParent;
		public FairyGUI.GLoader funIcon;
		public FairyGUI.GTextField functionName;
		public MidFunOpenTipView(FairyGUI.GComponent root)
		{
			this.ctFunType = root.GetController("ctFunType");
			// A child of the wrong type leaves its field null instead of throwing.
			this.effectParent = (root.GetChild("effectParent").asGraph);
			this.funIcon = (root.GetChild("funIcon").asLoader);
			this.functionName = (root.GetChild("functionName").asTextField);
		}
	}
}

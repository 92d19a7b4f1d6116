/*
 * Binds a close button, four child components, a send button and a loader of a FairyGUI component
 * to public fields by name.
 */
using FairyGUI;
namespace Game
{
	public class MidGuardCompoundView
	{
		public FairyGUI.GButton btnClose;
		public FairyGUI.GComponent itemMatItem;
		public FairyGUI.GComponent equipMatItem;
		public FairyGUI.GComponent resultItem;
		public FairyGUI.GButton btnSend;
		public FairyGUI.GComponent selMatCom;
		public FairyGUI.GLoader selMask;
		public MidGuardCompoundView(FairyGUI.GComponent root)
		{
			this.btnClose = (root.GetChild("btnClose").asButton);
			this.itemMatItem = (root.GetChild("itemMatItem").asCom);
			this.equipMatItem = (root.GetChild("equipMatItem").asCom);
			this.resultItem = (root.GetChild("resultItem").asCom);
			this.btnSend = (root.GetChild("btnSend").asButton);
			this.selMatCom = (root.GetChild("selMatCom").asCom);
			// selMask is cast with asLoader, so a child of that name must be a loader for the
			// field to be non-null.
			this.selMask = (root.GetChild("selMask").asLoader);
		}
	}
}

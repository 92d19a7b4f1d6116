/*
 * Binds a FairyGUI component's controller, background label, four tab buttons and four info
 * components to fields, each looked up by name once when the object is built.
 */
using FairyGUI;

public class MidAutoAttackView
{
		/// <summary>
		/// Fetched with GetController, so this field is null rather than an error if the component
		/// has no controller named type.
		/// </summary>
		public Controller type;
		public GLabel viewBg;
		public GButton tabAttack;
		public GButton tabItem;
		public GButton tabPick;
		public GButton tabQuick;
		public GComponent attackInfo;
		public GComponent itemInfo;
		public GComponent pickInfo;
		public GComponent quickInfo;

		public MidAutoAttackView(GComponent root)
		{
				type = root.GetController("type");
				viewBg = root.GetChild("viewBg").asLabel;
				tabAttack = root.GetChild("tabAttack").asButton;
				tabItem = root.GetChild("tabItem").asButton;
				tabPick = root.GetChild("tabPick").asButton;
				tabQuick = root.GetChild("tabQuick").asButton;
				attackInfo = root.GetChild("attackInfo").asCom;
				itemInfo = root.GetChild("itemInfo").asCom;
				pickInfo = root.GetChild("pickInfo").asCom;
				quickInfo = root.GetChild("quickInfo").asCom;
		}
}

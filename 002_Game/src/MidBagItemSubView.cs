/*
 * Binds two controllers and a FairyGUI component's tab buttons, action buttons, quick-use
 * component, tips group, item list and count text to fields, each found by name once.
 */
using FairyGUI;

public class MidBagItemSubView
{
		public Controller ctType;
		public Controller ctQuickUse;
		public GButton tabAll;
		public GButton tabEquip;
		public GButton tabItem;
		public GButton tabGem;
		public GButton tabOther;
		public GButton btnWarehouse;
		public GButton btnClearUp;
		public GButton btnDecompose;
		public GButton btnQuickUse;
		public GComponent quickCom;
		/// <summary>
		/// tips is a group, so setting its visibility affects all of its member objects together.
		/// </summary>
		public GGroup tips;
		public GList list_item;
		public GTextField txtItemCount;

		/// <summary>
		/// GetChild returns null for an unknown name, so a renamed child makes its line throw and
		/// stops the rest of the binding.
		/// </summary>
		public MidBagItemSubView(GComponent root)
		{
				ctType = root.GetController("ctType");
				ctQuickUse = root.GetController("ctQuickUse");
				tabAll = root.GetChild("tabAll").asButton;
				tabEquip = root.GetChild("tabEquip").asButton;
				tabItem = root.GetChild("tabItem").asButton;
				tabGem = root.GetChild("tabGem").asButton;
				tabOther = root.GetChild("tabOther").asButton;
				btnWarehouse = root.GetChild("btnWarehouse").asButton;
				btnClearUp = root.GetChild("btnClearUp").asButton;
				btnDecompose = root.GetChild("btnDecompose").asButton;
				btnQuickUse = root.GetChild("btnQuickUse").asButton;
				quickCom = root.GetChild("quickCom").asCom;
				tips = root.GetChild("tips").asGroup;
				list_item = root.GetChild("list_item").asList;
				txtItemCount = root.GetChild("txtItemCount").asTextField;
		}
}

/*
 * Resolves two controllers and the named components, buttons, graph, three lists and a loader of a
 * FairyGUI component into fields, set once when the object is constructed.
 */
using FairyGUI;

public class MidBagEquipInfo
{
		/// <summary>
		/// ctPart and ctMode come from GetController, so each is null rather than an error if the
		/// component lacks a controller of that name.
		/// </summary>
		public Controller ctPart;
		public Controller ctMode;
		public GComponent com_model;
		public GComponent comTitle;
		public GButton btnEquip13;
		public GButton btnEquip14;
		public GButton btnEquip15;
		public GButton btnAllGoldEquip;
		public GButton btnAllChallengerEquip;
		public GButton btnNormalEquip;
		public GButton btnGoldEquip;
		public GButton btnChallengerEquip;
		/// <summary>
		/// Bound as a graph, so the child named modelTouch must be a GGraph or this field stays
		/// null.
		/// </summary>
		public GGraph modelTouch;
		public GList list_equip;
		public GList list_gold_equip;
		public GList listChallengerEquip;
		public GLoader imgBg2;

		/// <summary>
		/// Controllers are read before children, but the order has no effect because each lookup is
		/// independent of the others.
		/// </summary>
		public MidBagEquipInfo(GComponent root)
		{
				ctPart = root.GetController("ctPart");
				ctMode = root.GetController("ctMode");
				com_model = root.GetChild("com_model").asCom;
				comTitle = root.GetChild("comTitle").asCom;
				btnEquip13 = root.GetChild("btnEquip13").asButton;
				btnEquip14 = root.GetChild("btnEquip14").asButton;
				btnEquip15 = root.GetChild("btnEquip15").asButton;
				btnAllGoldEquip = root.GetChild("btnAllGoldEquip").asButton;
				btnAllChallengerEquip = root.GetChild("btnAllChallengerEquip").asButton;
				btnNormalEquip = root.GetChild("btnNormalEquip").asButton;
				btnGoldEquip = root.GetChild("btnGoldEquip").asButton;
				btnChallengerEquip = root.GetChild("btnChallengerEquip").asButton;
				modelTouch = root.GetChild("modelTouch").asGraph;
				list_equip = root.GetChild("list_equip").asList;
				list_gold_equip = root.GetChild("list_gold_equip").asList;
				listChallengerEquip = root.GetChild("listChallengerEquip").asList;
				imgBg2 = root.GetChild("imgBg2").asLoader;
		}
}

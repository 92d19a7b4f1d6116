/*
 * Caches the named controller and children of a FairyGUI component as typed fields, all filled
 * once in the constructor from the given root. Callers work through these fields. Nothing here
 * reacts to input or holds other state.
 */
using FairyGUI;

public class MidACView
{
		/// <summary>
		/// GetController gives null, not an error, when the component has no controller by this
		/// name.
		/// </summary>
		public Controller ctShowType;
		public GLabel viewBg;
		public GLabel labTitleTreasure;
		public GLabel labTitleItem;
		public GComponent comShowDrop;
		public GComponent comShowMonster;
		public GComponent boxItem;
		public GComponent keyItem;
		public GComponent mapItem;
		public GComponent comSelectChapter;
		public GComponent comSelectSeason;
		public GButton btnPreview;
		public GProgressBar progress;
		public GButton tabShowMonster;
		public GButton tabShowDrop;
		public GButton btnTips;
		public GList itemList;
		public GList monsterList;
		public GLoader BG;
		public GLoader rightBG;
		public GLoader rightBG2;
		/// <summary>
		/// Bound as a rich text field, unlike the other texts here, so the child named
		/// txtKillMonster must be a GRichTextField or this field stays null.
		/// </summary>
		public GRichTextField txtKillMonster;
		public GTextField txtProgres;
		public GTextField txtProgTitle;

		/// <summary>
		/// Lookups run in field order, so the first name missing from root throws and leaves every
		/// later field unset.
		/// </summary>
		public MidACView(GComponent root)
		{
				ctShowType = root.GetController("ctShowType");
				viewBg = root.GetChild("viewBg").asLabel;
				labTitleTreasure = root.GetChild("labTitleTreasure").asLabel;
				labTitleItem = root.GetChild("labTitleItem").asLabel;
				comShowDrop = root.GetChild("comShowDrop").asCom;
				comShowMonster = root.GetChild("comShowMonster").asCom;
				boxItem = root.GetChild("boxItem").asCom;
				keyItem = root.GetChild("keyItem").asCom;
				mapItem = root.GetChild("mapItem").asCom;
				comSelectChapter = root.GetChild("comSelectChapter").asCom;
				comSelectSeason = root.GetChild("comSelectSeason").asCom;
				btnPreview = root.GetChild("btnPreview").asButton;
				progress = root.GetChild("progress").asProgress;
				tabShowMonster = root.GetChild("tabShowMonster").asButton;
				tabShowDrop = root.GetChild("tabShowDrop").asButton;
				btnTips = root.GetChild("btnTips").asButton;
				itemList = root.GetChild("itemList").asList;
				monsterList = root.GetChild("monsterList").asList;
				BG = root.GetChild("BG").asLoader;
				rightBG = root.GetChild("rightBG").asLoader;
				rightBG2 = root.GetChild("rightBG2").asLoader;
				txtKillMonster = root.GetChild("txtKillMonster").asRichTextField;
				txtProgres = root.GetChild("txtProgres").asTextField;
				txtProgTitle = root.GetChild("txtProgTitle").asTextField;
		}
}

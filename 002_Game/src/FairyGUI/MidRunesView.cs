/*
 * Binds twenty named children of a FairyGUI component into public fields in the constructor: a
 * label, three components, ten buttons, two images, three lists and a loader.
 */
namespace FairyGUI
{
	public class MidRunesView
	{
		public GLabel comBg;
		public GComponent zdl;
		/// <summary>
		/// The five numbered buttons are fetched as separate fields from Rune5 down to Rune1; the
		/// order of assignment has no effect because each lookup is independent.
		/// </summary>
		public GButton Rune5;
		public GButton Rune4;
		public GButton Rune3;
		public GButton Rune2;
		public GButton Rune1;
		public GButton btnShop;
		public GButton BtnDisolve;
		public GButton BtnAutoAdd;
		public GButton btnCompound;
		public GComponent SelectRunes;
		public GComponent type;
		public GButton BtnPreview;
		public GImage attack;
		public GImage def;
		public GList ListRune;
		public GList ResonceList;
		public GList Total;
		public GLoader Icon;

		public MidRunesView(GComponent root)
		{
			comBg = root.GetChild("comBg").asLabel;
			zdl = root.GetChild("zdl").asCom;
			Rune5 = root.GetChild("Rune5").asButton;
			Rune4 = root.GetChild("Rune4").asButton;
			Rune3 = root.GetChild("Rune3").asButton;
			Rune2 = root.GetChild("Rune2").asButton;
			Rune1 = root.GetChild("Rune1").asButton;
			btnShop = root.GetChild("btnShop").asButton;
			BtnDisolve = root.GetChild("BtnDisolve").asButton;
			BtnAutoAdd = root.GetChild("BtnAutoAdd").asButton;
			btnCompound = root.GetChild("btnCompound").asButton;
			SelectRunes = root.GetChild("SelectRunes").asCom;
			// The field named type holds a GComponent; it is a plain field name and has nothing to
			// do with System.Type.
			type = root.GetChild("type").asCom;
			BtnPreview = root.GetChild("BtnPreview").asButton;
			attack = root.GetChild("attack").asImage;
			def = root.GetChild("def").asImage;
			ListRune = root.GetChild("ListRune").asList;
			ResonceList = root.GetChild("ResonceList").asList;
			Total = root.GetChild("Total").asList;
			Icon = root.GetChild("Icon").asLoader;
		}
	}
}

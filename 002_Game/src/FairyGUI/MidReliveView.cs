/*
 * Fetches two controllers and eleven named children from a FairyGUI component when constructed and
 * exposes them as public fields; the class only holds references and drives no behaviour itself.
 */
namespace FairyGUI
{
	public class MidReliveView
	{
		public Controller cBtnType;
		public Controller cbuff;
		public GLabel imgBg;
		public GButton btnBack;
		public GButton btnBackSafe;
		public GButton btnRelive;
		public GButton btnTeamMeb;
		public GLabel cost;
		public GRichTextField txtContent1;
		public GRichTextField txtContent2;
		public GRichTextField cdTime;
		public GTextField killTips;
		public GTextField cost2;

		public MidReliveView(GComponent root)
		{
			// GetController returns null for an unknown name without throwing, unlike the GetChild
			// lookups below, where a missing child throws on the property access that follows.
			cBtnType = root.GetController("cBtnType");
			cbuff = root.GetController("cbuff");
			imgBg = root.GetChild("imgBg").asLabel;
			btnBack = root.GetChild("btnBack").asButton;
			btnBackSafe = root.GetChild("btnBackSafe").asButton;
			btnRelive = root.GetChild("btnRelive").asButton;
			btnTeamMeb = root.GetChild("btnTeamMeb").asButton;
			cost = root.GetChild("cost").asLabel;
			txtContent1 = root.GetChild("txtContent1").asRichTextField;
			txtContent2 = root.GetChild("txtContent2").asRichTextField;
			cdTime = root.GetChild("cdTime").asRichTextField;
			killTips = root.GetChild("killTips").asTextField;
			cost2 = root.GetChild("cost2").asTextField;
		}
	}
}

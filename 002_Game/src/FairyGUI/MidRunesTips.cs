/*
 * Binds a button, a combo box, an image, a list, a rich text field and a text field from a
 * FairyGUI component at construction.
 */
namespace FairyGUI
{
	public class MidRunesTips
	{
		public GButton mask;
		public GComboBox qualityCombo;
		public GImage tipBg;
		public GList RuneList;
		public GRichTextField tip;
		public GTextField title;

		public MidRunesTips(GComponent root)
		{
			mask = root.GetChild("mask").asButton;
			qualityCombo = root.GetChild("qualityCombo").asComboBox;
			tipBg = root.GetChild("tipBg").asImage;
			RuneList = root.GetChild("RuneList").asList;
			tip = root.GetChild("tip").asRichTextField;
			title = root.GetChild("title").asTextField;
		}
	}
}

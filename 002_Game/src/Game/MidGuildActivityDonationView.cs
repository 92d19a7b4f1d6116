/*
 * Binds five labels, three buttons, a money bar component, a group, an icon loader and a text
 * field of a FairyGUI component to public fields. Each is found by name in the constructor.
 */
using FairyGUI;
namespace Game
{
	public class MidGuildActivityDonationView
	{
		public FairyGUI.GLabel viewBg;
		public FairyGUI.GButton btnHide;
		public FairyGUI.GButton btnDonation;
		public FairyGUI.GLabel viewCost;
		public FairyGUI.GLabel viewPrize1;
		public FairyGUI.GLabel viewPrize2;
		public FairyGUI.GLabel viewPrize3;
		public FairyGUI.GButton btnClose;
		public FairyGUI.GComponent moneyBar;
		public FairyGUI.GGroup groupDouble;
		public FairyGUI.GLoader imgIcon1;
		public FairyGUI.GTextField labPro;
		public MidGuildActivityDonationView(FairyGUI.GComponent root)
		{
			this.viewBg = (root.GetChild("viewBg").asLabel);
			this.btnHide = (root.GetChild("btnHide").asButton);
			this.btnDonation = (root.GetChild("btnDonation").asButton);
			this.viewCost = (root.GetChild("viewCost").asLabel);
			// The three prize labels are separate fields numbered from 1, so code that updates
			// them must address each by its field.
			this.viewPrize1 = (root.GetChild("viewPrize1").asLabel);
			this.viewPrize2 = (root.GetChild("viewPrize2").asLabel);
			this.viewPrize3 = (root.GetChild("viewPrize3").asLabel);
			this.btnClose = (root.GetChild("btnClose").asButton);
			this.moneyBar = (root.GetChild("moneyBar").asCom);
			this.groupDouble = (root.GetChild("groupDouble").asGroup);
			this.imgIcon1 = (root.GetChild("imgIcon1").asLoader);
			this.labPro = (root.GetChild("labPro").asTextField);
		}
	}
}

/*
 * Looks up a combo box, a buy button, a reward list and two text fields in a FairyGUI component
 * and stores them as public fields.
 */
using FairyGUI;
namespace Game
{
	public class MidGrowthFundView
	{
		public FairyGUI.GComboBox comboBoxType;
		public FairyGUI.GButton btnBuy;
		public FairyGUI.GList growthRewardList;
		public FairyGUI.GTextField txtRechargeNum;
		public FairyGUI.GTextField txtDiamondNum;
		public MidGrowthFundView(FairyGUI.GComponent root)
		{
			this.comboBoxType = (root.GetChild("comboBoxType").asComboBox);
			this.btnBuy = (root.GetChild("btnBuy").asButton);
			this.growthRewardList = (root.GetChild("growthRewardList").asList);
			this.txtRechargeNum = (root.GetChild("txtRechargeNum").asTextField);
			this.txtDiamondNum = (root.GetChild("txtDiamondNum").asTextField);
		}
	}
}

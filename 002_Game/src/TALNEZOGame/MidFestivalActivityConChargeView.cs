/*
 * Binds seven named children of a FairyGUI component to public fields: two buttons, a nested
 * component, a list and three text fields. It looks up the same five names as the daily-charge
 * view, with identical types, plus itemReward and textDayDisplay. No content or handlers are set
 * here.
 */
namespace TALNEZOGame
{
    public class MidFestivalActivityConChargeView
    {
        public FairyGUI.GButton btnGoRecharge;
        public FairyGUI.GComponent itemReward;
        public FairyGUI.GButton btnTips;
        public FairyGUI.GList listRechargeItems;
        public FairyGUI.GTextField textDailyRechargeNum;
        public FairyGUI.GTextField textDayDisplay;
        public FairyGUI.GTextField textTime;

        public MidFestivalActivityConChargeView(FairyGUI.GComponent root)
        {
            this.btnGoRecharge = root.GetChild("btnGoRecharge").asButton;
            // itemReward is read with asCom, so any GComponent subclass in the editor satisfies
            // it.
            this.itemReward = root.GetChild("itemReward").asCom;
            this.btnTips = root.GetChild("btnTips").asButton;
            this.listRechargeItems = root.GetChild("listRechargeItems").asList;
            this.textDailyRechargeNum = root.GetChild("textDailyRechargeNum").asTextField;
            this.textDayDisplay = root.GetChild("textDayDisplay").asTextField;
            this.textTime = root.GetChild("textTime").asTextField;
        }
    }
}

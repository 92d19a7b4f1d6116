/*
 * Binds two buttons, a list and two text fields from a FairyGUI component to public fields, once,
 * in the constructor.
 */
namespace TALNEZOGame
{
    public class MidFestivalActivityDailyChargeView
    {
        public FairyGUI.GButton btnGoRecharge;
        public FairyGUI.GButton btnTips;
        public FairyGUI.GList listRechargeItems;
        public FairyGUI.GTextField textDailyRechargeNum;
        public FairyGUI.GTextField textTime;

        /// <summary>
        /// Lookups run in field order. If listRechargeItems is missing, for example, both buttons
        /// are already bound when NullReferenceException is thrown.
        /// </summary>
        public MidFestivalActivityDailyChargeView(FairyGUI.GComponent root)
        {
            this.btnGoRecharge = root.GetChild("btnGoRecharge").asButton;
            this.btnTips = root.GetChild("btnTips").asButton;
            this.listRechargeItems = root.GetChild("listRechargeItems").asList;
            this.textDailyRechargeNum = root.GetChild("textDailyRechargeNum").asTextField;
            this.textTime = root.GetChild("textTime").asTextField;
        }
    }
}

/*
 * Binds a button, a list and a text field named btnGoBingo, listItem and textTime from a FairyGUI
 * component. A missing name throws during construction.
 */
namespace TALNEZOGame
{
    public class MidFestivalActivityBingoConChargeView
    {
        public FairyGUI.GButton btnGoBingo;
        public FairyGUI.GList listItem;
        public FairyGUI.GTextField textTime;

        public MidFestivalActivityBingoConChargeView(FairyGUI.GComponent root)
        {
            this.btnGoBingo = root.GetChild("btnGoBingo").asButton;
            this.listItem = root.GetChild("listItem").asList;
            this.textTime = root.GetChild("textTime").asTextField;
        }
    }
}

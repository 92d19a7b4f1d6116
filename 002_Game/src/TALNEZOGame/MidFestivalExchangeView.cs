/*
 * Binds a button, a list and a text field named btnTips, listItem and textTime from a FairyGUI
 * component. A missing name throws during construction.
 */
namespace TALNEZOGame
{
    public class MidFestivalExchangeView
    {
        public FairyGUI.GButton btnTips;
        public FairyGUI.GList listItem;
        public FairyGUI.GTextField textTime;

        public MidFestivalExchangeView(FairyGUI.GComponent root)
        {
            this.btnTips = root.GetChild("btnTips").asButton;
            this.listItem = root.GetChild("listItem").asList;
            this.textTime = root.GetChild("textTime").asTextField;
        }
    }
}

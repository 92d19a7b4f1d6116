/*
 * Binds btnGoTaoTaoLe, listItem and textTime from a FairyGUI component. Apart from the button
 * name, its lookups match the bingo charge view's exactly.
 */
namespace TALNEZOGame
{
    public class MidFestivalActivityPetConChargeView
    {
        public FairyGUI.GButton btnGoTaoTaoLe;
        public FairyGUI.GList listItem;
        public FairyGUI.GTextField textTime;

        public MidFestivalActivityPetConChargeView(FairyGUI.GComponent root)
        {
            this.btnGoTaoTaoLe = root.GetChild("btnGoTaoTaoLe").asButton;
            this.listItem = root.GetChild("listItem").asList;
            this.textTime = root.GetChild("textTime").asTextField;
        }
    }
}

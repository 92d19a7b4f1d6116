/*
 * Binds a button, a list and three text fields named btnGo, listItem, textTime, textDes_1 and
 * textDes_2 from a FairyGUI component. Each must exist or the constructor throws.
 */
namespace TALNEZOGame
{
    public class MidFestivalRefMonsterView
    {
        public FairyGUI.GButton btnGo;
        public FairyGUI.GList listItem;
        public FairyGUI.GTextField textTime;
        public FairyGUI.GTextField textDes_1;
        public FairyGUI.GTextField textDes_2;

        public MidFestivalRefMonsterView(FairyGUI.GComponent root)
        {
            this.btnGo = root.GetChild("btnGo").asButton;
            this.listItem = root.GetChild("listItem").asList;
            this.textTime = root.GetChild("textTime").asTextField;
            this.textDes_1 = root.GetChild("textDes_1").asTextField;
            this.textDes_2 = root.GetChild("textDes_2").asTextField;
        }
    }
}

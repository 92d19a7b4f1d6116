/*
 * Binds one controller, a button, a list and three text fields from a FairyGUI component. The
 * child names match the monster view's, with the ctShowGo controller added.
 */
namespace TALNEZOGame
{
    public class MidFestivalFindNpcView
    {
        public FairyGUI.Controller ctShowGo;
        public FairyGUI.GButton btnGo;
        public FairyGUI.GList listItem;
        public FairyGUI.GTextField textTime;
        public FairyGUI.GTextField textDes_1;
        public FairyGUI.GTextField textDes_2;

        public MidFestivalFindNpcView(FairyGUI.GComponent root)
        {
            // ctShowGo is null, without error, if the component has no controller of that name.
            this.ctShowGo = root.GetController("ctShowGo");
            this.btnGo = root.GetChild("btnGo").asButton;
            this.listItem = root.GetChild("listItem").asList;
            this.textTime = root.GetChild("textTime").asTextField;
            this.textDes_1 = root.GetChild("textDes_1").asTextField;
            this.textDes_2 = root.GetChild("textDes_2").asTextField;
        }
    }
}

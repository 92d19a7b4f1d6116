/*
 * Binds two controllers and fourteen named children of a FairyGUI component to public fields.
 * Apart from btnIdle and btnRun, it looks up the same names, with the same types, as the
 * weapon-pack view, where btnWeapon_1 and btnWeapon_2 take their place. The constructor only
 * stores references: it sets no controller page and registers no click or touch listener.
 */
namespace TALNEZOGame
{
    public class MidFestivalFashionPackView
    {
        public FairyGUI.Controller ctrlModel;
        public FairyGUI.Controller ctrlType;
        public FairyGUI.GComponent com_model;
        public FairyGUI.GButton btnIdle;
        public FairyGUI.GButton btnRun;
        public FairyGUI.GLabel labelTip1;
        public FairyGUI.GButton btnGet;
        public FairyGUI.GButton btnPre;
        public FairyGUI.GButton btnNext;
        public FairyGUI.GGraph modelTouch;
        public FairyGUI.GList listAttr;
        public FairyGUI.GList listReward;
        public FairyGUI.GTextField textTime;
        public FairyGUI.GTextField textDes;
        public FairyGUI.GTextField textTips_1;
        public FairyGUI.GTextField textDes_1;

        public MidFestivalFashionPackView(FairyGUI.GComponent root)
        {
            // GetController returns null for an absent name, so ctrlModel and ctrlType need a null
            // check before use if the package may omit them.
            this.ctrlModel = root.GetController("ctrlModel");
            this.ctrlType = root.GetController("ctrlType");
            this.com_model = root.GetChild("com_model").asCom;
            this.btnIdle = root.GetChild("btnIdle").asButton;
            this.btnRun = root.GetChild("btnRun").asButton;
            this.labelTip1 = root.GetChild("labelTip1").asLabel;
            this.btnGet = root.GetChild("btnGet").asButton;
            this.btnPre = root.GetChild("btnPre").asButton;
            this.btnNext = root.GetChild("btnNext").asButton;
            // modelTouch is read with asGraph, so the child must be a GGraph or this field is
            // null. No touch listener is attached here.
            this.modelTouch = root.GetChild("modelTouch").asGraph;
            this.listAttr = root.GetChild("listAttr").asList;
            this.listReward = root.GetChild("listReward").asList;
            this.textTime = root.GetChild("textTime").asTextField;
            this.textDes = root.GetChild("textDes").asTextField;
            this.textTips_1 = root.GetChild("textTips_1").asTextField;
            this.textDes_1 = root.GetChild("textDes_1").asTextField;
        }
    }
}

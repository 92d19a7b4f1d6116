/*
 * Binds two controllers and fourteen named children of a FairyGUI component to public fields.
 * Apart from btnWeapon_1 and btnWeapon_2, the names and types match the fashion-pack view's, where
 * btnIdle and btnRun stand instead. The constructor only stores references: no controller page,
 * model or listener is set.
 */
namespace TALNEZOGame
{
    public class MidFestivalWeaponPackView
    {
        public FairyGUI.Controller ctrlModel;
        public FairyGUI.Controller ctrlType;
        public FairyGUI.GComponent com_model;
        public FairyGUI.GButton btnWeapon_1;
        public FairyGUI.GButton btnWeapon_2;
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

        public MidFestivalWeaponPackView(FairyGUI.GComponent root)
        {
            this.ctrlModel = root.GetController("ctrlModel");
            this.ctrlType = root.GetController("ctrlType");
            this.com_model = root.GetChild("com_model").asCom;
            // btnWeapon_1 and btnWeapon_2 are separate button fields. Nothing here groups them or
            // ties them to ctrlType.
            this.btnWeapon_1 = root.GetChild("btnWeapon_1").asButton;
            this.btnWeapon_2 = root.GetChild("btnWeapon_2").asButton;
            this.labelTip1 = root.GetChild("labelTip1").asLabel;
            this.btnGet = root.GetChild("btnGet").asButton;
            this.btnPre = root.GetChild("btnPre").asButton;
            this.btnNext = root.GetChild("btnNext").asButton;
            // modelTouch must be a GGraph in the editor, or asGraph leaves this field null.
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

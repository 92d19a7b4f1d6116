/*
 * Binds two controllers and eleven named children of a FairyGUI component to public fields: a
 * label, two buttons, five nested components, a group and two lists. Nothing is shown, hidden or
 * filled here.
 */
namespace TALNEZOGame
{
    public class MidEquipStrengthView
    {
        public FairyGUI.Controller Function;
        public FairyGUI.Controller EquipPos;
        public FairyGUI.GLabel comBg;
        public FairyGUI.GButton onequip;
        public FairyGUI.GButton bao;
        public FairyGUI.GComponent Intensify;
        public FairyGUI.GComponent add;
        public FairyGUI.GComponent upgrade;
        public FairyGUI.GComponent dragon;
        public FairyGUI.GComponent moneyBar;
        public FairyGUI.GGroup CONTENT;
        public FairyGUI.GList equiplist;
        public FairyGUI.GList tabList;

        public MidEquipStrengthView(FairyGUI.GComponent root)
        {
            // Function and EquipPos come from GetController and are null, without error, if the
            // component has no controller of that name.
            this.Function = root.GetController("Function");
            this.EquipPos = root.GetController("EquipPos");
            this.comBg = root.GetChild("comBg").asLabel;
            this.onequip = root.GetChild("onequip").asButton;
            this.bao = root.GetChild("bao").asButton;
            // These five asCom lookups accept any GComponent subclass, so the fields stay non-null
            // even if a child is a button or a list. A missing name still throws.
            this.Intensify = root.GetChild("Intensify").asCom;
            this.add = root.GetChild("add").asCom;
            this.upgrade = root.GetChild("upgrade").asCom;
            this.dragon = root.GetChild("dragon").asCom;
            this.moneyBar = root.GetChild("moneyBar").asCom;
            this.CONTENT = root.GetChild("CONTENT").asGroup;
            this.equiplist = root.GetChild("equiplist").asList;
            this.tabList = root.GetChild("tabList").asList;
        }
    }
}

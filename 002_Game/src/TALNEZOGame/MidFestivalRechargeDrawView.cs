/*
 * Binds one controller, one transition and twenty-eight named children of a FairyGUI component to
 * public fields. The ten award buttons are separate fields rather than a list, so code that walks
 * them must name each one. Adding an eleventh in the editor needs a new field and a new lookup
 * line here. gotype and t0 come from calls that return null rather than throw when the name is
 * missing, unlike the child lookups.
 */
namespace TALNEZOGame
{
    public class MidFestivalRechargeDrawView
    {
        public FairyGUI.Controller gotype;
        public FairyGUI.Transition t0;
        public FairyGUI.GButton btnGoRecharge;
        public FairyGUI.GButton chou;
        public FairyGUI.GButton checkbox;
        /// <summary>
        /// award1 to award10 are looked up one by one. Their numbering lives only in these strings,
        /// so a child renamed in the editor fails here with NullReferenceException.
        /// </summary>
        public FairyGUI.GButton award1;
        public FairyGUI.GButton award2;
        public FairyGUI.GButton award3;
        public FairyGUI.GButton award4;
        public FairyGUI.GButton award5;
        public FairyGUI.GButton award6;
        public FairyGUI.GButton award7;
        public FairyGUI.GButton award8;
        public FairyGUI.GButton award9;
        public FairyGUI.GButton award10;
        public FairyGUI.GButton slcheckbox;
        public FairyGUI.GButton helptip;
        public FairyGUI.GComponent comBar;
        /// <summary>
        /// awardlist is read with asGroup, so it is a GGroup, not a GList, and offers no item
        /// access.
        /// </summary>
        public FairyGUI.GGroup awardlist;
        /// <summary>
        /// select and pointer are GImage fields. asImage yields null if either child is a loader or
        /// any other type.
        /// </summary>
        public FairyGUI.GImage select;
        public FairyGUI.GImage pointer;
        public FairyGUI.GLoader bg;
        public FairyGUI.GLoader loader_item;
        public FairyGUI.GTextField allnum;
        public FairyGUI.GTextField des;
        public FairyGUI.GTextField nodenum;
        public FairyGUI.GTextField labTime;
        public FairyGUI.GTextField text_item_name;
        public FairyGUI.GTextField textDailyRechargeNum;
        public FairyGUI.GTextField txtCount;

        public MidFestivalRechargeDrawView(FairyGUI.GComponent root)
        {
            this.gotype = root.GetController("gotype");
            // GetTransition returns null for an unknown name, so t0 needs a null check before Play
            // is called on it.
            this.t0 = root.GetTransition("t0");
            this.btnGoRecharge = root.GetChild("btnGoRecharge").asButton;
            this.chou = root.GetChild("chou").asButton;
            this.checkbox = root.GetChild("checkbox").asButton;
            this.award1 = root.GetChild("award1").asButton;
            this.award2 = root.GetChild("award2").asButton;
            this.award3 = root.GetChild("award3").asButton;
            this.award4 = root.GetChild("award4").asButton;
            this.award5 = root.GetChild("award5").asButton;
            this.award6 = root.GetChild("award6").asButton;
            this.award7 = root.GetChild("award7").asButton;
            this.award8 = root.GetChild("award8").asButton;
            this.award9 = root.GetChild("award9").asButton;
            this.award10 = root.GetChild("award10").asButton;
            this.slcheckbox = root.GetChild("slcheckbox").asButton;
            this.helptip = root.GetChild("helptip").asButton;
            this.comBar = root.GetChild("comBar").asCom;
            this.awardlist = root.GetChild("awardlist").asGroup;
            this.select = root.GetChild("select").asImage;
            this.pointer = root.GetChild("pointer").asImage;
            this.bg = root.GetChild("bg").asLoader;
            this.loader_item = root.GetChild("loader_item").asLoader;
            this.allnum = root.GetChild("allnum").asTextField;
            this.des = root.GetChild("des").asTextField;
            this.nodenum = root.GetChild("nodenum").asTextField;
            this.labTime = root.GetChild("labTime").asTextField;
            this.text_item_name = root.GetChild("text_item_name").asTextField;
            this.textDailyRechargeNum = root.GetChild("textDailyRechargeNum").asTextField;
            this.txtCount = root.GetChild("txtCount").asTextField;
        }
    }
}

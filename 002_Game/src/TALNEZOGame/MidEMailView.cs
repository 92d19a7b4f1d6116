/*
 * Binds one controller and eighteen named children of a FairyGUI component to public fields, so
 * other code can switch states and drive the widgets. All lookups happen once, in field order, in
 * the constructor. The first missing child name aborts construction with NullReferenceException,
 * while a missing showC controller only leaves that field null.
 */
namespace TALNEZOGame
{
    public class MidEMailView
    {
        public FairyGUI.Controller showC;
        public FairyGUI.GLabel panelbg;
        public FairyGUI.GButton AllGetBtn;
        public FairyGUI.GButton AllDelete;
        /// <summary>
        /// contentTextList is read with asCom, so it is a plain GComponent, not a GList. List
        /// members such as numItems are not reachable through this field.
        /// </summary>
        public FairyGUI.GComponent contentTextList;
        public FairyGUI.GButton deleteBtn;
        public FairyGUI.GButton getBtn;
        /// <summary>
        /// The four groups are bound with asGroup. The constructor leaves their visibility exactly
        /// as the editor set it.
        /// </summary>
        public FairyGUI.GGroup noMail;
        public FairyGUI.GGroup Award;
        public FairyGUI.GGroup showMail;
        public FairyGUI.GGroup panel;
        public FairyGUI.GList MailList;
        public FairyGUI.GList awardList;
        /// <summary>
        /// GRichTextField derives from GTextField, so asRichTextField yields null when the child is
        /// a plain text field. Each of these five children must be rich text in the editor.
        /// </summary>
        public FairyGUI.GRichTextField numText;
        public FairyGUI.GRichTextField num;
        public FairyGUI.GRichTextField contentTitle;
        public FairyGUI.GRichTextField contentTitleTime;
        public FairyGUI.GRichTextField awardTitle;
        public FairyGUI.GTextField tabTitle;

        public MidEMailView(FairyGUI.GComponent root)
        {
            this.showC = root.GetController("showC");
            this.panelbg = root.GetChild("panelbg").asLabel;
            this.AllGetBtn = root.GetChild("AllGetBtn").asButton;
            this.AllDelete = root.GetChild("AllDelete").asButton;
            this.contentTextList = root.GetChild("contentTextList").asCom;
            this.deleteBtn = root.GetChild("deleteBtn").asButton;
            this.getBtn = root.GetChild("getBtn").asButton;
            this.noMail = root.GetChild("noMail").asGroup;
            this.Award = root.GetChild("Award").asGroup;
            this.showMail = root.GetChild("showMail").asGroup;
            this.panel = root.GetChild("panel").asGroup;
            this.MailList = root.GetChild("MailList").asList;
            this.awardList = root.GetChild("awardList").asList;
            this.numText = root.GetChild("numText").asRichTextField;
            this.num = root.GetChild("num").asRichTextField;
            this.contentTitle = root.GetChild("contentTitle").asRichTextField;
            this.contentTitleTime = root.GetChild("contentTitleTime").asRichTextField;
            this.awardTitle = root.GetChild("awardTitle").asRichTextField;
            this.tabTitle = root.GetChild("tabTitle").asTextField;
        }
    }
}

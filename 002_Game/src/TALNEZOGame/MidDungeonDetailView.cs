/*
 * Binds one FairyGUI component's four controllers and thirty-five named children to typed public
 * fields, all in the constructor, so other code can read and drive them without repeated lookups.
 * Nothing here holds logic or state beyond these references. The constructor is the only code
 * shown that assigns the fields. If the component's children are replaced later, the fields keep
 * pointing at the objects found at construction time.
 */
namespace TALNEZOGame
{
    /// <summary>
    /// Every field is public and mutable, so any caller can overwrite a reference. There is no null
    /// check on any of them, and nothing here refreshes them.
    /// </summary>
    public class MidDungeonDetailView
    {
        /// <summary>
        /// GetController returns null for an unknown name instead of throwing. These four
        /// controllers can therefore be null without any error at construction, and need a check
        /// before use if the package may omit them.
        /// </summary>
        public FairyGUI.Controller ctTeam;
        public FairyGUI.Controller ctType;
        public FairyGUI.Controller ctLimit;
        public FairyGUI.Controller cFamily;
        public FairyGUI.GLabel com_bg;
        public FairyGUI.GButton btnTip;
        public FairyGUI.GLabel objDungeonName;
        public FairyGUI.GLabel objDes;
        public FairyGUI.GLabel objTitleInfo;
        public FairyGUI.GButton btnInfoTip;
        public FairyGUI.GLabel labRewardTimes;
        public FairyGUI.GLabel objTitleReward;
        public FairyGUI.GButton btnFamilyTips;
        public FairyGUI.GButton btnMatching;
        public FairyGUI.GButton btnStartMatch;
        public FairyGUI.GButton btnFindTeam;
        public FairyGUI.GButton btnEnter;
        public FairyGUI.GButton btnCleanUp;
        public FairyGUI.GComponent comConfirm;
        public FairyGUI.GGroup LIMIT;
        public FairyGUI.GGroup group_family;
        public FairyGUI.GGroup MAIN;
        public FairyGUI.GImage objLimit;
        public FairyGUI.GList listDungeon;
        public FairyGUI.GList listReward;
        public FairyGUI.GList listRewardLimit;
        public FairyGUI.GList listDSReward;
        public FairyGUI.GLoader imgDungeon;
        public FairyGUI.GRichTextField costText1;
        public FairyGUI.GTextField lblPlayerCount;
        public FairyGUI.GTextField txtPlayerCount;
        public FairyGUI.GTextField lblTimeLimit;
        public FairyGUI.GTextField txtTimeLimit;
        public FairyGUI.GTextField lblBestTime;
        public FairyGUI.GTextField txtBestTime;
        public FairyGUI.GTextField lblRecomAtk;
        public FairyGUI.GTextField txtRecomAtk;
        public FairyGUI.GTextField txtLimitTime;
        public FairyGUI.GTextField text_degree;

        /// <summary>
        /// The root must contain every child name below. Each GetChild result is dereferenced at
        /// once, so an unknown name throws NullReferenceException on its line, and the fields above
        /// it stay assigned. A child of the wrong type leaves its field null instead, because the
        /// asX properties are as-casts.
        /// </summary>
        public MidDungeonDetailView(FairyGUI.GComponent root)
        {
            this.ctTeam = root.GetController("ctTeam");
            this.ctType = root.GetController("ctType");
            this.ctLimit = root.GetController("ctLimit");
            this.cFamily = root.GetController("cFamily");
            // com_bg is read with asLabel, so the background child must be a GLabel or a subclass
            // such as GButton for this field to be non-null.
            this.com_bg = root.GetChild("com_bg").asLabel;
            this.btnTip = root.GetChild("btnTip").asButton;
            this.objDungeonName = root.GetChild("objDungeonName").asLabel;
            this.objDes = root.GetChild("objDes").asLabel;
            this.objTitleInfo = root.GetChild("objTitleInfo").asLabel;
            this.btnInfoTip = root.GetChild("btnInfoTip").asButton;
            this.labRewardTimes = root.GetChild("labRewardTimes").asLabel;
            this.objTitleReward = root.GetChild("objTitleReward").asLabel;
            this.btnFamilyTips = root.GetChild("btnFamilyTips").asButton;
            this.btnMatching = root.GetChild("btnMatching").asButton;
            this.btnStartMatch = root.GetChild("btnStartMatch").asButton;
            this.btnFindTeam = root.GetChild("btnFindTeam").asButton;
            this.btnEnter = root.GetChild("btnEnter").asButton;
            this.btnCleanUp = root.GetChild("btnCleanUp").asButton;
            this.comConfirm = root.GetChild("comConfirm").asCom;
            // GetChild compares names case-sensitively, so LIMIT and MAIN must match the editor's
            // names letter for letter.
            this.LIMIT = root.GetChild("LIMIT").asGroup;
            this.group_family = root.GetChild("group_family").asGroup;
            this.MAIN = root.GetChild("MAIN").asGroup;
            this.objLimit = root.GetChild("objLimit").asImage;
            // The four lists are bound but not filled here: the constructor sets no item renderer
            // and no item count.
            this.listDungeon = root.GetChild("listDungeon").asList;
            this.listReward = root.GetChild("listReward").asList;
            this.listRewardLimit = root.GetChild("listRewardLimit").asList;
            this.listDSReward = root.GetChild("listDSReward").asList;
            this.imgDungeon = root.GetChild("imgDungeon").asLoader;
            // costText1 is the only rich-text field in this view. asRichTextField yields null if
            // the child is a plain GTextField, so the editor type must match.
            this.costText1 = root.GetChild("costText1").asRichTextField;
            this.lblPlayerCount = root.GetChild("lblPlayerCount").asTextField;
            this.txtPlayerCount = root.GetChild("txtPlayerCount").asTextField;
            this.lblTimeLimit = root.GetChild("lblTimeLimit").asTextField;
            this.txtTimeLimit = root.GetChild("txtTimeLimit").asTextField;
            this.lblBestTime = root.GetChild("lblBestTime").asTextField;
            this.txtBestTime = root.GetChild("txtBestTime").asTextField;
            this.lblRecomAtk = root.GetChild("lblRecomAtk").asTextField;
            this.txtRecomAtk = root.GetChild("txtRecomAtk").asTextField;
            this.txtLimitTime = root.GetChild("txtLimitTime").asTextField;
            this.text_degree = root.GetChild("text_degree").asTextField;
        }
    }
}

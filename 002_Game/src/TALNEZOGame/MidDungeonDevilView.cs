/*
 * Caches twenty-four named children of one FairyGUI component as typed public fields, all set in
 * the constructor. Unlike the detail view it binds no controllers. Beside the rich cost text it
 * binds a cost loader and a plain cost text field. No widget is changed here, so every text, icon
 * and list keeps its editor state until other code fills it.
 */
namespace TALNEZOGame
{
    /// <summary>
    /// The class has no behaviour of its own. The constructor is the only code here that assigns
    /// these references.
    /// </summary>
    public class MidDungeonDevilView
    {
        public FairyGUI.GLabel com_bg;
        public FairyGUI.GLabel objDungeonName;
        public FairyGUI.GLabel objDes;
        public FairyGUI.GLabel objTitleInfo;
        public FairyGUI.GButton btnInfoTip;
        public FairyGUI.GLabel objTitleReward;
        public FairyGUI.GButton btnFindTeam;
        public FairyGUI.GButton btnEnter;
        public FairyGUI.GList listDungeon;
        public FairyGUI.GList listReward;
        public FairyGUI.GList listBossReward;
        public FairyGUI.GLoader imgDungeon;
        /// <summary>
        /// costLoader and imgDungeon are both GLoader, so only their child-name strings tell them
        /// apart. Swapping the strings below would swap the images with no error.
        /// </summary>
        public FairyGUI.GLoader costLoader;
        public FairyGUI.GRichTextField costText1;
        public FairyGUI.GTextField lblPlayerCount;
        public FairyGUI.GTextField txtPlayerCount;
        public FairyGUI.GTextField lblRewardCount;
        public FairyGUI.GTextField txtRewardCount;
        public FairyGUI.GTextField lblTimeLimit;
        public FairyGUI.GTextField txtTimeLimit;
        public FairyGUI.GTextField lblRecomAtk;
        public FairyGUI.GTextField txtRecomAtk;
        public FairyGUI.GTextField limtText;
        public FairyGUI.GTextField costText;

        /// <summary>
        /// Each GetChild result is used with no null check, so the root must contain every listed
        /// name. Otherwise construction throws NullReferenceException at the first missing one, and
        /// no object is returned.
        /// </summary>
        public MidDungeonDevilView(FairyGUI.GComponent root)
        {
            this.com_bg = root.GetChild("com_bg").asLabel;
            this.objDungeonName = root.GetChild("objDungeonName").asLabel;
            this.objDes = root.GetChild("objDes").asLabel;
            this.objTitleInfo = root.GetChild("objTitleInfo").asLabel;
            this.btnInfoTip = root.GetChild("btnInfoTip").asButton;
            this.objTitleReward = root.GetChild("objTitleReward").asLabel;
            this.btnFindTeam = root.GetChild("btnFindTeam").asButton;
            this.btnEnter = root.GetChild("btnEnter").asButton;
            this.listDungeon = root.GetChild("listDungeon").asList;
            this.listReward = root.GetChild("listReward").asList;
            this.listBossReward = root.GetChild("listBossReward").asList;
            this.imgDungeon = root.GetChild("imgDungeon").asLoader;
            this.costLoader = root.GetChild("costLoader").asLoader;
            this.costText1 = root.GetChild("costText1").asRichTextField;
            this.lblPlayerCount = root.GetChild("lblPlayerCount").asTextField;
            this.txtPlayerCount = root.GetChild("txtPlayerCount").asTextField;
            this.lblRewardCount = root.GetChild("lblRewardCount").asTextField;
            this.txtRewardCount = root.GetChild("txtRewardCount").asTextField;
            this.lblTimeLimit = root.GetChild("lblTimeLimit").asTextField;
            this.txtTimeLimit = root.GetChild("txtTimeLimit").asTextField;
            this.lblRecomAtk = root.GetChild("lblRecomAtk").asTextField;
            this.txtRecomAtk = root.GetChild("txtRecomAtk").asTextField;
            // limtText is looked up by exactly that spelling, so the editor child must carry the
            // same name.
            this.limtText = root.GetChild("limtText").asTextField;
            this.costText = root.GetChild("costText").asTextField;
        }
    }
}

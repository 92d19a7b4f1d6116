/*
 * Binds fourteen named children of a FairyGUI component to public fields in one constructor: a
 * label, three buttons, a nested component, a list, two loaders and six text fields. No values are
 * written to the widgets here. Texts, icons and list items keep whatever the editor gave them
 * until other code sets them.
 */
namespace TALNEZOGame
{
    public class MidDungeonTowerView
    {
        public FairyGUI.GLabel comBg;
        public FairyGUI.GButton createTeamBtn;
        public FairyGUI.GButton limitEnterBtn;
        public FairyGUI.GButton enterBtn;
        public FairyGUI.GComponent modelCom;
        public FairyGUI.GList rewardList;
        public FairyGUI.GLoader allCostLoad;
        public FairyGUI.GLoader costLoad;
        public FairyGUI.GTextField countText;
        public FairyGUI.GTextField timeText;
        public FairyGUI.GTextField allCostText;
        public FairyGUI.GTextField costText;
        public FairyGUI.GTextField countTimeText;
        public FairyGUI.GTextField levelText;

        public MidDungeonTowerView(FairyGUI.GComponent root)
        {
            this.comBg = root.GetChild("comBg").asLabel;
            this.createTeamBtn = root.GetChild("createTeamBtn").asButton;
            this.limitEnterBtn = root.GetChild("limitEnterBtn").asButton;
            this.enterBtn = root.GetChild("enterBtn").asButton;
            // asCom succeeds for any GComponent subclass, so modelCom is non-null even if that
            // child is a button or a label.
            this.modelCom = root.GetChild("modelCom").asCom;
            this.rewardList = root.GetChild("rewardList").asList;
            // allCostLoad and costLoad are paired with allCostText and costText only by name.
            // Nothing here links a loader to its text.
            this.allCostLoad = root.GetChild("allCostLoad").asLoader;
            this.costLoad = root.GetChild("costLoad").asLoader;
            this.countText = root.GetChild("countText").asTextField;
            this.timeText = root.GetChild("timeText").asTextField;
            this.allCostText = root.GetChild("allCostText").asTextField;
            this.costText = root.GetChild("costText").asTextField;
            this.countTimeText = root.GetChild("countTimeText").asTextField;
            this.levelText = root.GetChild("levelText").asTextField;
        }
    }
}

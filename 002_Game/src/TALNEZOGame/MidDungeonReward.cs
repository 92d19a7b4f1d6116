/*
 * Binds a transition, a group, a list and a loader from one FairyGUI component. GetTransition
 * gives null for an unknown name instead of throwing, so ts needs a check before Play.
 */
namespace TALNEZOGame
{
    public class MidDungeonReward
    {
        public FairyGUI.Transition ts;
        public FairyGUI.GGroup MAIN;
        public FairyGUI.GList listItem;
        public FairyGUI.GLoader imgBg;

        public MidDungeonReward(FairyGUI.GComponent root)
        {
            this.ts = root.GetTransition("ts");
            this.MAIN = root.GetChild("MAIN").asGroup;
            this.listItem = root.GetChild("listItem").asList;
            this.imgBg = root.GetChild("imgBg").asLoader;
        }
    }
}

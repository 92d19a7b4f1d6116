/*
 * Binds three named buttons of a FairyGUI component to public fields in the constructor. A missing
 * name throws NullReferenceException there, while a child that is not a button leaves its field
 * null.
 */
namespace TALNEZOGame
{
    public class MidDungeonEntrancePanel
    {
        public FairyGUI.GButton btnQuestion;
        public FairyGUI.GButton dailyEntrance;
        public FairyGUI.GButton teamEntrance;

        public MidDungeonEntrancePanel(FairyGUI.GComponent root)
        {
            this.btnQuestion = root.GetChild("btnQuestion").asButton;
            this.dailyEntrance = root.GetChild("dailyEntrance").asButton;
            this.teamEntrance = root.GetChild("teamEntrance").asButton;
        }
    }
}

/*
 * Binds a label, a progress bar, two buttons and a list from a FairyGUI component into public
 * fields. No timing or list logic lives here.
 */
namespace TALNEZOGame
{
    public class MidDungeonReadyView
    {
        public FairyGUI.GLabel bgview;
        public FairyGUI.GProgressBar barTime;
        public FairyGUI.GButton btnReady;
        public FairyGUI.GButton btnCancel;
        public FairyGUI.GList listPlayer;

        public MidDungeonReadyView(FairyGUI.GComponent root)
        {
            this.bgview = root.GetChild("bgview").asLabel;
            // asProgress casts to GProgressBar, so barTime is null unless that child really is a
            // progress bar.
            this.barTime = root.GetChild("barTime").asProgress;
            this.btnReady = root.GetChild("btnReady").asButton;
            this.btnCancel = root.GetChild("btnCancel").asButton;
            this.listPlayer = root.GetChild("listPlayer").asList;
        }
    }
}

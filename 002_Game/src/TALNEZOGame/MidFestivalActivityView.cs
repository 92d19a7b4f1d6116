/*
 * Binds two nested components, a button, a list and two loaders from a FairyGUI component into
 * public fields. No event handler or content is attached here.
 */
namespace TALNEZOGame
{
    public class MidFestivalActivityView
    {
        public FairyGUI.GComponent panelContainer;
        public FairyGUI.GButton btnClose;
        public FairyGUI.GComponent comMoneyBar;
        public FairyGUI.GList listTab;
        public FairyGUI.GLoader loaderBg;
        public FairyGUI.GLoader loaderTitle;

        public MidFestivalActivityView(FairyGUI.GComponent root)
        {
            // panelContainer and comMoneyBar are read with asCom, so any component subclass
            // satisfies them.
            this.panelContainer = root.GetChild("panelContainer").asCom;
            this.btnClose = root.GetChild("btnClose").asButton;
            this.comMoneyBar = root.GetChild("comMoneyBar").asCom;
            this.listTab = root.GetChild("listTab").asList;
            this.loaderBg = root.GetChild("loaderBg").asLoader;
            this.loaderTitle = root.GetChild("loaderTitle").asLoader;
        }
    }
}

/*
 * Caches five named children of a FairyGUI component (a label, a button, a list and two text
 * fields) so callers can fill them without repeated lookups.
 */
namespace TALNEZOGame
{
    public class MidDungeonRecordView
    {
        public FairyGUI.GLabel comBg;
        public FairyGUI.GButton btnShare;
        public FairyGUI.GList listRank;
        public FairyGUI.GTextField txtDungeonName;
        public FairyGUI.GTextField txtTime;

        /// <summary>
        /// GetChild's result is used without a null check, so a child missing from root throws
        /// NullReferenceException on its line.
        /// </summary>
        public MidDungeonRecordView(FairyGUI.GComponent root)
        {
            this.comBg = root.GetChild("comBg").asLabel;
            this.btnShare = root.GetChild("btnShare").asButton;
            this.listRank = root.GetChild("listRank").asList;
            this.txtDungeonName = root.GetChild("txtDungeonName").asTextField;
            this.txtTime = root.GetChild("txtTime").asTextField;
        }
    }
}

/*
 * Binds a loader and two text fields named icon, title and textCount from a FairyGUI component.
 * All three names must exist or construction throws NullReferenceException.
 */
namespace TALNEZOGame
{
    public class MidDungeonMainEntrance
    {
        public FairyGUI.GLoader icon;
        public FairyGUI.GTextField title;
        public FairyGUI.GTextField textCount;

        public MidDungeonMainEntrance(FairyGUI.GComponent root)
        {
            this.icon = root.GetChild("icon").asLoader;
            this.title = root.GetChild("title").asTextField;
            this.textCount = root.GetChild("textCount").asTextField;
        }
    }
}

/*
 * Binds listItem and textTime from a FairyGUI component. Either name missing throws
 * NullReferenceException in the constructor.
 */
namespace TALNEZOGame
{
    public class MidFestivalLoginRewardsView
    {
        public FairyGUI.GList listItem;
        public FairyGUI.GTextField textTime;

        public MidFestivalLoginRewardsView(FairyGUI.GComponent root)
        {
            this.listItem = root.GetChild("listItem").asList;
            this.textTime = root.GetChild("textTime").asTextField;
        }
    }
}

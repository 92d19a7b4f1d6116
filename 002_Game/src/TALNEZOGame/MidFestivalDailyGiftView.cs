/*
 * Binds the listGift list and the textTime text field of a FairyGUI component. The gift view looks
 * up the same two names.
 */
namespace TALNEZOGame
{
    public class MidFestivalDailyGiftView
    {
        public FairyGUI.GList listGift;
        public FairyGUI.GTextField textTime;

        public MidFestivalDailyGiftView(FairyGUI.GComponent root)
        {
            this.listGift = root.GetChild("listGift").asList;
            this.textTime = root.GetChild("textTime").asTextField;
        }
    }
}

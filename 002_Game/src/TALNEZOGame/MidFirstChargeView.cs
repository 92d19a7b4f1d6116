/*
 * Binds three controllers and eight named children of a FairyGUI component to public fields: five
 * buttons, a graph, an image and a list. No state is selected and no handler is attached here.
 */
namespace TALNEZOGame
{
    public class MidFirstChargeView
    {
        public FairyGUI.Controller DayIndex;
        public FairyGUI.Controller IsBuy;
        public FairyGUI.Controller cJob;
        public FairyGUI.GButton BtnTag1;
        public FairyGUI.GButton BtnTag2;
        public FairyGUI.GButton BtnTag3;
        public FairyGUI.GButton BtnBuy;
        public FairyGUI.GButton BtnClose;
        public FairyGUI.GGraph graphEff;
        public FairyGUI.GImage imgRed;
        public FairyGUI.GList RewardItemList;

        public MidFirstChargeView(FairyGUI.GComponent root)
        {
            // DayIndex, IsBuy and cJob come from GetController and are null, without error, if
            // absent. Every child lookup below throws on a missing name.
            this.DayIndex = root.GetController("DayIndex");
            this.IsBuy = root.GetController("IsBuy");
            this.cJob = root.GetController("cJob");
            this.BtnTag1 = root.GetChild("BtnTag1").asButton;
            this.BtnTag2 = root.GetChild("BtnTag2").asButton;
            this.BtnTag3 = root.GetChild("BtnTag3").asButton;
            this.BtnBuy = root.GetChild("BtnBuy").asButton;
            this.BtnClose = root.GetChild("BtnClose").asButton;
            this.graphEff = root.GetChild("graphEff").asGraph;
            this.imgRed = root.GetChild("imgRed").asImage;
            this.RewardItemList = root.GetChild("RewardItemList").asList;
        }
    }
}

/*
 * Binds the reward popup's children to typed fields, including tranBingo, which is fetched with
 * GetTransition; callers play it and fill rewardItem, imgBg and imgTitle through these references.
 */
using FairyGUI;

public class MidPddShopTurnRewardView
{
    public Transition tranBingo;
    public GButton rewardItem;
    public GButton btnMask;
    public GLoader imgBg;
    public GLoader imgTitle;
    public MidPddShopTurnRewardView(GComponent root)
    {
        tranBingo = root.GetTransition("tranBingo");
        rewardItem = root.GetChild("rewardItem").asButton;
        btnMask = root.GetChild("btnMask").asButton;
        imgBg = root.GetChild("imgBg").asLoader;
        imgTitle = root.GetChild("imgTitle").asLoader;
    }
}

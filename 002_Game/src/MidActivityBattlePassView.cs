/*
 * Resolves the named children of a FairyGUI component into typed public fields in one constructor
 * pass. Other code can then set the progress bar, buttons, reward list and texts directly.
 */
using FairyGUI;

public class MidActivityBattlePassView
{
    public GButton btnClose;
    public GProgressBar battlePassBar;
    public GButton btnTask;
    public GButton btnExp;
    public GButton btnClaim;
    public GComponent showItem_2;
    public GComponent showItem_3;
    public GComponent showItem_4;
    public GButton btnBuyPass;
    public GImage buyPassLock;
    public GList rewardList;
    /// <summary>
    /// Unlike showItem_2 to showItem_4, this child is bound with asLoader, so the child named
    /// showItem_1 must be a loader or this field stays null.
    /// </summary>
    public GLoader showItem_1;
    public GTextField textBattlePassLevel;
    public GTextField textTips;
    public GTextField textActTime;
    public GTextField textGetRewardTime;
    public GTextField buyTips;
    public GTextField textShowReward;

    /// <summary>
    /// Each name must exist under root, because GetChild returns null for an unknown name and the
    /// following as-cast then throws.
    /// </summary>
    public MidActivityBattlePassView(GComponent root)
    {
        btnClose = root.GetChild("btnClose").asButton;
        battlePassBar = root.GetChild("battlePassBar").asProgress;
        btnTask = root.GetChild("btnTask").asButton;
        btnExp = root.GetChild("btnExp").asButton;
        btnClaim = root.GetChild("btnClaim").asButton;
        showItem_2 = root.GetChild("showItem_2").asCom;
        showItem_3 = root.GetChild("showItem_3").asCom;
        showItem_4 = root.GetChild("showItem_4").asCom;
        btnBuyPass = root.GetChild("btnBuyPass").asButton;
        buyPassLock = root.GetChild("buyPassLock").asImage;
        rewardList = root.GetChild("rewardList").asList;
        showItem_1 = root.GetChild("showItem_1").asLoader;
        textBattlePassLevel = root.GetChild("textBattlePassLevel").asTextField;
        textTips = root.GetChild("textTips").asTextField;
        textActTime = root.GetChild("textActTime").asTextField;
        textGetRewardTime = root.GetChild("textGetRewardTime").asTextField;
        buyTips = root.GetChild("buyTips").asTextField;
        textShowReward = root.GetChild("textShowReward").asTextField;
    }
}

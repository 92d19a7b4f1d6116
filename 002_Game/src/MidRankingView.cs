/*
 * Binds the ranking panel: the c1 controller, close, my-rank and reward buttons, type and rank
 * lists, a background loader, and text fields for the title, score, level, guild and name.
 */
using FairyGUI;

public class MidRankingView
{
    public Controller c1;
    public GButton btnClose;
    public GButton btnMyRank;
    public GButton btnRewardShow;
    public GList typelist;
    public GList ranklist;
    public GLoader imgBg;
    public GTextField txtTitle;
    public GLoader jobLoader;
    public GTextField scoreText;
    public GTextField levelText;
    public GTextField guildText;
    public GTextField nameText;
    public MidRankingView(GComponent root)
    {
        c1 = root.GetController("c1");
        btnClose = root.GetChild("btnClose").asButton;
        btnMyRank = root.GetChild("btnMyRank").asButton;
        btnRewardShow = root.GetChild("btnRewardShow").asButton;
        typelist = root.GetChild("typelist").asList;
        ranklist = root.GetChild("ranklist").asList;
        imgBg = root.GetChild("imgBg").asLoader;
        txtTitle = root.GetChild("txtTitle").asTextField;
        // jobLoader is the only field whose name differs from its child's: it is found under job,
        // so searching the layout for jobLoader finds nothing.
        jobLoader = root.GetChild("job").asLoader;
        scoreText = root.GetChild("scoreText").asTextField;
        levelText = root.GetChild("levelText").asTextField;
        guildText = root.GetChild("guildText").asTextField;
        nameText = root.GetChild("nameText").asTextField;
    }
}

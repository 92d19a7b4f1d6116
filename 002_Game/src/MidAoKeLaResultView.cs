/*
 * Resolves two controllers and the named buttons, group, image, lists and texts of a FairyGUI
 * component into public fields. A result screen's code can then switch its states and fill its
 * lists without further lookups.
 */
using FairyGUI;

public class MidAoKeLaResultView
{
    public Controller ctHasData;
    public Controller ctShare;
    public GButton btnShare;
    public GButton btnClose;
    public GButton btnMask;
    /// <summary>
    /// Bound as a group, so setting its visibility shows or hides its member objects together. It
    /// has no children of its own to fetch.
    /// </summary>
    public GGroup rankGuild;
    public GImage bg;
    public GList rankList;
    public GList listChanel;
    public GTextField txtMyGuildRank;
    public GTextField txtGuildScore;
    public GTextField txtMyScore;
    public GTextField txtTitle;

    public MidAoKeLaResultView(GComponent root)
    {
        ctHasData = root.GetController("ctHasData");
        ctShare = root.GetController("ctShare");
        btnShare = root.GetChild("btnShare").asButton;
        btnClose = root.GetChild("btnClose").asButton;
        btnMask = root.GetChild("btnMask").asButton;
        rankGuild = root.GetChild("rankGuild").asGroup;
        bg = root.GetChild("bg").asImage;
        rankList = root.GetChild("rankList").asList;
        listChanel = root.GetChild("listChanel").asList;
        txtMyGuildRank = root.GetChild("txtMyGuildRank").asTextField;
        txtGuildScore = root.GetChild("txtGuildScore").asTextField;
        txtMyScore = root.GetChild("txtMyScore").asTextField;
        txtTitle = root.GetChild("txtTitle").asTextField;
    }
}

/*
 * Draws the championship knockout bracket: the rounds of sixteen, eight and four, and the final.
 * UpdateBattleGroupItem draws each match into a named child component from the model's per-stage
 * match info. On show, the view asks the server for the current stage's info, but only in battle
 * or in the watch map, and then draws whatever the model already holds.
 * OnChampionshipsSupportUpdate redraws the whole bracket. When the player is neither in battle nor
 * in the watch map, the view offers to enter the watch map. Team buttons carry a MatchTeamInfo and
 * open the team panel on click.
 */
using System;
using FairyGUI;
using Google.Protobuf.Collections;
using NetCmd;
using UnityEngine;

public class ChampionMatchInfoView : UIViewBase
{
    /// <summary>
    /// These values are used directly as page indexes of each team button's ctWin controller.
    /// </summary>
    private enum EnumResult
    {
        None = 0,
        Win = 1,
        Lose = 2
    }

    /// <summary>
    /// These values are used directly as page indexes of the ctState controller.
    /// </summary>
    private enum EnumTeamState
    {
        Fighting = 0,
        Finish = 1
    }

    private GTextField txtChampion;


    public override void OnCreate(object obj = null)
    {
        txtChampion = view.GetChild("txtChampion").asTextField;
    }

    public override void OnShow(object obj = null)
    {
        ReqStageInfo();
        UpdateUI();

        if (
            !ChampionshipsModel.Instance.IsInWatchMap() &&
            !ChampionshipsModel.Instance.IsBattle())
        {
            // Accepting calls EnterWatchMap, which still refuses at early stages.
            ToolManager.Instance.ShowCheck(LanguageManager.Get("ToolManager_1") /*确认*/, LanguageManager.Get("Championships_13") /*已匹配对手，是否进入观战地图？*/, EnterWatchMap);
        }
    }
    
    private void EnterWatchMap()
    {
        // This compares enum order: at RoundThirtyTwo or any earlier stage, only a tip is shown
        // and no request is sent.
        if (ChampionshipsModel.Instance.GetCurChampionshipStage() <= EnumChampionStage.RoundThirtyTwo)
        {
            ToolManager.Instance.ShowLineTip(LanguageManager.Get("Championships_14"));
            return;
        }

        ChampionshipsModule.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.EnterWatchMap, 0, 0, 0, 0);
    }

    private void ReqStageInfo()
    {
        // Outside battle and the watch map, no request is sent and the view shows cached data
        // only.
        if (!ChampionshipsModel.Instance.IsBattle() && !ChampionshipsModel.Instance.IsInWatchMap())
        {
            return;
        }

        var curStage = ChampionshipsModel.Instance.GetCurChampionshipStage();
        ChampionshipsModule.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.ReqStageInfo, (uint)curStage, 0, 0, 0);
    }

    /// <summary>
    /// Takes an object parameter so it can be registered directly as the support-update listener.
    /// </summary>
    private void UpdateUI(object obj = null)
    {
        UpdateRound16();
        UpdateRound8();
        UpdateRound4();
        UpdateRoundFinal();
    }

    private void UpdateRound16()
    {
        // Match indexes 1 to 8 map to the children round16_1 to round16_8 and to the winner marks
        // img16_i_1 (team A) and img16_i_2 (team B).
        for (int i = 1; i < 9; i++)
        {
            ChampionshipBattleInfo info = ChampionshipsModel.Instance.GetChampionshipStageInfo(EnumChampionStage.RoundSixTeen, (uint)i);

            // Requiring a nonzero WinTeamId keeps an undecided match (WinTeamId 0) from marking a
            // side whose team id is also 0.
            view.GetChild($"img16_{i}_1").asImage.visible =
                info != null && info.WinTeamId > 0 && info.WinTeamId == info.TeamA.Id;

            view.GetChild($"img16_{i}_2").asImage.visible =
                info != null && info.WinTeamId > 0 && info.WinTeamId == info.TeamB.Id;

            var round16 = view.GetChild($"round16_{i}").asCom;
            UpdateBattleGroupItem(round16, info, EnumChampionStage.RoundSixTeen);
        }
    }

    /// <summary>
    /// Fills one match component: team titles, result and state pages, scores, the own-team
    /// highlight and, in the current stage, a support bar. Results start as None and Fighting.
    /// Missing info or a team id of 0 forces Lose with the "none" title, and a decided match
    /// overrides both sides with Win or Lose and Finish.
    /// </summary>
    private void UpdateBattleGroupItem(GComponent com, ChampionshipBattleInfo info, EnumChampionStage stage)
    {
        var team1 = com.GetChild("team1").asButton;
        var team2 = com.GetChild("team2").asButton;
        var barVS = com.GetChild("barVS").asProgress;
        // The bar is hidden by default; only a match in the stage now being played, with at least
        // one real team, shows it.
        barVS.visible = false;
        var team1Result = EnumResult.None;
        var team1State = EnumTeamState.Fighting;
        var team2Result = EnumResult.None;
        var team2State = EnumTeamState.Fighting;
        var curStage = ChampionshipsModel.Instance.GetCurChampionshipStage();
        var inStage = curStage == stage;

        if (info == null)
        {
            team1.title = LanguageManager.Get("Championships_7"); //无
            team2.title = LanguageManager.Get("Championships_7"); //无
            team1Result = EnumResult.Lose;
            team2Result = EnumResult.Lose;
        }
        else if (inStage)
        {
            if (info.TeamA.Id > 0 || info.TeamB.Id > 0)
            {
                barVS.visible = true;
                var supportA = ChampionshipsModel.Instance.GetSupportTimes(info.TeamA.Id);
                var supportB = ChampionshipsModel.Instance.GetSupportTimes(info.TeamB.Id);
                barVS.GetChild("txtValue1").asTextField.text = supportA.ToString();
                barVS.GetChild("txtValue2").asTextField.text = supportB.ToString();
                // Example: supportA 3 and supportB 1 give value 3 of max 4, so team A's side fills
                // three quarters of the bar.
                barVS.value = supportA;
                barVS.max = supportA + supportB;
            }
        }
        if (info != null && info.TeamA.Id > 0)
        {
            team1.title = ChampionshipsModel.Instance.FormatTeamName(info.TeamA.Name);
            // Both id fields take the team id; stage and match index let the team panel find this
            // match.
            MatchTeamInfo matchInfo = new MatchTeamInfo(info.TeamA.Id, (int)stage, info.Index, info.TeamA.Id);
            team1.data = matchInfo;
        }
        else
        {
            team1.title = LanguageManager.Get("Championships_7"); //无
            team1Result = EnumResult.Lose;
        }

        if (info != null && info.WinTeamId > 0)
        {
            // Runs after the title block, so a decided match replaces the Lose set for a missing
            // team.
            team1Result = info.WinTeamId == info.TeamA.Id ? EnumResult.Win : EnumResult.Lose;
            team1State = EnumTeamState.Finish;
        }

        var myTeamID = ChampionshipsModel.Instance.GetMyTeamId();
        // myTeamID must be positive, so an empty side with id 0 is never marked as the player's
        // own.
        var isSelftTeamA = info != null && (myTeamID > 0) && (info.TeamA.Id == myTeamID);
        UpdateTeamItem(team1, team1Result, team1State, info != null ? info.TeamA.Score : 0, isSelftTeamA);
        if (info != null && info.TeamB.Id > 0)
        {
            team2.title = ChampionshipsModel.Instance.FormatTeamName(info.TeamB.Name);
            MatchTeamInfo matchInfo = new MatchTeamInfo(info.TeamB.Id, (int)stage, info.Index, info.TeamB.Id);
            team2.data = matchInfo;
        }
        else
        {
            team2.title = LanguageManager.Get("Championships_7"); //无
            team2Result = EnumResult.Lose;
        }

        if (info != null && info.WinTeamId > 0)
        {
            team2Result = info.WinTeamId == info.TeamB.Id ? EnumResult.Win : EnumResult.Lose;
            team2State = EnumTeamState.Finish;
        }

        var isSelftTeamB = info != null && (myTeamID > 0) && (info.TeamB.Id == myTeamID);
        UpdateTeamItem(team2, team2Result, team2State, info != null ? info.TeamB.Score : 0, isSelftTeamB);
    }

    private void UpdateRound8()
    {
        // Four matches, drawn into the children round8_1 to round8_4.
        for (int i = 1; i < 5; i++)
        {
            ChampionshipBattleInfo info =
                ChampionshipsModel.Instance.GetChampionshipStageInfo(EnumChampionStage.RoundEight, (uint)i);

            view.GetChild($"img8_{i}_1").asImage.visible =
                info != null && info.WinTeamId > 0 && info.WinTeamId == info.TeamA.Id;

            view.GetChild($"img8_{i}_2").asImage.visible =
                info != null && info.WinTeamId > 0 && info.WinTeamId == info.TeamB.Id;

            var round8 = view.GetChild($"round8_{i}").asCom;
            UpdateBattleGroupItem(round8, info, EnumChampionStage.RoundEight);
        }
    }

    private void UpdateRound4()
    {
        // Two matches, drawn into the children round4_1 and round4_2.
        for (int i = 1; i < 3; i++)
        {
            ChampionshipBattleInfo info =
                ChampionshipsModel.Instance.GetChampionshipStageInfo(EnumChampionStage.RoundFour, (uint)i);

            view.GetChild($"img4_{i}_1").asImage.visible =
                info != null && info.WinTeamId > 0 && info.WinTeamId == info.TeamA.Id;

            view.GetChild($"img4_{i}_2").asImage.visible =
                info != null && info.WinTeamId > 0 && info.WinTeamId == info.TeamB.Id;

            var round4 = view.GetChild($"round4_{i}").asCom;
            UpdateBattleGroupItem(round4, info, EnumChampionStage.RoundFour);
        }
    }

    private void UpdateRoundFinal()
    {
        // The final is match index 1 of RoundFinal, so no loop is needed.
        ChampionshipBattleInfo info =
            ChampionshipsModel.Instance.GetChampionshipStageInfo(EnumChampionStage.RoundFinal, 1);
        //匹配成功之前，state中最后的finish状态是未选中值，所以还显示旧数据，此处专事处理
        view.GetChild("img2_1").asImage.visible =
            info != null && info.WinTeamId > 0 && info.WinTeamId == info.TeamA.Id;
        view.GetChild("img2_2").asImage.visible =
            info != null && info.WinTeamId > 0 && info.WinTeamId == info.TeamB.Id;

        var final = view.GetChild("round2").asCom;
        UpdateBattleGroupItem(final, info, EnumChampionStage.RoundFinal);
        //匹配成功之前，champion中为旧数据，此处专事处理
        if (info != null && info.WinTeamId > 0)
        {
            // The champion name comes from whichever side's id equals WinTeamId; until a winner
            // exists, the "none" text is shown.
            txtChampion.text = ChampionshipsModel.Instance.FormatTeamName(info.WinTeamId == info.TeamA.Id ? info.TeamA.Name : info.TeamB.Name);
        }
        else
        {
            txtChampion.text = LanguageManager.Get("Championships_7");
        }

        var curStage = ChampionshipsModel.Instance.GetCurChampionshipStage();
        var inStage = curStage == EnumChampionStage.RoundFinal;
        // The VS image shows only while the final is the current stage, has at least one team and
        // is still undecided.
        view.GetChild("imgFinalVS").asImage.visible = (info != null && (info.TeamA.Id > 0 || info.TeamB.Id > 0) && info.WinTeamId == 0) && inStage;
    }

    /// <summary>
    /// Sets the result, state and self controllers and the score. onClick.Set replaces the previous
    /// handler, so repeated redraws don't stack click handlers.
    /// </summary>
    private void UpdateTeamItem(GButton team, EnumResult result, EnumTeamState state, uint score, bool isSelf)
    {
        var teamResult = team.GetController("ctWin");
        var teamState = team.GetController("ctState");
        var teamScore = team.GetChild("txtScore").asTextField;
        teamResult.selectedIndex = (int)result;
        teamState.selectedIndex = (int)state;
        teamScore.text = score.ToString();
        team.onClick.Set(OnClickTeam);
        var ctSelf = team.GetController("ctSelf");
        // Page 1 highlights the player's own team and page 0 is the normal look.
        ctSelf.selectedIndex = isSelf ? 1 : 0;
    }

    private void OnClickTeam(EventContext context)
    {
        var comBtn = context.sender as GButton;
        // A button with no MatchTeamInfo attached does nothing when clicked.
        if (comBtn.data == null)
        {
            return;
        }

        // The team panel opens only in battle or in the watch map, the same condition ReqStageInfo
        // uses.
        if (!ChampionshipsModel.Instance.IsBattle() && !ChampionshipsModel.Instance.IsInWatchMap())
        {
            return;
        }

        var data = (MatchTeamInfo)comBtn.data;
        UIMgr.Instance.ShowPanel(UIDefine.ChampionshipsTeamView, 0, false, data);
    }

    public override void OnAddUIListener()
    {
        // Each support update redraws all four rounds and the champion text.
        AddListener(UIEventType.OnChampionshipsSupportUpdate, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnChampionshipsSupportUpdate, UpdateUI);
    }
}

/// <summary>
/// Click payload for a bracket team button: the team id (held in both id and teamId), the stage as
/// an int, and the match index.
/// </summary>
public class MatchTeamInfo
{
    public uint id;
    public int stage;
    public uint matchIdx;
    public uint teamId;

    public MatchTeamInfo(uint id, int stage, uint matchIdx, uint teamId)
    {
        this.id = id;
        this.stage = stage;
        this.matchIdx = matchIdx;
        this.teamId = teamId;
    }
}

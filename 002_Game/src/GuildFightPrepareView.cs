/*
 * Fills the preparation panel of a guild or territory dungeon and sends its start and call
 * requests. UpdateUI stores the DuplicateMeta and shows recommended combat, player count and level
 * beside the current player count. OnClickBtnBattle needs that stored meta and asks for
 * confirmation before StartBattle sends operation 4. The call button sends operation 8, shares a
 * 30 second cooldown through GuildDungeonModel.LasCllTime and counts it down with _callTimer,
 * which StopTimer and OnHide release. Requests go to GuildDungeonModule inside a guild dungeon, or
 * to TerritoryModule inside the territory KaiHuang dungeon.
 */
using FairyGUI;
using GameFramework;
using NetCmd;
using UnityEngine;


public class GuildFightPrepareView: UIViewBase
{

    private GTextField _txtRcCP;
    private GTextField _txtRcPlayer;
    private GTextField _txtCurPlayer;
    private GTextField _txtDupLevel;
    private GButton _btnBattle;
    private GButton _btnZhaoJi;

    private Controller _ctShowHp;
    private GLabel _labCurHp;
    private GButton _btnTip;

    /// <summary>
    /// Set by UpdateUI; until then the battle button does nothing.
    /// </summary>
    private DuplicateMeta dpMeta;
    public override void OnCreate(object obj = null)
    {
        _txtRcCP = view.GetChild("txtRcCP").asTextField;
        _txtRcPlayer = view.GetChild("txtRcPlayer").asTextField;
        _txtCurPlayer = view.GetChild("txtCurPlayer").asTextField;
        _txtDupLevel = view.GetChild("txtDupLevel").asTextField;
        _btnBattle = view.GetChild("btnBattle").asButton;
        _btnZhaoJi = view.GetChild("btnZhaoJi").asButton;
        _btnBattle.onClick.Set(OnClickBtnBattle);
        _btnZhaoJi.onClick.Set(OnClickBtnZhaoJi);

        _ctShowHp = view.GetController("ctShowHp");
        _labCurHp = view.GetChild("labCurHp").asLabel;
        // btnTip is looked up inside the labCurHp label, not in the view.
        _btnTip = _labCurHp.GetChild("btnTip").asButton;
        _btnTip.onClick.Set(OnClickBtnTip);
    }
    
    private void OnClickBtnTip(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Guildduplicate_Tip6",null);
    }

    private void OnClickBtnZhaoJi(EventContext context)
    {
        // Seconds left of the 30 second cooldown: with LasCllTime 100 and Time.time 112.4 this is
        // 17.6 truncated to 17, and the tip shows 17.
        int lastCallTime = (int)(Singleton<GuildDungeonModel>.Instance.LasCllTime + 30 - Time.time);
        // A LasCllTime of 0 counts as never called, so the first press skips the cooldown.
        if (Singleton<GuildDungeonModel>.Instance.LasCllTime > 0 && lastCallTime > 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("GuildDungeon_47", lastCallTime));
            return;
        }
        bool isLeader = Singleton<GuildDungeonModel>.Instance.IsHaveAuthority();
        bool isSysGuild = Singleton<GuildModel>.Instance.IsSystemGuild();
        // Only players with guild dungeon authority or members of a system guild may call.
        if (!isLeader && !isSysGuild)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_18");
            return;
        }
        if (Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon())
        {
            Singleton<GuildDungeonModule>.Instance.SendSeasonDupOpt(8);
        }
        else if (Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
        {
            Singleton<TerritoryModule>.Instance.SendTerritoryDupOpt((uint)Singleton<TerritoryModel>.Instance.GetCurTDMeta().TerritoryId, 8);
        }

        // The time is kept in the shared model so the cooldown outlives this view, and any running
        // timer is stopped before a new one replaces it.
        Singleton<GuildDungeonModel>.Instance.LasCllTime = (int)Time.time;
        StopTimer();
        _callTimer = Singleton<TimeManager>.Instance.StartTimer(30, 1, OnTimer, true);
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_16");

    }
    private void OnTimer(float arg1, bool arg2)
    {
        // While arg1 is positive it is shown truncated to whole seconds, so 12.7 becomes "12s";
        // otherwise the timer is released and the normal label returns.
        if (arg1 > 0)
        {
            _btnZhaoJi.title = string.Format("{0}s", (int)arg1);
            return;
        }
        StopTimer();
        _btnZhaoJi.text = LanguageManager.Get("GuildDungeon_48");
    }

    public void UpdateUI(DuplicateMeta meta)
    {
        if (meta == null)
        {
            return;
        }
        // OnHide stops the countdown, so the label is restored here when the view is refreshed
        // after the cooldown has passed.
        if ((int)(Singleton<GuildDungeonModel>.Instance.LasCllTime + 30 - Time.time)<=0)
        {
            _btnZhaoJi.text = LanguageManager.Get("GuildDungeon_48");
        }
        dpMeta = meta;
        _txtRcCP.text = dpMeta.Combat.ToString();
        int recommend = dpMeta.Recommend;
        uint curNum = Singleton<DungeonModel>.Instance.curDungeonInfo.PlayerNum;
        _txtRcPlayer.text = recommend.ToString();
        _txtDupLevel.text = dpMeta.LimitLevel.ToString();

        // The current count gets one color at or above the recommendation and another below it.
        var isMore = curNum >= recommend;
        using (zstring.Block())
        {
            string color = isMore ? "e5e2cd" : "a73939";
            _txtCurPlayer.text = string.Format("[color=#{0}]{1}[/color]", color, curNum);
        }

        if (Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
        {
            _ctShowHp.selectedIndex = 1;
            int terriId = Singleton<TerritoryModel>.Instance.GetPrepareTerriId();
            _labCurHp.title = Singleton<TerritoryModel>.Instance.GetKaiHuangMonsterHpShow(terriId);
        }
        else
        {
            _ctShowHp.selectedIndex = 0;
        }
    }

    private void OnClickBtnBattle(EventContext context)
    {
        if (dpMeta == null)
        {
            return;
        }
        uint curNum = Singleton<DungeonModel>.Instance.curDungeonInfo.PlayerNum;

        // The met color differs from UpdateUI's, and the dialog text takes the recommendation, the
        // color and the current count in that order.
        var isMore = curNum >= dpMeta.Recommend;
        string color = isMore ? "628d3e" : "a73939";

        // StartBattle runs only if the player confirms the check dialog.
        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("GuildDungeon_38", dpMeta.Recommend, color, curNum), StartBattle);

    }

    private void StartBattle()
    {
        // In the guild dungeon, members of a system guild also count as having authority, while
        // the territory dungeon uses TerritoryModel's own authority check; outside both dungeons
        // nothing is sent.
        if (Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon())
        {
            bool isLeader = Singleton<GuildDungeonModel>.Instance.IsHaveAuthority();
            bool isSysGuild = Singleton<GuildModel>.Instance.IsSystemGuild();
            if (isLeader || isSysGuild)
            {
                Singleton<GuildDungeonModule>.Instance.SendSeasonDupOpt(4);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_18");
            }
        }
        else if (Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
        {
            if (Singleton<TerritoryModel>.Instance.IsHaveAuthority())
            {
                Singleton<TerritoryModule>.Instance.SendTerritoryDupOpt((uint)Singleton<TerritoryModel>.Instance.GetCurTDMeta().TerritoryId,4);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("GuildDungeon_18");

            }
        }
    }
    /// <summary>
    /// Countdown for the call button; null when no countdown runs.
    /// </summary>
    private Timer _callTimer;

    private void StopTimer()
    {
        if (_callTimer != null)
        {
            _callTimer.Stop();
            _callTimer = null;
        }
    }

    /// <summary>
    /// Stops the countdown so it does not keep ticking while the view is hidden; LasCllTime still
    /// holds the cooldown.
    /// </summary>
    public override void OnHide()
    {
        StopTimer();
    }

}

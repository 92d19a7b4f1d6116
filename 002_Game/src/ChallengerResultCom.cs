/*
 * Shows one player's challenger fortress settlement figures and an optional exit countdown.
 * ConstructFromXML caches the named children once. SetData fills each text's "arg" variable from
 * ChallengerModel's settlement data. SetLifeTime arms an absolute deadline, and Updata, which the
 * owning panel calls every frame, refreshes the countdown label and clicks the exit button when
 * time runs out.
 */
using UnityEngine;
using System;
using FairyGUI;
using FairyGUI.Utils;

public class ChallengerResultCom : GComponent
{
    public const string URL = "ui://Challenger/ChallengerResultCom";

    private GTextField _mySNum;
    private GTextField _teamName;
    private GTextField _teamLv;
    private GTextField _teamPlayer;
    private GTextField _killNum;
    private GTextField _killSNum;
    private GTextField _helpNum;
    private GTextField _helpSNum;
    private GTextField _gatherNum;
    private GTextField _gatherSNum;
    private GTextField _teamNum;
    private GTextField _myRank;
    private GTextField _teamRank;
    private GTextField _residueNum;
    private GButton _btnTips;
    private GButton _btnExit;

    /// <summary>
    /// The deadline as an absolute server second; 0 means no countdown is running.
    /// </summary>
    private int _endTime = 0;
    /// <summary>
    /// The earliest server time at which Updata may refresh the label again.
    /// </summary>
    private double _lastUpdataTime = 0;
    /// <summary>
    /// Children are fetched by name with `as`, so a missing or differently typed child leaves its
    /// field null.
    /// </summary>
    public override void ConstructFromXML(XML xml)
    {
        _mySNum = GetChild("mySNum") as GTextField;
        _teamName = GetChild("teamName") as GTextField;
        _teamLv = GetChild("teamLv") as GTextField;
        _teamPlayer = GetChild("teamPlayer") as GTextField;
        _killNum = GetChild("killNum") as GTextField;
        _killSNum = GetChild("killSNum") as GTextField;
        _helpNum = GetChild("helpNum") as GTextField;
        _helpSNum = GetChild("helpSNum") as GTextField;
        _gatherNum = GetChild("gatherNum") as GTextField;
        _gatherSNum = GetChild("gatherSNum") as GTextField;
        _teamNum = GetChild("teamNum") as GTextField;
        _myRank = GetChild("myRank") as GTextField;
        _teamRank = GetChild("teamRank") as GTextField;
        _residueNum = GetChild("residueNum") as GTextField;
        _btnTips = GetChild("btnTips") as GButton;
        _btnExit = GetChild("btnExit") as GButton;

        _btnTips.onClick.Add(() =>
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("challenger_tips3", null, "", "", false);
        });
    }

    public void SetData()
    {
        // Uses the current control config, whereas the rank view's title uses
        // GetLastChallengerFortressControlCfg.
        ChallengerFortressControlMeta controlMeta = Singleton<ChallengerModel>.Instance.GetChallengerFortressControlCfg();
        ChallengerFortressMeta fortressMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerFortressDB, controlMeta.ID) as ChallengerFortressMeta;
        ChallengerFortressSettlementData _dataData = Singleton<ChallengerModel>.Instance.ChallengerFortressSettlementData;
        // SetVar fills the text template's "arg" variable, and FlushVars applies it to the shown
        // text.
        _myRank.SetVar("arg", _dataData.Rank.ToString()).FlushVars();
        //动态获取
        _mySNum.SetVar("arg", _dataData.Score.ToString()).FlushVars();
        _killNum.SetVar("arg", _dataData.KillCount.ToString()).FlushVars();
        // The kill score is the kill count times KillReward[1]; for example 4 kills with a value
        // of 50 gives 200. Assists use KillReward[2], so KillReward needs at least three entries.
        _killSNum.SetVar("arg", (_dataData.KillCount * fortressMeta.KillReward[1]).ToString()).FlushVars();
        _helpNum.SetVar("arg", _dataData.AssistingCount.ToString()).FlushVars();
        _helpSNum.SetVar("arg", (_dataData.AssistingCount * fortressMeta.KillReward[2]).ToString()).FlushVars();

        // The team is numbered as 1000 plus TeamId; for example 25 shows "T.1025".
        _teamName.SetVar("arg", string.Format("T.{0}", 1000+_dataData.TeamId)).FlushVars();
        _teamLv.SetVar("arg", _dataData.TeamLevel.ToString()).FlushVars();
        _teamPlayer.SetVar("arg", _dataData.TeamCaptionName.ToString()).FlushVars();

        _gatherNum.SetVar("arg", _dataData.CollectCount.ToString()).FlushVars();
        _gatherSNum.SetVar("arg", _dataData.CollectScore.ToString()).FlushVars();

        // Both _teamNum and _teamRank show TeamRank.
        _teamNum.SetVar("arg", _dataData.TeamRank.ToString()).FlushVars();

        _teamRank.SetVar("arg", _dataData.TeamRank.ToString()).FlushVars();
        _residueNum.SetVar("arg", _dataData.ResidueTeam.ToString()).FlushVars();
    }

    /// <summary>
    /// Only a positive time arms the countdown: at server second 1000 a time of 10 sets _endTime to
    /// 1010, and Set replaces any earlier click handler with callBack. Zero or negative disables
    /// the countdown and hides the button.
    /// </summary>
    public void SetLifeTime(int time, EventCallback0 callBack)
    {
        if (time > 0)
        {
            _btnExit.visible = true;
            _endTime = time + Singleton<TimeManager>.Instance.ServerTimeSecInt;
            _btnExit.onClick.Set(callBack);
        }
        else
        {
            _endTime = 0;
            _btnExit.visible = false;
        }
    }

    public void Updata()
    {
        // Exits early when no countdown is armed or the next refresh time has not been reached
        // yet.
        if (_endTime == 0 || _lastUpdataTime - Singleton<TimeManager>.Instance.ServerTimeSecDouble > 0)
        {
            return;
        }
        _lastUpdataTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble + 0.5d;
        // The remaining seconds are clamped at 0 so the label never shows a negative value.
        _btnExit.title = LanguageManager.GetFormat("Global_OKCD", Math.Max(0, _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt));
        // The deadline passes only once the server second is past _endTime, for example at 1011
        // for 1010. _endTime is cleared first, so the callback fires once.
        if (_endTime < Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            _endTime = 0;
            _btnExit.onClick.Call();
            _btnExit.visible = false;
        }
    }
}

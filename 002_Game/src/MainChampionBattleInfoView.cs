/*
 * Shows a championship match header: both team names and scores, a stage countdown, and buttons
 * for the result and rank panels. OnShow loads the control meta with id 0 and fills the texts. It
 * then either switches to the watch-map state or starts a one-second timer that rewrites the
 * countdown from the current stage. Info, stage-change and over events refresh the names, scores
 * and result button, and OnDisable stops the timer.
 */
using FairyGUI;

public class MainChampionBattleInfoView :UIViewBase
{
    private GTextField _txtTeam1Nmae;
    private GTextField _txtTeam2Nmae;
    private GTextField _txtTeam1Score;
    private GTextField _txtTeam2Score;
    private GTextField _txtTime;
    private GButton _btnResult;
    private GButton _btnMatchInfo;
    private Timer _timer;
    private ChampionshipCtrlMeta _meta;
    private Controller _ctState;

    public override void OnCreate(object obj = null)
    {
        _txtTeam1Nmae = view.GetChild("txtTeam1Nmae").asTextField;
        _txtTeam2Nmae = view.GetChild("txtTeam2Nmae").asTextField;
        _txtTeam1Score = view.GetChild("txtTeam1Score").asTextField;
        _txtTeam2Score = view.GetChild("txtTeam2Score").asTextField;
        _txtTime = view.GetChild("txtTime").asTextField;
        _btnResult = view.GetChild("btnResult").asButton;
        _btnMatchInfo = view.GetChild("btnMatchInfo").asButton;
        _ctState        = view.GetController("ctState");
        _btnResult.onClick.Set(OnClickResult);
        _btnMatchInfo.onClick.Set(OnClickMatchInfo);
        // Binds the match-info button to the red-dot state of the rank-button function; OnDestroy
        // removes the binding before the base teardown.
        RedManager.Instance.AddObjectBind(_btnMatchInfo,(int)FunctionStateEnum.csRankButton,0,0);
    }

    public override void OnDestroy()
    {
        RedManager.Instance.RemoveObjectBind(_btnMatchInfo);
        base.OnDestroy();
    }

    private void OnClickMatchInfo()
    {
        UIMgr.Instance.ShowPanel(UIDefine.ChampionshipsRankView,0,false,0);
    }

    private void OnClickResult()
    {
        UIMgr.Instance.ShowPanel(UIDefine.ChampionshipsResultView);
    }

    public override void OnShow(object obj = null)
    {
        _meta = DaoManager.Instance.Query(DBName.ChampionshipCtrlDB, 0, true) as ChampionshipCtrlMeta;
        UpdateUI();
        // In the watch map no countdown timer is started.
        if (ChampionshipsModel.Instance.IsInWatchMap())
        {
            _ctState.selectedIndex = 1;
        }
        else
        {
            _ctState.selectedIndex = 0;
            StartTimer();
        }
    }

    private void UpdateUI(object obj = null)
    {
        var info = ChampionshipsModel.Instance.GetChampionScoreInfo();
        // With no score info, the previous texts stay as they are.
        if(info == null)
            return;
        // An empty team name shows the Championships_8 text instead of the formatted name.
        _txtTeam1Nmae.text = string.IsNullOrEmpty(info.teamAName) ? LanguageManager.Get("Championships_8") : ChampionshipsModel.Instance.FormatTeamName(info.teamAName);
        _txtTeam2Nmae.text = string.IsNullOrEmpty(info.teamBName) ? LanguageManager.Get("Championships_8") : ChampionshipsModel.Instance.FormatTeamName(info.teamBName);
        _txtTeam1Score.text = info.teamAScore.ToString();
        _txtTeam2Score.text = info.teamBScore.ToString();
        // The result button appears only after settlement, and not in observe mode.
        _btnResult.visible  = ChampionshipsModel.Instance.IsSettlement() && !HeroModel.Instance.IsObMod();
    }

    private void StartTimer()
    {
        // Stopping first keeps a second OnShow from leaving two timers running.
        StopTimer();
       _timer = TimeManager.Instance.StartTimer(0, 1f, OnTimer, true, "");
    }
    
    private void OnTimer(float arg1, bool arg2)
    {
        var isOver = ChampionshipsModel.Instance.IsSettlement();
        var curStage = ChampionshipsModel.Instance.GetCurChampionshipStage();
        var surplusTime = ChampionshipsModel.Instance.GetCurStageRemainTime(curStage);
        var cStage = (int) ChampionshipsModel.Instance.GetCurChampionshipStage();
        // The stage number keys the meta's TimeName table; a stage with no entry shows the
        // DungeonDetail_10 text instead of a countdown.
        if (!_meta.TimeName.ContainsKey(cStage))
        {
            _txtTime.text = LanguageManager.Get("DungeonDetail_10");
        }
        else if(isOver)
        {
            _txtTime.text = LanguageManager.GetFormat("Championships_4", _meta.TimeName[cStage],
                TimeManager.Instance.GetCountdownTime(surplusTime,true,true));
        }
        else
        {
            _txtTime.text = LanguageManager.GetFormat("Championships_3", _meta.TimeName[cStage],
                TimeManager.Instance.GetCountdownTime(surplusTime,true,true));
        }
    }

    private void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    public override void OnDisable()
    {
        StopTimer();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnChampionshipsInfo,UpdateUI);
        AddListener(UIEventType.OnChampionshipsStageChange,UpdateUI);
        AddListener(UIEventType.OnChampionshipsOver,UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnChampionshipsInfo,UpdateUI);
        RemoveListener(UIEventType.OnChampionshipsStageChange,UpdateUI);
        RemoveListener(UIEventType.OnChampionshipsOver,UpdateUI);
    }
}

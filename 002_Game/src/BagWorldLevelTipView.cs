/*
 * Centered popup on the world level: it shows the current level, the hero level as progress toward
 * it, and a countdown to the next season stage. Its buttons close it or jump to the season view or
 * to page 2 of the skill view.
 */
using FairyGUI;

public class BagWorldLevelTipView : UIPanelBase
{
	MidBagWorldLevelTipView _uiMid;
	Timer _timer;

    public override void OnInitUIMid()
	{
        _uiMid  = new MidBagWorldLevelTipView(view);
    }

	public override void OnCreate(object obj = null)
	{
        view.Center();
        InitMaskLayer();
        _uiMid.btnOk.onClick.Set(() => { Hide(); });
        _uiMid.btnToSkill.onClick.Set(OnClickBtnToSkill);
        _uiMid.btnToSeason.onClick.Set(OnClickBtnToSeason);
    }
    
    private void OnClickBtnToSeason(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonView, 0, false, null, true, false, null);
        Hide();
    }
    
    private void OnClickBtnToSkill(EventContext context)
    {
        Hide();
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillView, 2, true, null, true, false, null);
    }

    public override void OnShow(object obj = null)
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        int curLevel = Singleton<SeasonModel>.Instance.GetCurWorldLevel();
        _uiMid.txtLevel.text = curLevel.ToString();
        _uiMid.txtTipLevel.text = LanguageManager.GetFormat("Season_26", curLevel);
        _uiMid.txtTipLevel2.text = LanguageManager.Get("Season_27");
        // Progress runs from the hero level up to a max of the world level.
        _uiMid.progress.value = Singleton<HeroModel>.Instance.GetLevel();
        _uiMid.progress.max = curLevel;

        SeasonStageMeta meta = Singleton<SeasonModel>.Instance.GetNextStageMeta();
        if (meta != null)
        {
            // Stage start is counted in days from the season begin, with day 1 being the begin
            // itself: StartTime "3" gives begin + 2 * 86400 = begin + 172800 seconds. StartTime
            // must parse as an integer.
            long nextLevelDownTime = Singleton<SeasonModel>.Instance.GetSeaonBeginTime() + (int.Parse(meta.StartTime) - 1) * 24 * 60 * 60;
            // Stopping first keeps a single countdown if UpdateUI runs again; the new timer gets
            // the seconds left against server time.
            StopTimer();
            _timer = Singleton<TimeManager>.Instance.StartTimer((int)(nextLevelDownTime - Singleton<TimeManager>.Instance.ServerTimeSecInt), 1, OnTimer);
        }
        else
        {
            _uiMid.txtNextTime.text = LanguageManager.Get("Season_33");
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

    /// <summary>
    /// Each tick rewrites the countdown text; the final call with isEnd leaves the last text in
    /// place.
    /// </summary>
    private void OnTimer(float leftTime, bool isEnd)
    {
        if (!isEnd)
        {
            _uiMid.txtNextTime.text = LanguageManager.GetFormat("Season_28", Singleton<TimeManager>.Instance.GetCountdownTime((int) leftTime));
        }
    }

    public override void OnHide()
    {
        // Stopping here ends the countdown's text updates while the popup is hidden.
        StopTimer();
    }
}

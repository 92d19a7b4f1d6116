/*
 * Shows the hero's flying-battle timer. While enabled, a 0.025 s repeating timer reads the current
 * time, the total time and the progress from HeroModel. It writes the time, rounded to one
 * decimal, to the label and the progress to the bar, and hides the view once the time or the
 * progress reads zero. Disabling stops the timer.
 */
using FairyGUI;
using UnityEngine;

public class WingProgramBarView : UIViewBase
{
    private GProgressBar _programBar;
    private GTextField _labInfo;
    private GTextField _labProgram;

    private Timer _timer;
    public override void OnCreate(object obj = null)
    {
        _programBar = view.GetChild("ProgramBar").asProgress;
        _labInfo = view.GetChild("labInfo").asTextField;
        _labProgram = view.GetChild("labProgram").asTextField;
        _programBar.GetChild("title").visible = false;
    }
    void KillTime()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }
    void OnTimeUpdate(float arg1, bool arg2)
    {
        float nowTime, totalTime, pro;
        Singleton<HeroModel>.Instance.GetFlyBattleTime(out nowTime, out totalTime, out pro);
        if (nowTime == 0 || pro == 0)
        {
            Hide();
            return;
        }
        _labProgram.text = LanguageManager.GetFormat("WingText_29", System.Math.Round(nowTime, 1));
        _programBar.value = pro;
    }
    public override void OnEnable()
    {
        // Stopping any previous timer first keeps a repeated enable from leaving two timers
        // running.
        KillTime();
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 0.025f, OnTimeUpdate);
        _labInfo.text = LanguageManager.Get("WingText_28");
    }
    public override void OnDisable()
    {
        KillTime();
    }
}

/*
 * Counts down to the hero's automatic relive with a bar and a seconds label, using the end time
 * and duration from heroDieData. It hides once that time has passed. Showing broadcasts ReliveHide
 * with false, and disabling broadcasts it with null.
 */
using FairyGUI;
using UnityEngine;

public class ReliveAutoView : UIPanelBase
{
    private MidReliveAutoView _uiMid;

    private double _time;

    private int _duration;

    public override void OnInitUIMid()
    {
        _uiMid = new MidReliveAutoView(view);
    }

    public override void OnCreate(object obj = null)
    {
    }

    public override void OnShow(object obj = null)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReliveHide, false);
        var data = Singleton<CharModel>.Instance.heroDieData;
        var time = data.AutoReliveTime;
        var killerName = data.KillerName;
        _duration = time;
        // Tenths scale: a 10 s duration gives max 100, and 4 s left gives value 4 / 10 * 100 = 40
        // and the label "4.0s".
        _uiMid.bar.max = time * 10;
        _uiMid.bar.GetChild("title").visible = false;
        _uiMid.killTips.text = killerName;
        _time = data.AutoReliveEndTime;
        UpdataUI();
    }

    public override void OnUpdate()
    {
        if ((_time - Singleton<TimeManager>.Instance.ServerTimeSecDouble) < -1)
        {
            Hide();
            return;
        }
        UpdataUI();
    }

    private void UpdataUI()
    {
        // This hides as soon as the end time passes, before OnUpdate's one-second margin is
        // reached.
        if ((_time - Singleton<TimeManager>.Instance.ServerTimeSecDouble) < 0)
        {
            Hide();
            return;
        }
        var i = _time - Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        _uiMid.bar.value = i / _duration * _uiMid.bar.max;
        _uiMid.time.SetVar("time", $"{i:0.0}s").FlushVars();
    }

    public override void OnDisable()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ReliveHide, null);
    }
}

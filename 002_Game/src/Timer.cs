/*
 * Runs a callback at a fixed interval until a total time runs out; the owner advances it by
 * calling OnUpdate with the elapsed time. Start fires the callback once right away, and each later
 * call fires when the accumulated scaled time exceeds the interval. On the last call, State is
 * already Stop. A static set holds callback method names while each call runs and logs a warning
 * when a callback of the same name starts while another is still running.
 */
using System;
using System.Collections.Generic;

public class Timer
{
    public enum ETimerState { UnStart, Start, Pause, Stop }

    readonly Action<float/*leftTime(不包含最后一帧的时间)*/, bool/*最后是否被动触发(如果子级清理父级,然后等父级Timer判断时间走但是子级已被清理的情况)*/> func = null;
    readonly float interval = 0;
    double leftTime = 0;
    float scale = 1;
    readonly string tag;
    float curTime = 0;

    public ETimerState State = ETimerState.UnStart;

    static HashSet<string> _hs = new HashSet<string>();

    public Timer(double _leftTime, float _interval, Action<float, bool> _func, string _tag = "")
    {
        // A total time of zero or less means no end, so the timer runs until it is stopped.
        if (_leftTime <= 0) leftTime = double.MaxValue;
        else leftTime = _leftTime;
        // Kept so ReTimer can restart from the full time.
        leftTimeCache = leftTime;
        interval = _interval;
        func = _func;
        tag = _tag;
        curTime = 0;
        scale = 1;
        State = ETimerState.UnStart;
    }

    public void Start()
    {
        State = ETimerState.Start;
        string strFuncName = "";
        if (func != null)
        {
            strFuncName = func.Method.Name;
            if (_hs.Contains(strFuncName))
            {
                Logger.LogWarning($"Timer重复调用:{strFuncName}");
            }
            else
            {
                _hs.Add(strFuncName);
            }
        }
        // At Start, State is Start, so the second argument is false.
        try { func?.Invoke((float)leftTime, State == ETimerState.Stop); }
        catch (Exception ex) { Logger.LogError("timer(internal=" + interval + ") callback error > " + ex.Message); }
        if(func != null && _hs.Contains(strFuncName))
        {
            _hs.Remove(strFuncName);
        }
    }

    private double leftTimeCache;
    public void ReTimer()
    {
        State = ETimerState.Start;
        leftTime = leftTimeCache;
        curTime = 0;
    }

    public void Pause() { State = ETimerState.Pause; }

    public void Continue()
    {
        if (State == ETimerState.Pause)
            State = ETimerState.Start;
    }

    public void Stop() { State = ETimerState.Stop; }

    public void SetScale(float _scale) { scale = _scale; }

    public bool IsOver()
    {
        return State == ETimerState.Stop;
    }

    public void OnUpdate(float time)
    {
        if (State != ETimerState.Start) return;
        // For example, with interval 1, scale 1 and steps of 0.4, curTime goes 0.4, 0.8, then 1.2,
        // which fires and leaves 0.2. A step longer than two intervals still fires only once.
        curTime += time * scale;
        leftTime -= time * scale;
        if (curTime > interval)
        {
            curTime -= interval;
            // Stop is set before the callback so the final call receives true; the leftTime it is
            // passed may be negative.
            if (leftTime <= 0)
            {
                State = ETimerState.Stop;
            }
            string strFuncName = "";
            if (func != null)
            {
                strFuncName = func.Method.Name;
                if (_hs.Contains(strFuncName))
                {
                    Logger.LogWarning($"Timer重复调用:{strFuncName}");
                }
                else
                {
                    _hs.Add(strFuncName);
                }
            }
            try { func?.Invoke((float)leftTime, State == ETimerState.Stop); }
            catch (Exception ex) { Logger.LogError("timer(internal=" + interval + ") callback error > " + ex.Message); }
            if (func != null && _hs.Contains(strFuncName))
            {
                _hs.Remove(strFuncName);
            }
        }
    }

    public static HashSet<string> GetHS()
    {
        return _hs;
    }
}

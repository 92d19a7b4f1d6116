/*
 * Renders one buff slot: its icon, a stack count shown only above 1, a flashing mask for the
 * buff's closing seconds, and a shrinking time bar for short buffs. SetBuffBase stores the buff
 * and its owner and runs UpdateUI, which calls SetTime. SetTime clears earlier timers, then arms a
 * once-per-second RefreshTimeCall that starts the flicker once the remaining time falls to
 * GetBuffLastTime. Under 10 seconds left, it also arms a repeating RefreshTimeBarCall that hides
 * the bar once it empties. A click opens the buff tips panel with the item's parent and the owner.
 */
using System;

public class MainBuffItemCom : FairyGUI.GLabel
{
    public const string URL = "ui://Main/MainBuffItemCom";

    public FairyGUI.Transition flicker;
    public FairyGUI.GGraph maskBg;
    public FairyGUI.GImage timeBar;

    public BuffBase buffBase;

    public FairyGUI.GTextField count;
    private Entity _agent;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        flicker = GetTransition("flicker");
        maskBg = GetChild("maskBg").asGraph;
        timeBar = GetChild("timeBar").asImage;
        count = GetChild("count").asTextField;
    }

    public void SetBuffBase(BuffBase _buffBase, Entity agent)
    {
        buffBase = _buffBase;
        _agent = agent;
        UpdateUI();
    }

    void UpdateUI()
    {
        if (buffBase == null)
            return;

        this.icon = buffBase.GetBuffIconUrl();

        // A single stack shows an empty count text.
        if (buffBase.GetOverlapCount() > 1)
        {
            count.text = buffBase.GetOverlapCount().ToString();
        }
        else
        {
            count.text = "";
        }
        SetTime();

        onClick.Add(OnClickBuff);
    }

    void SetTime()
    {
        // The list reuses items, so the previous flash, bar and timers are cleared before re-arming.
        RemoveRefreshTimeCall();
        timeBar.visible = false;
        FairyGUI.Timers.inst.Remove(RefreshTimeBarCall);

        // A buff with no positive last-time value, or with a negative end time, gets no flash and
        // no bar.
        if (buffBase.GetBuffLastTime() <= 0 || buffBase.GetEndTime() < 0)
            return;

        var endTime = (int)buffBase.GetEndTime();
        var curTime = TimeManager.Instance.GetSurplusTimeByTime(endTime);

        if (curTime > buffBase.GetBuffLastTime())
            FairyGUI.Timers.inst.Add(1, curTime, RefreshTimeCall, endTime);

        // The bar is only for buffs under 10 s left whose replace flag is neither Overlap nor
        // OverlapPartTime.
        if (curTime < 10 && buffBase.GetBuffReplaceData().flag != EnumBuffReplaceFlag.Overlap
            && buffBase.GetBuffReplaceData().flag != EnumBuffReplaceFlag.OverlapPartTime)
        {
            timeBar.visible = true;
            // A repeat count of 0 keeps this timer running until RefreshTimeBarCall removes it;
            // the direct call fills the bar at once instead of after the first 0.1 s.
            FairyGUI.Timers.inst.Add(0.1f, 0, RefreshTimeBarCall);
            RefreshTimeBarCall(endTime);
        }
        // Covers a buff that is already inside its flashing window, where no per-second timer was
        // added.
        RefreshTimeCall(endTime);
    }

    /// <summary>
    /// 刷新持续时间闪烁颜色
    /// </summary>
    void RefreshTimeCall(object refreshTime)
    {
        // The argument is the end time that SetTime passes in, boxed as an int.
        if (TimeManager.Instance.GetSurplusTimeByTime((int)refreshTime) <= buffBase.GetBuffLastTime())
        {
            RemoveRefreshTimeCall();

            maskBg.visible = true;
            flicker.Play();
        }
    }
    void RefreshTimeBarCall(object refreshTime)
    {
        // Remaining milliseconds at the add time become seconds, capped at 10. For example, 4000 ms
        // gives dura 4; with 1 s since the add time, the fill is 0.75. A longer buff fills over its
        // last 10 seconds.
        var dura = Math.Min(buffBase.GetTimeRemain() * 0.001f, 10f);
        var passTime = TimeManager.Instance.ServerTimeSecDouble - buffBase.GetAddTime();
        timeBar.fillAmount = (float)((buffBase.GetTimeRemain() * 0.001f - passTime) / dura);

        if (timeBar.fillAmount <= 0)
        {
            this.timeBar.visible = false;
            FairyGUI.Timers.inst.Remove(RefreshTimeBarCall);
        }
    }
    void RemoveRefreshTimeCall()
    {
        maskBg.visible = false;
        flicker.Stop();
        FairyGUI.Timers.inst.Remove(RefreshTimeCall);
    }

    void OnClickBuff(FairyGUI.EventContext context)
    {
        var item = context.sender as FairyGUI.GComponent;
        UIMgr.Instance.ShowPanel(UIDefine.TipsBuffView, 0, false, (item.parent, _agent));
    }
}

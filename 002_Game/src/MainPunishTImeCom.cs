/*
 * Shows the remaining PK punishment time derived from Attr_PkExp, as a label and a shrinking bar.
 * StartTimeUpdate turns the experience into an end time and starts a once-per-second FairyGUI
 * timer, which calls OnTimeUpdate with that end time. OnUpdataTime reruns StartTimeUpdate on every
 * Attr_PkExp change.
 */
using System;
using UnityEngine;
using FairyGUI;
using NetCmd;
using static PropertyData;

public class MainPunishTImeCom : GComponent
{
    public const string URL = "ui://Main/MainPunishTImeCom";
    public GTextField title;
    public GImage yBar;
    public GImage rBar;
    public Controller cNameColor;
    int _endTimeInt;
    /// <summary>
    /// Default threshold, replaced by GlobalMeta.PkExpRed in OnShow.
    /// </summary>
    int _RedExp = 300;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        title = GetChild("title").asTextField;
        yBar = GetChild("yBar").asImage;
        rBar = GetChild("rBar").asImage;
        cNameColor = GetController("cNameColor");
        onClick.Add(OnClickPunish);
    }

    internal void OnShow()
    {
        GlobalMeta gMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        _RedExp = gMeta.PkExpRed;
        StartTimeUpdate();
    }

    internal void OnHide()
    {
        CancelTimeUpdate();
    }

    void StartTimeUpdate()
    {
        float exp = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PkExp);
        if (exp <= 0)
        {
            visible = false;
            return;
        }
        // At or above the threshold the red style is used, and only the excess counts toward the
        // time.
        if (exp >= _RedExp)
        {
            cNameColor.selectedIndex = 1;
            exp -= _RedExp;
        }
        else
        {
            cNameColor.selectedIndex = 0;
        }
        // Each experience point is worth 1.5 seconds: exp 400 with threshold 300 leaves 100, which
        // gives 150 s.
        double timeDouble = exp * 1.5f;
        int endTimeInt = (int)Math.Ceiling(timeDouble + Singleton<TimeManager>.Instance.ServerTimeSecDouble);
        // A new end time within 5 s of the running one keeps the current timer. CancelTimeUpdate
        // zeroes _endTimeInt, so the next call always restarts.
        if (Mathf.Abs(endTimeInt - _endTimeInt) > 5)
        {
            CancelTimeUpdate();
            _endTimeInt = endTimeInt;
            visible = true;
            title.data = timeDouble;
            // The repeat count is the duration rounded up; title.data keeps the total for the fill
            // ratio.
            Timers.inst.Add(1f, (int)Mathf.Ceil((float)timeDouble), OnTimeUpdate, endTimeInt);
            OnTimeUpdate(endTimeInt);
        }
    }

    private void OnTimeUpdate(object obj)
    {
        int endTimeInt = (int)obj;
        int currTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (endTimeInt - currTime < 0)
        {
            visible = false;
            return;
        }
        GImage bar = (cNameColor.selectedIndex == 0 ? yBar : rBar);
        // Fill is remaining time over total time, e.g. 90 of 150 s gives 0.6.
        bar.fillAmount = (float)((endTimeInt - currTime) / (double)title.data);
        title.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(endTimeInt, true, "HH:mm:ss", "mm:ss", "mm:ss");
    }

    void CancelTimeUpdate()
    {
        Timers.inst.Remove(OnTimeUpdate);
        _endTimeInt = 0;
    }

    internal void OnAddUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_PkExp, OnUpdataTime);
    }

    internal void OnRemoveUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_PkExp, OnUpdataTime);
    }

    void OnUpdataTime(Property property)
    {
        StartTimeUpdate();
    }

    void OnClickPunish(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Punish_Tip");
    }
}

/*
 * Lets the player choose how long a skill DPS test runs before starting it. Each show resets the
 * duration to 60 seconds. The add and subtract buttons step it by 30 seconds within 30 to 3600.
 * The start button passes the duration to SkillDpsModel and hides the panel.
 */
using FairyGUI;
using FairyGUI.Utils;
using System;

public class SkillDpsTipsView : UIPanelBase
{
    MidSkillDpsTipsView _uiMid;
    CommmonBgCom2 _bgView;
    int _time;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSkillDpsTipsView(view);
        _bgView = _uiMid.bgView as CommmonBgCom2;
        _bgView.Init(this);
        _bgView.InitBtnClose();
        InitMaskLayer();

        _uiMid.btnAdd.onClick.Add(onClickBtnAdd);
        _uiMid.btnSub.onClick.Add(onClickBtnSub);
        _uiMid.btnStart.onClick.Add(onClickBtnStart);
    }

    public override void OnShow(object obj = null)
    {
        _time = 60;
        this._uiMid.title.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(_time);
    }

    void onClickBtnStart(EventContext context)
    {
        Singleton<SkillDpsModel>.Instance.Start(_time);
        Hide();
    }

    void onClickBtnAdd(EventContext context)
    {
        AddTime(30);
    }

    void onClickBtnSub(EventContext context)
    {
        AddTime(-30);
    }

    private void AddTime(int add)
    {
        // Clamping keeps the value in range, e.g. 30 - 30 stays at 30 and 3590 + 30 becomes 3600.
        _time = Math.Clamp(_time + add, 30, 3600);
        this._uiMid.title.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(_time);
    }
}

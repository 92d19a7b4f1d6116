/*
 * The same number stepper as CommonNumberControlCom, but the value is shown in a read-only text
 * field. Tapping btnInput opens a numeric input through ToolManager, and the number entered comes
 * back through SetValue. Add, sub, long-press acceleration, min and max buttons, and the range
 * rules work the same way. Call SetRange before use, because min, max and step start at zero.
 */
using FairyGUI;
using UnityEngine;
using System;

public class CommonNumberControlCom2
{
    public int value
    {
        // Routed through SetValue, so the value is clamped, displayed and reported to the
        // callback.
        set { SetValue(value); }
        get { return _curNum; }
    }
    GComponent _root;

    GButton _btnAdd;
    GButton _btnSub;
    GButton _btnMin;
    GButton _btnMax;
    GTextField _inputNum;
    GButton _btnInput;
	
    int _maxNum;
    int _minNum;
    int _curNum;

    int _stepNum;
    int _curTouchStepNum;
    /// <summary>
    /// Amount the timer has changed the value by in the current press; it drives the linear step
    /// growth.
    /// </summary>
    int _curChangedValue;
    float _touchTime;
    bool _isLinerAdd;
    bool _isLongPress;
    TouchType _curTouchType = TouchType.None;
    const float INTERVAL = 0.2f;

    Timer _timer;

    private Action<int> _funcChange;

    public CommonNumberControlCom2(GComponent com, Action<int> funcChange = null, bool isLinerAdd = true, bool isLongPress = true)
    {
        _root = com;
        _funcChange = funcChange;
        _isLinerAdd = isLinerAdd;
        _isLongPress = isLongPress;
        InitView();
    }

    void InitView()
    {
        var btnadd = _root.GetChild("btnAdd");
        if (btnadd != null)
        {
            _btnAdd = btnadd.asButton;
            if (_isLongPress)
            {
                // Touch begin and end drive long-press repeats; onClick is cleared so a tap is not
                // applied twice.
                _btnAdd.onTouchBegin.Set(OnTouchBeginAdd);
                _btnAdd.onTouchEnd.Set(OnTouchEndAdd);
                _btnAdd.onClick.Clear();
            }
            else
            {
                _btnAdd.onTouchBegin.Clear();
                _btnAdd.onTouchEnd.Clear();
                _btnAdd.onClick.Set(OnClickBtnAdd);
            }
        }

        var btnsub = _root.GetChild("btnSub");
        if (btnsub != null)
        {
            _btnSub = btnsub.asButton;
            if (_isLongPress)
            {
                _btnSub.onTouchBegin.Set(OnTouchBeginSub);
                _btnSub.onTouchEnd.Set(OnTouchEndSub);
                _btnSub.onClick.Clear();
            }
            else
            {
                _btnSub.onTouchBegin.Clear();
                _btnSub.onTouchEnd.Clear();
                _btnSub.onClick.Set(OnClickBtnSub);
            }
        }


        // Unlike the optional buttons, btnInput and inputNum are fetched without a null check, so
        // the component must contain both.
        _btnInput = _root.GetChild("btnInput").asButton;
        _btnInput.onClick.Set(OnClickInput);

        var btnMin = _root.GetChild("btnMin");
        if (btnMin != null)
        {
            _btnMin = btnMin.asButton;
            _btnMin.onClick.Set(OnClickMin);
        }

        var btnMax = _root.GetChild("btnMax");
        if (btnMax != null)
        {
            _btnMax = btnMax.asButton;
            _btnMax.onClick.Set(OnClickMax);
        }

        _inputNum = _root.GetChild("inputNum").asTextField;
    }

    private void OnClickInput(EventContext context)
    {
        // Passing SetValue as the result handler means the entered number is clamped and reported
        // like any other change.
        Singleton<ToolManager>.Instance.ShowNumInput(SetValue, _maxNum);
    }

    #region 按钮
    void OnTouchBeginAdd(EventContext context)
    {
        _curTouchType = TouchType.Add;
        _touchTime = 0;
        _curTouchStepNum = _stepNum;
        _curChangedValue = 0;
        // Applies one step immediately, then the timer takes over while the button stays held.
        SetValue(_curNum + _curTouchStepNum);
        StartTimer();
    }
    void OnTouchEndAdd(EventContext context)
    {
        // Release stops the repeating timer.
        _curTouchType = TouchType.None;
        StopTimer();
    }

    void OnTouchBeginSub(EventContext context)
    {
        _curTouchType = TouchType.Sub;
        _touchTime = 0;
        _curTouchStepNum = _stepNum;
        _curChangedValue = 0;
        SetValue(_curNum - _curTouchStepNum);
        StartTimer();
    }
    void OnTouchEndSub(EventContext context)
    {
        _curTouchType = TouchType.None;
        StopTimer();
    }
    #endregion

    #region 长按调用
    void StartTimer()
    {
        // Any running timer is stopped so that only one repeats at a time.
        StopTimer();
        _timer = TimeManager.Instance.StartTimer(0, INTERVAL, OnTimer);
    }

    void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    void OnTimer(float f, bool b)
    {
        // Hold time grows by INTERVAL per tick; steps start once it passes 0.8 seconds.
        _touchTime += INTERVAL;
        if (_touchTime > 0.8f)
        {
            if (_isLinerAdd)
            {
                // For example, after 10 units of change the step becomes 2, and after 20 it
                // becomes 3.
                _curTouchStepNum = _curChangedValue / 10 + 1;
            }
            if (_curTouchType == TouchType.Add)
            {
                SetValue(_curNum + _curTouchStepNum);
            }
            else if (_curTouchType == TouchType.Sub)
            {
                SetValue(_curNum - _curTouchStepNum);
            }
            _curChangedValue += _curTouchStepNum;
        }
    }

    private void SetStep(int step)
    {
        _stepNum = step;
        _curTouchStepNum = step;
    }
    #endregion

    void OnClickBtnAdd()
    {
        SetValue(_curNum + 1);
    }

    void OnClickBtnSub()
    {
        SetValue(_curNum - 1);
    }

    void SetValue(int val)
    {
        // The clamp keeps the displayed number inside the range set by SetRange or SetMax.
        _curNum = Mathf.Clamp(val, _minNum, _maxNum);
        _inputNum.text = _curNum.ToString();
        if (_funcChange != null)
        {
            _funcChange(_curNum);
        }
    }

    public void OverLimit(bool over)
    {
        if (over)
        {
            _inputNum.color = new Color(0.8862745f, 0.2705882f, 0.2078431f);
            return;
        }
        _inputNum.color = new Color(0.8235294f, 0.8117647f, 0.7372549f);
    }
    /// <summary>
    /// 设置数值范围
    /// 默认值  default  1
    /// 最小值  min      1
    /// 最大值  max      由调用者决定
    /// </summary>
    public void SetRange(int maxNum, int defaultNum = 1, int minNum = 1, bool maxNoLimit = false)
    {
        // The 9999 cap applies unless maxNoLimit is true. The default value is stored and shown
        // without clamping.
        _maxNum = maxNoLimit ? maxNum : Math.Min(9999, maxNum);
        _minNum = minNum;
        _curNum = defaultNum;
        _inputNum.text = defaultNum.ToString();
        if (_funcChange != null)
        {
            _funcChange(_curNum);
        }
        if (_isLongPress)
        {
            SetStep(1);
        }
    }

    void OnClickMin(EventContext context)
    {
        // Requests 1; the clamp lifts it to _minNum if the minimum is higher.
        SetValue(1);
    }

    void OnClickMax(EventContext context)
    {
        SetValue(_maxNum);
    }

    enum TouchType
    {
        None,
        Add,
        Sub,
    }

    public void SetMax(int max)
    {
        // Only moves the bound; the current value is not re-clamped until the next change.
        _maxNum = max;        
    }
}

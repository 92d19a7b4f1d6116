/*
 * A number stepper that keeps an integer between a minimum and a maximum. It shows the value in an
 * editable text input and reports every change through an optional callback. In long-press mode,
 * pressing add or sub applies one step at once and starts a timer ticking every INTERVAL seconds.
 * Once the press has lasted past 0.8 seconds, each tick applies another step, and the step can
 * grow with the amount already changed. Without long press, each click changes the value by one.
 * SetRange has to be called first: until then min, max and step are all zero.
 */
using FairyGUI;
using UnityEngine;
using System;

public class CommonNumberControlCom
{
    /// <summary>
    /// Assigning goes through SetValue, so the value is clamped, shown and reported.
    /// </summary>
    public int value
    {
        set { SetValue(value); }
        get { return _curNum; }
    }
    GComponent _root;

    GButton _btnAdd;
    GButton _btnSub;
    GButton _btnMin;
    GButton _btnMax;
    GTextInput _inputNum;
	
    int _maxNum;
    int _minNum;
    int _curNum;

    int _stepNum;
    /// <summary>
    /// Step applied on each timer tick during the current press.
    /// </summary>
    int _curTouchStepNum;
    /// <summary>
    /// Total of the steps the timer has applied during the current press; with linear add it makes
    /// the step grow.
    /// </summary>
    int _curChangedValue;
    /// <summary>
    /// Press duration in seconds, advanced by INTERVAL on each tick.
    /// </summary>
    float _touchTime;
    bool _isLinerAdd;
    bool _isLongPress;
    TouchType _curTouchType = TouchType.None;
    const float INTERVAL = 0.2f;

    Timer _timer;

    private Action<int> _funcChange;

    public CommonNumberControlCom(GComponent com, Action<int> funcChange = null, bool inputEnable = true, bool isLinerAdd = true, bool isLongPress = true)
    {
        _root = com;
        _funcChange = funcChange;
        _isLinerAdd = isLinerAdd;
        _isLongPress = isLongPress;
        InitView(inputEnable);
    }

    void InitView(bool inputEnable)
    {
        var btnadd = _root.GetChild("btnAdd");
        if (btnadd != null)
        {
            _btnAdd = btnadd.asButton;
            // In long-press mode onClick is cleared; otherwise a tap would count once on touch
            // begin and again on click.
            if (_isLongPress)
            {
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

        _inputNum = _root.GetChild("inputNum").asTextInput;
        _inputNum.onFocusOut.Set(OnInputLeaveFocus);
        _inputNum.editable = inputEnable;
        // Limits typed input to five characters; SetInputLength can change this.
        _inputNum.maxLength = 5;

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
    }

    #region 按钮
    void OnTouchBeginAdd(EventContext context)
    {
        _curTouchType = TouchType.Add;
        _touchTime = 0;
        _curTouchStepNum = _stepNum;
        _curChangedValue = 0;
        // The first step lands on press, before any timer tick.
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
        // Stopping first ensures a new press never leaves an earlier timer still running.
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

    /// <summary>
    /// Ticks before the 0.8-second threshold only accumulate time. After it, each tick applies one
    /// step in the pressed direction.
    /// </summary>
    void OnTimer(float f, bool b)
    {
        _touchTime += INTERVAL;
        if (_touchTime > 0.8f)
        {
            if (_isLinerAdd)
            {
                // The step is 1 until the timer has changed the value by 10, then 2 until 20, then
                // 3, so a long hold speeds up.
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
            // Counts the requested step even when SetValue clamps it at a bound.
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
        // Every change path funnels through this clamp, so _curNum never leaves [_minNum, _maxNum]
        // after a SetValue.
        _curNum = Mathf.Clamp(val, _minNum, _maxNum);
        _inputNum.text = _curNum.ToString();
        if (_funcChange != null)
        {
            _funcChange(_curNum);
        }
    }

    /// <summary>
    /// Only recolours the input text; the caller decides what counts as over the limit.
    /// </summary>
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
        // Unless maxNoLimit is set, the maximum is capped at 9999; SetRange(20000) gives a maximum
        // of 9999. defaultNum is stored as given, without clamping.
        _maxNum = maxNoLimit ? maxNum : Math.Min(9999, maxNum);
        _minNum = minNum;
        _curNum = defaultNum;
        _inputNum.text = defaultNum.ToString();
        if (_funcChange != null)
        {
            // The callback also fires for the default value, so listeners start in sync.
            _funcChange(_curNum);
        }
        if (_isLongPress)
        {
            // Resets the base step to 1; without long press the step is unused.
            SetStep(1);
        }
    }

    void OnInputLeaveFocus(EventContext context)
    {
        // Empty input counts as 0, which the clamp then raises to the minimum.
        if (string.IsNullOrEmpty(_inputNum.text))
        {
            _inputNum.text = "0";
        }
        int inputValue;
        if (int.TryParse(_inputNum.text, out inputValue))
        {
            SetValue(inputValue);
        }
        else
        {
            // Text that does not parse, for example a number too large for int, restores the
            // current value on screen.
            SetValue(_curNum);
        }
    }

    void OnClickMin(EventContext context)
    {
        // Sets 1, which the clamp raises to _minNum when that is higher.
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

    /// <summary>
    /// Changes only the bound. The current value and text stay until the next SetValue, and the
    /// 9999 cap is not applied.
    /// </summary>
    public void SetMax(int max)
    {
        _maxNum = max;        
    }

    /// <summary>
    /// Replaces the five-character limit set in InitView.
    /// </summary>
    public void SetInputLength(int Length)
    {
        _inputNum.maxLength = Length;
    }
}

/*
 * Lets the player pick a count between 1 and a maximum with buttons, a slider and a text field,
 * then returns it through a callback. OnShow copies the ParamCommonNumSelectView values into
 * fields and sets the slider range. Every handler updates _curNum, and then UpdateUI writes it
 * back to both the slider and the text, keeping them in step. Only OK invokes the callback, after
 * hiding, while Cancel just hides.
 */
using System;
using FairyGUI;

public class ParamCommonNumSelectView
{
    public int defaultNum;
    public int maxNum;
    public Action<int> callBack;

    public ParamCommonNumSelectView(int _maxNum, Action<int> _callBack, int _defaultNum = 1)
    {
        maxNum = _maxNum;
        callBack = _callBack;
        defaultNum = _defaultNum;
    }
}

public class CommonNumSelectView : UIPanelBase
{
    MidCommonNumSelectView _uiMid;
    int _curNum = 1;
    int _maxNum;
    Action<int> _callBack;

    public override void OnInitUIMid()
    {
        _uiMid = new MidCommonNumSelectView(view);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _uiMid.btnAdd.onClick.Set(OnClickAdd);
        _uiMid.btnSub.onClick.Set(OnClickSub);
        _uiMid.btnMin.onClick.Set(OnClickMin);
        _uiMid.btnMax.onClick.Set(OnClickMax);
        _uiMid.btnCancel.onClick.Set(OnClickCancel);
        _uiMid.btnOk.onClick.Set(OnClickOk);
        _uiMid.bar.onChanged.Set(OnNumChange);
        _uiMid.bar.onDragMove.Set(OnNumChange);
        _uiMid.txtCount.onChanged.Set(OnInputNumChange);
        view.Center();
    }

    private void OnInputNumChange(EventContext context)
    {
        if (!string.IsNullOrEmpty(_uiMid.txtCount.text))
        {
            // Typed values are clamped to 1.._maxNum, so 80 with a maximum of 50 becomes 50. Text
            // that does not parse leaves _curNum as it was, and UpdateUI then restores the shown
            // number.
            if (int.TryParse(_uiMid.txtCount.text, out int inputNum))
                _curNum = Math.Clamp(inputNum, 1, _maxNum);
        }
        else
        {
            // An emptied field resets the count to 1.
            _curNum = 1;
        }

        UpdateUI();
    }

    private void OnNumChange(EventContext context)
    {
        // The slider value is cast to int, dropping any fraction, within the 1.._maxNum range set
        // in OnShow.
        _curNum = (int)_uiMid.bar.value;
        UpdateUI();
    }

    private void OnClickOk(EventContext context)
    {
        Hide();
        _callBack?.Invoke(_curNum);
    }

    private void OnClickCancel(EventContext context)
    {
        Hide();
    }

    private void OnClickMax(EventContext context)
    {
        _curNum = _maxNum;
        UpdateUI();
    }

    private void OnClickMin(EventContext context)
    {
        _curNum = 1;
        UpdateUI();
    }

    private void OnClickSub(EventContext context)
    {
        // Clamp keeps the step buttons inside 1.._maxNum, so Sub at 1 stays at 1 and Add at the
        // maximum stays there.
        _curNum = Math.Clamp(_curNum - 1, 1, _maxNum);
        UpdateUI();
    }

    private void OnClickAdd(EventContext context)
    {
        _curNum = Math.Clamp(_curNum + 1, 1, _maxNum);
        UpdateUI();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        var param = obj as ParamCommonNumSelectView;
        if (param != null)
        {
            _maxNum = param.maxNum;
            _callBack = param.callBack;
            _curNum = param.defaultNum;
            _uiMid.bar.min = 1;
            _uiMid.bar.max = _maxNum;
            _uiMid.bar.value = _curNum;
            UpdateUI();
        }
        else
        {
            // A missing parameter, or one of the wrong type, closes the panel without setting any
            // field.
            Hide();
        }
    }

    private void UpdateUI()
    {
        _uiMid.bar.value = _curNum;
        _uiMid.txtCount.text = _curNum.ToString();
    }
    
}

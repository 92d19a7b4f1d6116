/*
 * Number-entry panel. OnShow takes a ParamCommonCountInputView and sets the range to 0..maxNum and
 * the starting value. Every button, digit key and slider move then updates _curNum, and UpdateUI
 * mirrors it into both the slider and the text. Confirm hides the panel and passes the final
 * number to the callback.
 */
using System;
using FairyGUI;

public class ParamCommonCountInputView
{
    public int defaultNum;
    public int maxNum;
    public System.Action<int> callBack;

    /// <summary>
    /// maxNum defaults to 999 and defaultNum is always 0 here; the field is public, so it can be
    /// set after construction.
    /// </summary>
    public ParamCommonCountInputView(System.Action<int> _callBack, int _maxNum = 999)
    {
        maxNum = _maxNum;
        callBack = _callBack;
        defaultNum = 0;
    }
}

public class CommonCountInputView : UIPanelBase
{
    private MidCommonCountInputView _uiMid;

    private int _curNum = 1;
    private int _maxNum = 0;
    private int _minNum = 0;

    private System.Action<int> _callBack;

    public override void OnInitUIMid()
    {
        _uiMid = new MidCommonCountInputView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.comBg.GetChild("btnClose").asButton);

        _uiMid.btnAdd.onClick.Set(OnClickAdd);
        _uiMid.btnSub.onClick.Set(OnClickSub);

        _uiMid.btnMin.onClick.Set(OnClickMin);
        _uiMid.btnMax.onClick.Set(OnClickMax);

        _uiMid.btnConfirm.onClick.Set(btnConfirm);

        _uiMid.bar.onChanged.Set(OnNumChange);
        _uiMid.bar.onDragMove.Set(OnNumChange);

        _uiMid.btnNum_0.onClick.Set(() => OnClickNumSet(0));
        _uiMid.btnNum_1.onClick.Set(() => OnClickNumSet(1));
        _uiMid.btnNum_2.onClick.Set(() => OnClickNumSet(2));
        _uiMid.btnNum_3.onClick.Set(() => OnClickNumSet(3));
        _uiMid.btnNum_4.onClick.Set(() => OnClickNumSet(4));
        _uiMid.btnNum_5.onClick.Set(() => OnClickNumSet(5));
        _uiMid.btnNum_6.onClick.Set(() => OnClickNumSet(6));
        _uiMid.btnNum_7.onClick.Set(() => OnClickNumSet(7));
        _uiMid.btnNum_8.onClick.Set(() => OnClickNumSet(8));
        _uiMid.btnNum_9.onClick.Set(() => OnClickNumSet(9));
    }

    public override void OnEnable()
    {
    }

    public override void OnShow(int pageType, object obj)
    {
        var parm = obj as ParamCommonCountInputView;

        if (parm != null)
        {
            _minNum = 0;
            // maxNum must not be below 0, because Math.Clamp throws when its minimum exceeds its
            // maximum.
            _maxNum = parm.maxNum;
            _curNum = parm.defaultNum;
            _uiMid.bar.min = _minNum;
            _uiMid.bar.max = _maxNum;
            _uiMid.bar.value = _curNum;
            _callBack = parm.callBack;

            UpdateUI();
        }
        else
        {
            Hide();
        }
    }

    public override void OnAddUIListener()
    {
    }

    public override void OnRemoveUIListener()
    {
    }

    /// <summary>
    /// Typing appends a digit on the right, clamped to the range: with 12 shown and max 999,
    /// pressing 5 gives 125, and pressing 7 next gives 1257, which is clamped to 999.
    /// </summary>
    private void OnClickNumSet(int digit)
    {
        var newNum = _curNum * 10 + digit;

        _curNum = Math.Clamp(newNum, _minNum, _maxNum);
        UpdateUI();
    }

    private void OnNumChange(EventContext context)
    {
        // The slider value is truncated to an int; both onChanged and onDragMove come here, so
        // dragging updates the number live.
        _curNum = (int)_uiMid.bar.value;
        UpdateUI();
    }

    private void OnClickMax(EventContext context)
    {
        _curNum = _maxNum;
        UpdateUI();
    }
    
    private void OnClickMin(EventContext context)
    {
        _curNum = _minNum;
        UpdateUI();
    }

    private void OnClickSub(EventContext context)
    {
        _curNum = Math.Clamp(_curNum - 1, _minNum, _maxNum);

        UpdateUI();
    }

    private void OnClickAdd(EventContext context)
    {
        _curNum = Math.Clamp(_curNum + 1, _minNum, _maxNum);

        UpdateUI();
    }

    /// <summary>
    /// Hides before invoking the callback, so the callback runs after the panel is closed.
    /// </summary>
    private void btnConfirm(EventContext context)
    {
        Hide();
        _callBack?.Invoke(_curNum);
    }

    private void UpdateUI()
    {
        // Writing back to the slider keeps it in step after button or digit input.
        _uiMid.bar.value = _curNum;
        _uiMid.textNum.text = _curNum.ToString();
    }
}

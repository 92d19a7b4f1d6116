/*
 * Shows a dialog with a title, a description and a text input, and reports the entered text
 * through a callback in ParamInputAlert. OnCreate binds the three buttons once, and OnShow stores
 * the parameter, clears the input and sets its length limit. Each button passes its own
 * AlertOperationType and the current text to the callback, then hides the panel.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// 通用的有输入框的弹窗
/// </summary>
public class CommonInputAlertView : UIPanelBase
{
    GButton _btnOk;
    GButton _btnNo;
    GButton _btnClose;
    GTextField _labInfo;
    GTextField _labTitle;
    GTextInput _inputInfo;
    /// <summary>
    /// Set in each OnShow and read by DoBackFun when a button is clicked.
    /// </summary>
    ParamInputAlert _parm;
    
    public override void OnCreate( object obj = null )
    {
        _btnOk = view.GetChild("btnOk").asButton;
        _btnOk.onClick.Set( OnClickOk );
        
        _btnNo = view.GetChild("btnNo").asButton;
        _btnNo.onClick.Set( OnClickNo );
        
        _btnClose = view.GetChild("btnClose").asButton;
        _btnClose.onClick.Set( OnclickClose );
        
        _labInfo = view.GetChild("labIfo").asTextField;
        _labTitle = view.GetChild("viewBg").asCom.GetChild("title").asTextField;
        _inputInfo = view.GetChild("inputInfo").asTextInput;
    }

    public override void OnShow( int pageIdx, object obj = null )
    {
        var parm = obj as ParamInputAlert;
        this._parm = parm;

        _labTitle.text = _parm.titleStr;
        _labInfo.text = _parm.desStr;
        _inputInfo.text = string.Empty;

        // Limits from 1 to 99 are used as given, while 0, negatives and anything from 100 up fall
        // back to 100, so 20 stays 20 and 150 becomes 100.
        if (_parm.limitCount > 0 && _parm.limitCount < 100)
        {
            _inputInfo.maxLength = _parm.limitCount;
        }
        else
        {
            _inputInfo.maxLength = 100;
        }

    }
    void OnClickOk(EventContext context)
    {
        DoBackFun( AlertOperationType.OK,_inputInfo.text );
        Hide();

    }
    void OnClickNo(EventContext context)
    {
        DoBackFun(AlertOperationType.NO,_inputInfo.text );
        Hide();
    }
    void OnclickClose(EventContext context)
    {
        DoBackFun(AlertOperationType.CLOSE, _inputInfo.text);
        Hide();
    }

    /// <summary>
    /// Does nothing when no parameter has been stored, and the callback inside it is optional.
    /// </summary>
    void DoBackFun(AlertOperationType type, string inputStr = "" )
    {
        if( _parm == null )
        {
            return;
        }
        
        _parm.callBack?.Invoke(type, inputStr);
    }
}

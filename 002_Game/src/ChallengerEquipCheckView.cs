/*
 * A confirmation dialog set up from a UIParamTipCheck: title, content, button captions, callbacks
 * and an optional countdown. OnShow copies the parameters and, when keepTime is positive, starts a
 * one-second repeating timer. Each tick lowers keepTime and refreshes the captions; once it drops
 * below zero, the button chosen by keepType is pressed on the user's behalf. The OK and cancel
 * handlers and OnHide remove the timer.
 */
using FairyGUI;
using LGame;

public class ChallengerEquipCheckView : UIPanelBase
{
    private Controller ctType;
    private GTextField txtTitle;
    private GRichTextField txtContent;
    private System.Action funcOk;
    private System.Action funcCancel;
    private UIParamTipCheck parm;   
    private GButton btnOk;
    private GButton btnCancel;
    private GButton btnHide;
    private string btnOkBaseTitle;
    private string btnCancelBaseTitle;
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        ctType = view.GetController("ctType");
        txtTitle = view.GetChild("txtTitle") as GTextField;
        txtContent = view.GetChild("txtContent") as GRichTextField;
        btnOk = view.GetChild("btnOk").asButton;
        btnCancel = view.GetChild("btnCancel").asButton;
        btnHide = view.GetChild("btnClose").asButton;

        btnOk.onClick.Set(OnClickOk);
        btnCancel.onClick.Set(OnClickCanecel);
        btnHide.onClick.Set(Hide);

        // The designer titles are kept so a button can fall back to them when the parameters give
        // no caption string.
        btnOkBaseTitle = btnOk.title;
        btnCancelBaseTitle = btnCancel.title;

        view.Center();
    }

    public override void OnShow(int pageIdx, object obj)
    {
        // Without parameters there is nothing to show, so the dialog hides straight away.
        parm = obj as UIParamTipCheck;
        
        if (parm != null)
        {
            ctType.selectedIndex = (int)parm.cType;
            txtTitle.text = parm.title != null ? parm.title : "";
            txtContent.text = parm.content != null ? parm.content : "";
            UpdateBtnTitle();

            funcOk = parm.funcOk;
            funcCancel = parm.funcCancel;
            if (parm.keepTime > 0)
            {
                // Repeat count 0 keeps the timer ticking every second until it is removed.
                Timers.inst.Add(1, 0, OnTimersUpdate);
            }
        }
        else
        {
            Hide();
        }
    }

    public override void OnHide()
    {
        // However the dialog closes, its countdown stops so it cannot press a button later.
        Timers.inst.Remove(OnTimersUpdate);
    }

    public override void OnDisable()
    {

    }

    #region 按钮处理
    /// <summary>
    /// 点击对话框中的确定按钮,处理完之后隐藏提示框
    /// </summary>
    private void OnClickOk()
    {       
        Timers.inst.Remove(OnTimersUpdate);
        funcOk?.Invoke();
        Hide();
    }

    /// <summary>
    /// 点击对话框中的取消按钮,处理完之后隐藏提示框
    /// </summary>
    private void OnClickCanecel()
    {
        Timers.inst.Remove(OnTimersUpdate);
        funcCancel?.Invoke();
        Hide();
    }
    #endregion

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="callbackParam"></param>
    private void OnTimersUpdate(object callbackParam)
    {
        // The countdown changes the parameter object itself. With keepTime 3, the ticks show 2, 1
        // and 0, and the fourth tick reaches -1 and presses the button.
        parm.keepTime = parm.keepTime - 1;
        if (parm.keepTime < 0)
        {
            if (parm.keepType == UIParamTipCheck.KeepType.Cancel)
            {
                // Calling onClick runs the same handler as a tap, which removes the timer and
                // invokes the callback before hiding.
                btnCancel.onClick.Call();
            }
            else
            {
                btnOk.onClick.Call();

            }
        }
        else
        {
            UpdateBtnTitle();
        }
    }

    /// <summary>
    /// Only the button chosen by keepType treats its string as a format; "OK ({0})" with keepTime 5
    /// reads "OK (5)", and the other button shows its string as is.
    /// </summary>
    private void UpdateBtnTitle()
    {
        string okStr = parm.okStr;
        string cancelStr = parm.cancelStr;
        if (string.IsNullOrEmpty(okStr))
        {
            btnOk.title = btnOkBaseTitle;
        }
        else
        {
            btnOk.title = parm.keepType == UIParamTipCheck.KeepType.OK ? string.Format(okStr, parm.keepTime) : okStr;
        }

        if (string.IsNullOrEmpty(cancelStr))
        {
            btnCancel.title = btnCancelBaseTitle;
        }
        else
        {
            btnCancel.title = parm.keepType == UIParamTipCheck.KeepType.Cancel ? string.Format(cancelStr, parm.keepTime) : cancelStr;
        }
    }

}

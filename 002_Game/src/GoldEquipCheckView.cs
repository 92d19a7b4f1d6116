/*
 * A modal confirmation panel whose title, content, button captions and OK/cancel callbacks all
 * come from the UIParamTipCheck passed to OnShow. If the parameter is null or of another type, the
 * panel hides at once. When keepTime is positive, a repeating one-second timer counts it down on
 * the parameter itself and writes the count into the button that keepType names. When the count
 * drops below zero, the timer clicks that button. Either button runs its callback and then hides
 * the panel, and OnHide removes the timer.
 */
using FairyGUI;

public class GoldEquipCheckView : UIPanelBase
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

        // The captions from the layout are kept as fallbacks, used whenever the parameter gives no
        // okStr or cancelStr.
        btnOkBaseTitle = btnOk.title;
        btnCancelBaseTitle = btnCancel.title;

        view.Center();



    }

    public override void OnShow(int pageIdx, object obj)
    {
        parm = obj as UIParamTipCheck;
        if (parm != null)
        {
            // The controller page is the numeric value of cType.
            ctType.selectedIndex = (int)parm.cType;
            txtTitle.text = (parm.title != null ? parm.title : string.Empty);
            txtContent.text = (parm.content != null ? parm.content : string.Empty);
            UpdateBtnTitle();
            funcOk = parm.funcOk;
            funcCancel = parm.funcCancel;
            if (parm.keepTime > 0)
            {
                // Interval of one second with a repeat count of 0, so it keeps firing until OnHide
                // removes it.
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
        Timers.inst.Remove(OnTimersUpdate);
    }

    public override void OnDisable()
    {
       
    }
    
    private void OnClickOk()
    {
        funcOk?.Invoke();
        Hide();
    }

    private void OnClickCanecel()
    {
        funcCancel?.Invoke();
        Hide();
    }

    private void OnTimersUpdate(object callbackParam)
    {
        // The decrement comes before the test. With keepTime 3 the captions read 3, 2, 1, 0, and
        // the fourth tick reaches -1 and clicks the button.
        parm.keepTime--;
        if (parm.keepTime < 0)
        {
            // Any keepType other than Cancel auto-clicks OK. The simulated click runs the callback
            // and Hide, which stops the timer.
            if(parm.keepType == UIParamTipCheck.KeepType.Cancel)
                btnCancel.onClick.Call();
            else
                btnOk.onClick.Call();
        }
        else
        {
            UpdateBtnTitle();
        }
    }

    private void UpdateBtnTitle()
    {
        // okStr is a format string only when keepType is OK. For example, "OK ({0})" with keepTime
        // 5 shows "OK (5)". Otherwise the string is shown as is.
        var strFormat = parm.okStr;
        if(string.IsNullOrEmpty(strFormat))
        {
            btnOk.title = btnOkBaseTitle;
        }
        else
        {
            if (parm.keepType == UIParamTipCheck.KeepType.OK)
            {
                btnOk.title = string.Format(strFormat, parm.keepTime);
            }
            else
            {
                btnOk.title = strFormat;
            }
        }
        
        strFormat = parm.cancelStr;
        if (string.IsNullOrEmpty(strFormat))
        {
            btnCancel.title = btnCancelBaseTitle;
        }
        else
        {
            if (parm.keepType == UIParamTipCheck.KeepType.Cancel)
            {
                btnCancel.title = string.Format(strFormat, parm.keepTime);
            }
            else
            {
                btnCancel.title = strFormat;
            }
        }
    }
}

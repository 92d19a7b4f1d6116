/*
 * Shows a modal confirm dialog set up by a UIParamTipCheck. OnShow copies the title, main text, an
 * optional second text or item list and the OK/Cancel callbacks, and picks controller pages
 * straight from enum values. An optional countdown ticks once per second through OnTimersUpdate.
 * Each tick rewrites the button titles or the second text, and when time runs out it can press
 * Cancel or OK itself. The click, tick and render handlers all read the parm field, so OnShow must
 * run first. Checkbox state for the no-check modes is written to AlertModel on each toggle and
 * again when the dialog hides or is disabled.
 */
using System.Text.RegularExpressions;
using FairyGUI;

public class UIParamTipCheck
{
    /// <summary>
    /// Values are used directly as page indexes of the view's ctType controller (OkAndCancel = 0
    /// through OkAndCancelOrClose = 4), so their order must match the pages; SetCheckValue also
    /// compares the selected page against OK_NO_CHECK and CANCEL_NO_CHECK.
    /// </summary>
    public enum CtType
    {
        OkAndCancel,
        OnlyOk,
        OK_NO_CHECK,
        CANCEL_NO_CHECK,
        OkAndCancelOrClose,
    };

    /// <summary>
    /// Chooses what the countdown drives: Cancel and OK press that button when time runs out, the
    /// Hold kinds keep that button disabled until then, Content2 formats content2 with the
    /// remaining time, and any other kind only refreshes the button titles. Numbering starts at 1,
    /// so a zero value matches no member.
    /// </summary>
    public enum KeepType
    {
        Cancel = 1,
        OK,
        Content,
        Content2,
        CancelHold,
        OKHold
    }

    public string title;
    public string content;
    public string checkboxkey; //if ctType = OK_NO_CHECK CANCEL_NO_CHECK 必填

    public System.Action funcOk;
    public System.Action funcCancel;
    public CtType cType;
    public string okStr;
    public string cancelStr;
    /// <summary>
    /// Countdown in seconds; only values above zero start the timer, and RemoveOnTimersUpdate sets
    /// it to -1 to mark the countdown as over.
    /// </summary>
    public int keepTime;

    public KeepType keepType;

    /// <summary>
    /// Item id whose tip opens when the main text is clicked; 0 turns this off.
    /// </summary>
    public int isShowItemId;

    /// <summary>
    /// Second text; it takes priority over both item lists, and with KeepType.Content2 it is used
    /// as a format string that receives the remaining time.
    /// </summary>
    public string content2;

    public System.Collections.Generic.List<ItemInfo> itemList;
    public System.Collections.Generic.List<ItemPropertyData> itemList2;

    public UIParamTipCheck(string _title, string _content, System.Action _funcOk,
        System.Action _funcCancel,
        CtType _cType, string _okStr = "", string _cancelStr = "", int _keepTime = 0,
        KeepType _keepType = KeepType.Cancel, string checkboxkey = "", int isShowItemId = 0, string _content2 = "",
        System.Collections.Generic.List<ItemInfo> _itemList = null, 
        System.Collections.Generic.List<ItemPropertyData> _itemList2 = null)
    {
        this.title = _title;
        this.content = _content;
        this.checkboxkey = checkboxkey;
        this.funcOk = _funcOk;
        this.funcCancel = _funcCancel;
        this.cType = _cType;
        this.okStr = _okStr;
        this.cancelStr = _cancelStr;
        this.keepTime = _keepTime;
        this.keepType = _keepType;
        this.isShowItemId = isShowItemId;
        this.content2 = _content2;
        this.itemList = _itemList;
        this.itemList2 = _itemList2;
    }
}

public class CommonCheckView : UIPanelBase
{
    private Controller ctType;

    private GTextField txtTitle;
    private GRichTextField txtContent;
    private GRichTextField txtContent2;

    private System.Action funcOk;
    private System.Action funcCancel;

    private UIParamTipCheck parm;

    private GButton btnOk;
    private GButton btnCancel;
    private GButton btnCheck;

    private string btnOkBaseTitle;
    private string btnCancelBaseTitle;

    private Controller ctShowDes2;
    private GList itemList;

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();

        ctType = view.GetController("ctType");

        txtTitle = view.GetChild("txtTitle") as GTextField;
        txtContent = view.GetChild("txtContent") as GRichTextField;
        txtContent2 = view.GetChild("txtContent2") as GRichTextField;


        btnOk = view.GetChild("btnOk").asButton;
        btnCancel = view.GetChild("btnCancel").asButton;
        btnCheck = view.GetChild("btnCheck").asButton;


        btnCheck.onClick.Set(OnClickCheck);
        btnOk.onClick.Set(OnClickOk);
        btnCancel.onClick.Set(OnClickCanecel);

        // The titles from the UI package are kept so that UpdateBtnTitle can restore them when
        // okStr or cancelStr is empty.
        btnOkBaseTitle = btnOk.title;
        btnCancelBaseTitle = btnCancel.title;

        ctShowDes2 = view.GetController("ctShowDes2");
        itemList = view.GetChild("itemList").asList;
        // Cells are filled by OnItemRenderer once OnShow sets numItems.
        itemList.itemRenderer = OnItemRenderer;

        view.Center();

        InitBtnClose("btnClose");
        
        txtContent2.onClickLink.Set(OnClickTxtLink);
    }

    /// <summary>
    /// The clicked rich-text link string goes to ToolManager, and the dialog then closes without
    /// calling either callback.
    /// </summary>
    private void OnClickTxtLink(EventContext context)
    {
        var link = (string)context.data;
        
        Singleton<ToolManager>.Instance.ClickLink(link);
        
        Hide();
    }

    private void OnClickCheck(EventContext context)
    {
        SetCheckValue();
    }

    public override void OnShow(int pageIdx, object obj)
    {
        // Stops any countdown left from a previous show; this also sets that earlier parm's
        // keepTime to -1 before parm is replaced.
        RemoveOnTimersUpdate();
        Singleton<UserGuideModule>.Instance.AddHoldGuide("OnCommonCheckView", "true");

        this.parm = obj as UIParamTipCheck;
        // Both buttons are re-enabled because a Hold countdown in an earlier show may have left
        // one disabled.
        btnCancel.enabled = true;
        btnOk.enabled = true;

        if (this.parm != null)
        {
            // The enum value is the page index, e.g. CANCEL_NO_CHECK selects page 3.
            ctType.selectedIndex = (int)this.parm.cType;
            txtTitle.text = this.parm.title != null ? this.parm.title : "";
            txtContent.text = this.parm.content != null ? this.parm.content : "";

            // ctShowDes2 pages: 0 shows nothing extra, 1 the second text, 2 the item list;
            // content2 wins over itemList, which wins over itemList2.
            if (!string.IsNullOrEmpty(parm.content2))
            {
                // With Content2 the text is left to OnTimersUpdate, which fills the format string
                // on each tick.
                if (parm.keepType != UIParamTipCheck.KeepType.Content2)
                {
                    txtContent2.text = parm.content2;
                }

                ctShowDes2.selectedIndex = 1;
            }
            else if (parm.itemList != null && parm.itemList.Count > 0)
            {
                itemList.numItems = parm.itemList.Count;
                ctShowDes2.selectedIndex = 2;
            }
            else if (parm.itemList2 != null && parm.itemList2.Count > 0)
            {
                itemList.numItems = parm.itemList2.Count;
                ctShowDes2.selectedIndex = 2;
            }
            else
            {
                ctShowDes2.selectedIndex = 0;
            }

            UpdateBtnTitle();

            funcOk = this.parm.funcOk;
            funcCancel = this.parm.funcCancel;

            if (parm.keepTime > 0)
            {
                // Interval of 1 second with repeat 0, which FairyGUI's Timers treats as repeating
                // until removed.
                Timers.inst.Add(1f, 0, OnTimersUpdate);
            }

            if (parm.isShowItemId != 0)
            {
                // Adds the main-text click handler; OnHide and OnDisable remove it again.
                AddClickShowTip();
            }
        }
        else
        {
            // Without parameters there is nothing to display, so the panel closes at once.
            Hide();
        }
    }

    public override void OnHide()
    {
        Singleton<UserGuideModule>.Instance.RemoveHoldGuide("OnCommonCheckView");

        RemoveOnTimersUpdate();
        // Saves the checkbox state when the dialog closes as well as on each click of the
        // checkbox.
        SetCheckValue();
        
        txtContent.onClick.Remove(OnClickCall);
    }

    public override void OnDisable()
    {
        SetCheckValue();

        // Asks AlertModel to show its next alert once this one is disabled.
        Singleton<AlertModel>.Instance.ShowNextAlert();
        
        txtContent.onClick.Remove(OnClickCall);
    }

    public void RemoveOnTimersUpdate()
    {
        Timers.inst.Remove(OnTimersUpdate);

        if (parm != null)
        {
            // A keepTime of -1 makes the Hold checks in the click handlers and the countdown
            // branches in UpdateBtnTitle treat the countdown as finished.
            this.parm.keepTime = -1;
        }
    }

    private void OnClickOk()
    {
        // During an OKHold countdown a press only shows the remaining seconds in a line tip; the
        // callback and Hide are skipped.
        if (parm.keepType == UIParamTipCheck.KeepType.OKHold && parm.keepTime > 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Global_CDText", parm.keepTime));
            return;
        }
        
        funcOk?.Invoke();
        
        Hide();
    }

    private void OnClickCanecel()
    {
        // Same hold rule as OnClickOk, applied to CancelHold.
        if (parm.keepType == UIParamTipCheck.KeepType.CancelHold && parm.keepTime > 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Global_CDText", parm.keepTime));
            return;
        }
        funcCancel?.Invoke();
        Hide();
    }

    private void SetCheckValue()
    {
        // Only the two no-check modes use a checkbox key, so the state is stored only there, under
        // parm.checkboxkey.
        if (ctType.selectedIndex == (int)UIParamTipCheck.CtType.OK_NO_CHECK ||
            ctType.selectedIndex == (int)UIParamTipCheck.CtType.CANCEL_NO_CHECK)
        {
            Singleton<AlertModel>.Instance.SetCheckValue(parm.checkboxkey, btnCheck.selected);
        }
    }

    /// <summary>
    /// Runs once a second. Trace with keepTime 3 and KeepType.Cancel: the ticks give 2, 1 and 0 and
    /// refresh the Cancel title, and at 0 the placeholder is stripped. The next tick gives -1,
    /// stops the timer and presses Cancel, which runs funcCancel and hides.
    /// </summary>
    private void OnTimersUpdate(object callbackParam)
    {
        this.parm.keepTime--;
        if (this.parm.keepTime < 0)
        {
            RemoveOnTimersUpdate();
            if (parm.keepType == UIParamTipCheck.KeepType.Cancel)
            {
                // onClick.Call goes through OnClickCanecel, so the callback and Hide happen as
                // they would for a user press.
                this.btnCancel.onClick.Call();
            }
            else if (parm.keepType == UIParamTipCheck.KeepType.OK)
            {
                this.btnOk.onClick.Call();
            }
            else if (parm.keepType == UIParamTipCheck.KeepType.Content2)
            {
                txtContent2.text = string.Format(parm.content2,
                    Singleton<TimeManager>.Instance.GetCountdownTime(parm.keepTime));
            }
            else
            {
                UpdateBtnTitle();
            }
        }
        else
        {
            if (parm.keepType == UIParamTipCheck.KeepType.Content2)
            {
                txtContent2.text = string.Format(parm.content2,
                    Singleton<TimeManager>.Instance.GetCountdownTime(parm.keepTime));
            }
            else
            {
                UpdateBtnTitle();
            }

        }
    }

    /// <summary>
    /// Builds the button titles from okStr and cancelStr, which may hold a {0} placeholder for the
    /// seconds left. Example: okStr "OK({0})" with KeepType.OK and keepTime 5 gives "OK(5)", and
    /// OKHold also disables the button. Once keepTime is 0 or below, every {n} placeholder is
    /// removed, giving "OK()", and the button is enabled.
    /// </summary>
    private void UpdateBtnTitle()
    {
        var okStr = parm.okStr;
        var cancelStr = parm.cancelStr;
        if (string.IsNullOrEmpty(okStr))
        {
            btnOk.title = btnOkBaseTitle;
        }
        else
        {
            if (parm.keepType == UIParamTipCheck.KeepType.OK ||
                parm.keepType == UIParamTipCheck.KeepType.OKHold)
            {
                if (parm.keepTime > 0)
                {
                    btnOk.title = string.Format(okStr, parm.keepTime);
                    btnOk.enabled = parm.keepType != UIParamTipCheck.KeepType.OKHold;
                }
                else
                {
                    var pattern = @"{\d+}";
                    var result = Regex.Replace(okStr, pattern, string.Empty);
                    btnOk.title = result;
                    btnOk.enabled = true;
                }
            }
            else
            {
                btnOk.title = okStr;
                btnOk.enabled = true;
            }
        }

        // Cancel follows the same rules, using Cancel and CancelHold.
        if (string.IsNullOrEmpty(cancelStr))
        {
            btnCancel.title = btnCancelBaseTitle;
        }
        else
        {
            if (parm.keepType == UIParamTipCheck.KeepType.Cancel ||
                parm.keepType == UIParamTipCheck.KeepType.CancelHold)
            {
                if (parm.keepTime > 0)
                {
                    btnCancel.title = string.Format(cancelStr, parm.keepTime);
                    btnCancel.enabled = parm.keepType != UIParamTipCheck.KeepType.CancelHold;
                }
                else
                {
                    var pattern = @"{\d+}";
                    var result = Regex.Replace(cancelStr, pattern, string.Empty);
                    btnCancel.title = result;
                    btnCancel.enabled = true;
                }
            }
            else
            {
                btnCancel.title = cancelStr;
                btnCancel.enabled = true;
            }
        }
    }

    public void AddClickShowTip()
    {
        txtContent.onClick.Add(OnClickCall);
    }

    /// <summary>
    /// Opens the item tip for isShowItemId when the main text is clicked.
    /// </summary>
    private void OnClickCall()
    {
        if (parm.isShowItemId != 0)
        {
            Singleton<ToolManager>.Instance.ShowItemTip(parm.isShowItemId);
        }
    }
    
    private void OnItemRenderer(int index, GObject item)
    {
        // Renders from itemList whenever it is non-empty, otherwise from itemList2. Each cell must
        // be a CommonItemCom.
        if (parm.itemList != null && parm.itemList.Count > 0)
        {
            OnItemRendererByItemInfo(index, item);
            return;
        }
        if (parm.itemList2 != null)
        {
            OnItemRendererByItemProperty(index, item);
        }
    }
    
    /// <summary>
    /// The index is in range because OnShow set numItems to itemList.Count; each cell also gets its
    /// own click-to-tip handler.
    /// </summary>
    private void OnItemRendererByItemInfo(int index, GObject item)
    {
        var itemInfo = parm.itemList[index];
        (item as CommonItemCom).SetData(itemInfo.itemId, itemInfo.itemCount);
        (item as CommonItemCom).AddClickShowTip();
    }
    
    private void OnItemRendererByItemProperty(int index, GObject item)
    {
        var itemData = parm.itemList2[index];
        (item as CommonItemCom).SetData(itemData);
        (item as CommonItemCom).AddClickShowTip();
    }
}

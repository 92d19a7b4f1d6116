/*
 * Collects a redeem code in a modal panel. The text field is cleared on each show, and an empty
 * entry only shows a tip. A non-empty entry is sent through GameModule with 0 as the second
 * argument, and then the panel hides.
 */
using FairyGUI;

// 激活码界面
public class SettingCodeView : UIPanelBase
{
    MidSettingCodeView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSettingCodeView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitMaskOnClickClose();

        _uiMid.btnCancel.onClick.Set(Hide);
        _uiMid.btnOk.onClick.Set(OnClickOk);
    }

    public override void OnShow(object obj = null)
    {
        _uiMid.txt.text = "";
    }

    // 确认点击
    private void OnClickOk()
    {
        if (string.IsNullOrEmpty(_uiMid.txt.text))
        {
            ToolManager.Instance.ShowTipLineByLanguageId("tips_1");
            return;
        }

        GameModule.Instance.SendActiveCode(_uiMid.txt.text, 0);
        Hide();
    }
}

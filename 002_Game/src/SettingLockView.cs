/*
 * Locks input behind a modal panel that closes by sliding. Each show resets the slider to 0. When
 * a touch ends on the view, the panel hides if the slider reached 95 or more; otherwise the slider
 * snaps back to 0.
 */
using FairyGUI;

// 操作锁定界面
public class SettingLockView : UIPanelBase
{
    private MidSettingLockView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSettingLockView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        view.onTouchEnd.Add(OnTouchEnd);
    }

    public override void OnShow(object obj = null)
    {
        _uiMid.slider.value = 0;
    }

    public override void OnHide()
    {
    }

    // 触摸结束 消失
    private void OnTouchEnd()
    {
        if (_uiMid.slider.value < 95)
        {
            _uiMid.slider.value = 0;
            return;
        }
        Hide();
    }
}

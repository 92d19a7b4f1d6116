/*
 * Camera view-point chooser. OnShow selects the ctType tab that matches the current camera follow
 * type and fills three panes with fixed titles, texts and images. OnHide writes the selected tab
 * back as the follow type. btnOk calls Hide, so confirming goes through OnHide and applies the
 * choice.
 */
using FairyGUI;
using UnityEngine;

public class ViewPointView : UIPanelBase
{
    private MidViewPointView _uiMid;
    private GTextField _txtDes1;
    private GTextField _txtDes2;
    private GTextField _txtDes3;
    private GLoader _imgLoader1;
    private GLoader _imgLoader2;
    private GLoader _imgLoader3;

    public override void OnInitUIMid()
    {
        _uiMid = new MidViewPointView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _uiMid.btnOk.onClick.Add(Hide);
        // The three panes share the same child names, so these lookups differ only in the pane
        // they start from.
        _txtDes1 = _uiMid.viewPort1.GetChild("txtDes").asTextField;
        _txtDes2 = _uiMid.viewPort2.GetChild("txtDes").asTextField;
        _txtDes3 = _uiMid.viewPort3.GetChild("txtDes").asTextField;
        _imgLoader1 = _uiMid.viewPort1.GetChild("imgLoader").asCom.GetChild("imgLoader").asLoader;
        _imgLoader2 = _uiMid.viewPort2.GetChild("imgLoader").asCom.GetChild("imgLoader").asLoader;
        _imgLoader3 = _uiMid.viewPort3.GetChild("imgLoader").asCom.GetChild("imgLoader").asLoader;
    }

    public override void OnHide()
    {
        // The tab index is one less than the enum value: tab 0 stores follow type 1, and tab 2
        // stores type 3.
        EnumCameraFollowType type = (EnumCameraFollowType)(_uiMid.ctType.selectedIndex + 1);
        GlobalModel.Instance.SetCameraFollowType(type);
    }

    public override void OnShow(object obj = null)
    {
        // Same offset in reverse: follow type 2 selects tab 1.
        _uiMid.ctType.selectedIndex = (int)GlobalModel.Instance.GetCameraFollowType() - 1;
        UpdateUI();
    }

    private void UpdateUI()
    {
        _uiMid.viewPort1.title = LanguageManager.Get("ViewPoint_1");
        _uiMid.viewPort2.title = LanguageManager.Get("ViewPoint_2");
        _uiMid.viewPort3.title = LanguageManager.Get("ViewPoint_3");
        _txtDes1.text = LanguageManager.Get("ViewPoint_4");
        _txtDes2.text = LanguageManager.Get("ViewPoint_5");
        _txtDes3.text = LanguageManager.Get("ViewPoint_6");
        _imgLoader1.url = "UI/AABigPic/2.5.png";
        _imgLoader2.url = "UI/AABigPic/3.png";
        _imgLoader3.url = "UI/AABigPic/3_auto.png";
    }
}

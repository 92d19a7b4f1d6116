/*
 * Shows another player's equipment and attributes from a PlayerDetailInfo passed to OnShow.
 * OnCreate builds the attribute subview on the first tab, OnShow hands that view the info before
 * calling Show and then fills the equipment component, and OnHide hides both.
 */
using FairyGUI;
using UnityEngine;
using Module.Info;

public class BagOtherPlayerInfoView : UIPanelBase
{
    private MidBagOtherPlayerInfoView _uiMid;
    private CommmonBgCom _comBg;
    private BagEquipInfo _bagEquipInfo;
    private BagOtherAttrSubView _bagAttrView;
    private PlayerDetailInfo _playerDetailInfo;

    public override void OnInitUIMid()
    {
        _uiMid = new MidBagOtherPlayerInfoView(view);
        _bagEquipInfo = _uiMid.objEquipInfo as BagEquipInfo;
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _comBg = _uiMid.comBg as CommmonBgCom;
        _comBg.Init(this);
        _bagAttrView = new BagOtherAttrSubView();
        _bagAttrView.Awake(0, _uiMid.list_tab.GetChild("tabAttr").asButton, _uiMid.pageAttr);
        _uiMid.list_tab.selectedIndex = 0;
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // A null obj keeps the previously stored info and leaves the attribute subview as it was.
        if (obj != null)
        {
            _playerDetailInfo = (PlayerDetailInfo)obj;
            _bagAttrView.SetPlayerDetailInfo(_playerDetailInfo);
            _uiMid.pageAttr.visible = true;
            _bagAttrView.Show();
        }

        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose(); //打开关闭界面声音
        // Offline players get a notice line, but their details are still shown.
        if (_playerDetailInfo.isOffLine)
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TipPlayerCheck"));

        //装备UI
        _bagEquipInfo.SetData(BagEquipInfo.EnumType.Other, _playerDetailInfo);
        _bagEquipInfo.OnShow();
    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose(); //打开关闭界面声音
        _bagEquipInfo.OnHide();
        _bagAttrView.Hide();
    }
}

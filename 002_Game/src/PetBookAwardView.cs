/*
 * Panel that builds its mid wrapper on init, then on create adds a mask layer and initialises the
 * shared background with an empty string.
 */
using System;
using FairyGUI;

public class PetBookAwardView : UIPanelBase
{
    private MidPetBookAwardView _uiMid;
    private CommmonBgCom3 _commmonBgCom;

    public override void OnInitUIMid()
    {
        _uiMid = new MidPetBookAwardView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commmonBgCom = _uiMid.imgBg as CommmonBgCom3;
        _commmonBgCom.Init(this, String.Empty);
    }
}

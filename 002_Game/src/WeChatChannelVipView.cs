/*
 * Shows a channel-specific QR code: the first matching channel flag picks a controller page and
 * image, and the default page also fills two captions and a second code. The message group is
 * shifted 150 units left on page 0 and restored on any other page.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;


public class WeChatChannelVipView : UIPanelBase
{
    private MidWeChatChannelVipView _uiMid;
    private float _groupMsgDefaultX;
    public override void OnInitUIMid()
    {
        _uiMid = new MidWeChatChannelVipView(view);
        // The unshifted x is captured once, so repeated shows never add up the offset.
        _groupMsgDefaultX = _uiMid.groupMsg.x;
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
    }

    public override void OnShow(object obj = null)
    {
        if (GlobalVar.isChannelYouma)
        {
            _uiMid.c1.selectedIndex = 1;
            _uiMid.loaderQR.url = "UI/WeChat/qrCode_youma.jpg";
        }       
        else if (GlobalVar.isChannelYouxin)
        {
            // The sub-channel flag is checked only inside its parent channel branch.
            if(GlobalVar.isChannelYouxinTianying)
            {
                _uiMid.c1.selectedIndex = 3;
                _uiMid.loaderQR.url = "UI/WeChat/qrCode_VIP_tianying.png";
            }
            else
            {
                _uiMid.c1.selectedIndex = 2;
                _uiMid.loaderQR.url = "UI/WeChat/qrCode_youxin.png";
            }
        }     
        else if (GlobalVar.isChannelStoreLeidian)
        {
            _uiMid.c1.selectedIndex = 4;
            _uiMid.loaderQR.url = "UI/WeChat/qrCode_VIP_leidian.png";
        }
        else
        {
            _uiMid.c1.selectedIndex = 0;
            _uiMid.txtQR.text = "云岚游戏盒子";
            _uiMid.loaderQR.url = "UI/WeChat/qrCode_VIP_prd.png";
            _uiMid.txtQR2.text = "专属客服企微";
            _uiMid.loaderQR2.url = "UI/WeChat/qw_39.png";
        }

        // Based on the page just set, so each branch above decides the position.
        if(_uiMid.c1.selectedIndex == 0)
        {
            _uiMid.groupMsg.x = _groupMsgDefaultX - 150;
        }
        else
        {
            _uiMid.groupMsg.x = _groupMsgDefaultX;
        }
    }
}

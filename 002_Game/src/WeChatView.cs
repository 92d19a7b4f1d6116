/*
 * Shows a channel-specific QR code with a list of reward items and a button that opens
 * SettingCodeView. Rewards come from the global table's row 0 and are rendered once in OnCreate.
 * OnShow only picks the controller page and QR image from the channel flags, checking them in
 * order and falling back to page 0.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class WeChatView : UIPanelBase
{
    private MidWeChatView _uiMid;
    private List<ItemInfo> weChatAward;

    public override void OnInitUIMid()
    {
        _uiMid = new MidWeChatView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnCDK.onClick.Add(OnClickCDK);
        var metaGlobal = DaoManager.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        weChatAward = metaGlobal.WeChatAward;
        _uiMid.awards.itemRenderer = OnAwardRenderer;
        // The count is set only here, so a reward list changed later is not shown until the panel
        // is recreated.
        _uiMid.awards.numItems = weChatAward.Count;
    }

    public override void OnShow(object obj = null)
    {
        if (GlobalVar.isChannelYouma)
        {
            _uiMid.cChannel.selectedIndex = 1;
            _uiMid.loaderQR.url = "UI/WeChat/qrCode_youma.jpg";
        }       
        else if (GlobalVar.isChannelYouxin)
        {
            if(GlobalVar.isChannelYouxinTianying)
            {
                _uiMid.cChannel.selectedIndex = 3;
                _uiMid.loaderQR.url = "UI/WeChat/qrCode_tianying.png";
            }
            else
            {
                _uiMid.cChannel.selectedIndex = 2;
                _uiMid.loaderQR.url = "UI/WeChat/qrCode_youxin.png";
            }
        }     
        else
        {
            _uiMid.cChannel.selectedIndex = 0;
            _uiMid.loaderQR.url = "UI/WeChat/qrCode_prd.png";
        }

    }

    private void OnAwardRenderer(int index, GObject item)
    {
        var commonItemItem = (item as GComponent).GetChild("item") as CommonItemCom;
        var itemData = weChatAward[index];
        // Each cell shows the item with its bind flag and opens the item tip on click.
        commonItemItem.SetData(itemData.itemId, itemData.itemCount, itemData.itemBind,true);
        commonItemItem.AddClickShowTip();
    }

    private void OnClickCDK(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SettingCodeView);
    }
}

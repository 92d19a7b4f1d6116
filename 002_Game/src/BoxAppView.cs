/*
 * Builds the box app panel: a masked window with a close button, a page controller and three
 * sub-pages (buff, gift, cloud phone), each bound to a tab button from list_tab. The Go button
 * opens a fixed portal link through the SDK manager.
 */
using LitJson;
using FairyGUI;
using NetCmd;

public class BoxAppView : UIPanelBase
{
    private MidBoxAppView _uiMid;
    private const string cloudUrl_prd = "https://portal.example/common/packageAppLink?advertisingId=369";
    public override void OnInitUIMid()
    {
        _uiMid = new MidBoxAppView(view);
    }

    /// <summary>
    /// 创建完成初始化界面的内容
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();

        InitBtnClose(_uiMid.btnClose);
        InitPageController(_uiMid.ctPage);

        _uiMid.btnGo.onClick.Add(OnClickGoUrl);
        // Keys 0, 1 and 2 are page indices, and each Awake below pairs one of them with its tab
        // button, its content component and the function id that gates it.
        dictPage.Add(0, new BoxBuffSubView());
        dictPage.Add(1, new BoxAwardSubView());
        dictPage.Add(2, new BoxCloudPhoneSubView());
        dictPage[0].Awake(0, _uiMid.list_tab.GetChild("buff").asButton, _uiMid.buff, EnumFunctionId.BoxAppBuff);
        dictPage[1].Awake(1, _uiMid.list_tab.GetChild("gift").asButton, _uiMid.gift, EnumFunctionId.BoxAppGift);
        dictPage[2].Awake(2, _uiMid.list_tab.GetChild("phone").asButton, _uiMid.phone, EnumFunctionId.BoxAppPhone);
    }

    private void OnClickGoUrl(EventContext context)
    {
         MonoSingleton<SDK.SDKManager>.Instance.OpenURL(cloudUrl_prd);
    }
}

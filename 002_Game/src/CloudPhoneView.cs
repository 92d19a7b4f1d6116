/*
 * Shows the standalone cloud phone window. It lists the codes for grades 68 and 128 with copy
 * buttons and has a Go button whose link depends on the channel flags. When it opens, it asks the
 * server for any missing code the hero's recharge total qualifies for, redraws the list, and plays
 * the window sound. The sound plays again when the window hides. Code updates arrive through
 * property 1435 and trigger the same reload and redraw.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 云手机界面
/// </summary>
public class CloudPhoneView : UIPanelBase
{
    private MidCloudPhoneView _uiMid;
    /// <summary>
    /// Keyed by grade amount (68 or 128), with the code string as the value. It is replaced on each
    /// show and each property update.
    /// </summary>
    private Dictionary<int, string> info;
    private const string cloudUrl_prd = "https://portal.example/common/packageAppLink";

    private const string cloudUrl_seltavia = "https://cloud.example/promotion?platid=760";

    private const string cloudUrl_zalsafen = "https://community.example/interface/package-app-link";

    /// <summary>
    /// Row number (index + 1) maps to the grade amount used as both the info key and the recharge
    /// threshold.
    /// </summary>
    private Dictionary<int, int> gradeVal = new Dictionary<int, int>()
    {
        {1,68},
        {2,128},
    };

    public override void OnInitUIMid()
    {
        _uiMid = new MidCloudPhoneView(view);
    }

    /// <summary>
    /// 创建完成初始化界面的内容
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        _uiMid.infos.itemRenderer = OnInfoRenderer;
        _uiMid.btnGo.onClick.Add(OnClickGoUrl);
    }

    /// <summary>
    /// The info must be loaded before SendCheck and UpdataUI, because both the missing-key test and
    /// the renderer read it.
    /// </summary>
    public override void OnShow(object obj = null)
    {
        info = Singleton<HeroModel>.Instance.GetCloudCDKInfo();
        if (!info.ContainsKey(gradeVal[1]))
        {
            SendCheck(1);
        }
        
        if (!info.ContainsKey(gradeVal[2]))
        {
            SendCheck(2);
        }
        UpdataUI();
        
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public void UpdataUI()
    {
        // cChannel page 1 is Seltavia, page 2 Zalsafen, and page 0 everything else; Seltavia is
        // checked first, so it wins if both flags are set.
        if (GlobalVar.isChannelSeltavia)
        {
            _uiMid.cChannel.selectedIndex = 1;
        }else if (GlobalVar.isChannelZalsafen)
        {
            _uiMid.cChannel.selectedIndex = 2;
        }
        else
        {
            _uiMid.cChannel.selectedIndex = 0;
        }
        // Always two rows, one for each gradeVal entry.
        _uiMid.infos.numItems = 2;
    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    
    public override void OnAddUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1435,OnCDKInfo);
    }
        

    public override void OnRemoveUIListener()
    {
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1435,OnCDKInfo);
    }
    
    /// <summary>
    /// The property payload is ignored; info is fetched again so the rows match the hero model.
    /// </summary>
    private void OnCDKInfo(PropertyData.Property property)
    {
        info = Singleton<HeroModel>.Instance.GetCloudCDKInfo();
        UpdataUI();
    }

    private void OnInfoRenderer(int index, GObject item)
    {
        int gradeIdx = index + 1;
        // index 0 maps to grade 68 and index 1 maps to grade 128, matching the two rows set in
        // UpdataUI.
        int grade = gradeVal[gradeIdx];
        GComponent comp = item as GComponent;
        GTextField title = comp.GetChild("title").asTextField;
        GTextField unit = comp.GetChild("unit").asTextField;
        GTextField key = comp.GetChild("key").asTextField;
        GButton copy = comp.GetChild("copy").asButton;
        Controller controller = comp.GetController("cNone");
        copy.onClick.Add(OnClickCopy);

        title.text = grade.ToString();
        unit.text = GlobalVar.MONEY_SYMBOL;
        // With a code, cNone page 0 shows the key and the copy button carries it. Without one,
        // page 1 hides the button and blanks its data.
        if (info.ContainsKey(grade))
        {
            controller.selectedIndex = 0;
            key.text = info[grade].ToString();
            copy.data = key.text;
            copy.visible = true;
        }
        else
        {
            controller.selectedIndex = 1;
            copy.data = "";
            copy.visible = false;
        }
    }
    
    private void OnClickCopy(EventContext context)
    {
        // Reads the key the renderer stored on the clicked button; an empty string or null copies
        // nothing and shows no tip.
        string cdkStr = (context.sender as GButton).data as string;
        if (!string.IsNullOrEmpty(cdkStr))
        {
            GUIUtility.systemCopyBuffer = cdkStr;
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Global_Copy"));
        }
    }

    /// <summary>
    /// The channel flags are checked in the order prd, Seltavia, Zalsafen, and the first flag that
    /// is set picks the link. If none is set, the click does nothing.
    /// </summary>
    private void OnClickGoUrl(EventContext context)
    {
        if (GlobalVar.isChannelPrd)
        {
            MonoSingleton<SDK.SDKManager>.Instance.OpenURL(cloudUrl_prd);
        }else if (GlobalVar.isChannelSeltavia)
        {
            MonoSingleton<SDK.SDKManager>.Instance.OpenURL(cloudUrl_seltavia);
        }else if (GlobalVar.isChannelZalsafen)
        {
            MonoSingleton<SDK.SDKManager>.Instance.OpenURL(cloudUrl_zalsafen);
        }
    }
        
    /// <summary>
    /// A request goes out only when the recharge total is at least the grade. For example, a total
    /// of 130 qualifies for both 68 and 128, and a total of 50 qualifies for neither.
    /// </summary>
    private void SendCheck(int gradeIdx)
    {
        int cnt = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB);
        int grade = gradeVal[gradeIdx];
        if (grade <= cnt)
        {
            Singleton<CharModule>.Instance.SendCloudMobileCode(grade);
        }
    }
}

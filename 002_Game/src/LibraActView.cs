/*
 * Hosts the scales activity panel, with a draw page and an accumulate page behind two tabs, plus a
 * money bar, two backgrounds and red-dot marks on the tabs. OnCreate relies on _uiMid from
 * OnInitUIMid. OnShow starts a ticker whose countdown follows the end time of the selected tab,
 * and OnRemoveUIListener stops it.
 */
using FairyGUI;

/// <summary>
/// 天秤
/// </summary>
public class LibraActView : UIPanelBase
{
    private MidLibraActView _uiMid;
    private Timer _timer;

    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="obj">参数</param>
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();             //初始化遮罩层
        InitBtnClose(_uiMid.btnClose);//初始化关闭按钮
        InitPageController(_uiMid.ctTab);//初始化页签
        InitMoneyBar(_uiMid.moneyBar, new MoneyTypeInfo[] { Constant.MoneyType.Diamond, Constant.MoneyType.LibraActCoin });//初始化货币栏

        InitBackImg(_uiMid.bg1, "UI/AABigPic/libraBg1.png");//初始化背景图1
        InitBackImg(_uiMid.bg2, "UI/AABigPic/libraBg2.png");//初始化背景图2
        
        // The pages are keyed by tab index, matching ctTab.
        dictPage.Add(0, new LibraActDrawSubView());
        dictPage.Add(1, new LibraActAddUpSubView());
        dictPage[0].Awake(0, _uiMid.tab1, _uiMid.comLibra);
        // The accumulate page also takes the LibraAdd function id.
        dictPage[1].Awake(1, _uiMid.tab2, _uiMid.comAddUp, EnumFunctionId.LibraAddUp);

        // Both tab bindings are removed in OnDestroy before base.OnDestroy runs.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.tab1, 120, 39, -5);//页签1红点绑定
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.tab2, 121, 39, -5);//页签2红点绑定
        _uiMid.btnTips.onClick.Set(OnClickTips);//帮助
 
    }
    /// <summary>
    /// 销毁
    /// </summary>
    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.tab1);//移除绑定
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.tab2);
        base.OnDestroy();
    }

    /// <summary>
    /// 点击帮助
    /// </summary>
    /// <param name="context"></param>
    private void OnClickTips(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("LibraActTips", null);
    }

    /// <summary>
    /// 初始化布局
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidLibraActView(view);
    }

    /// <summary>
    /// 打开界面响应
    /// </summary>
    public override void OnShow(object obj = null)
    {
        UpdateTime();
    }
    /// <summary>
    /// 更新时间
    /// </summary>
    void UpdateTime()
    {
        // Stopping first means a repeated OnShow never stacks tickers.
        StopTimer();
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1f, OnTimer);
    }

    /// <summary>
    /// 计时器
    /// </summary>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    private void OnTimer(float arg1, bool arg2)
    {

        // Tab 0 counts down to the activity end and any other tab counts down to the accumulate
        // end. The choice is made again on each tick, so a tab switch updates the text on the next
        // tick.
        int endTime = _uiMid.ctTab.selectedIndex == 0 ? Singleton<LibraActModel>.Instance.ActEndTime : Singleton<LibraActModel>.Instance.GetAddUpEndTime();
        if (endTime <= Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            _uiMid.labTime.text = LanguageManager.Get("DungeonDetail_10");
            return;
        }
        _uiMid.labTime.text = LanguageManager.GetFormat("LuckyBingo_2", Singleton<TimeManager>.Instance.GetCountdownTime(endTime, false, true));
    }
    /// <summary>
    /// 结束计时
    /// </summary>
    private void StopTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }
    /// <summary>
    /// 添加监听
    /// </summary>
    public override void OnAddUIListener()
    {
        base.OnAddUIListener();
    }
    /// <summary>
    /// 移除监听
    /// </summary>
    public override void OnRemoveUIListener()
    {
        StopTimer();
    }
}

/*
 * Tracks whether the WeChat points gift is available and whether its red point should show. Init
 * subscribes to the claim-status and total-recharge hero properties; a change to either refreshes
 * the function-open state, broadcasts it, and updates the red point. The red point shows while the
 * gift is open and CheckView has not been called since the last Clear.
 */
using NetCmd;

public class WeChatPointGiftModel : Singleton<WeChatPointGiftModel>
{
    /// <summary>
    /// Set by CheckView and reset by Clear; once set, it hides the red point.
    /// </summary>
    private bool _isShowView;

    public override void Dispose()
    {

    }

    public override void Init()
    {
        // Both listeners do the same thing: refresh function-open info, broadcast OnFunOpenChange
        // and update the red point.
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_WeChatScoreStatus, OnWeChatPointGiftStatusChanged);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_RechargeTotalRMB, OnRechargeTotalRMB);
        
        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.WeChatPointGift, CheckRedDot, EnumFunctionId.Fuli);
        
        UpdateRedPoint();
    }

    /// <summary>
    /// 1.获得RMB 刷新功能开启
    /// </summary>
    private void OnRechargeTotalRMB(PropertyData.Property property)
    {
        Singleton<FunOpenManager>.Instance.UpdateFunOpenInfo(EnumFunctionId.WeChatPointGift);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFunOpenChange, EnumFunctionId.WeChatPointGift);
        UpdateRedPoint();
    }

    /// <summary>
    /// 2.点券领取状态改变 刷新功能开启
    /// </summary>
    private void OnWeChatPointGiftStatusChanged(PropertyData.Property property)
    {
        Singleton<FunOpenManager>.Instance.UpdateFunOpenInfo(EnumFunctionId.WeChatPointGift);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnFunOpenChange, EnumFunctionId.WeChatPointGift);
        UpdateRedPoint();
    }
    #region 红点

    public bool IsOpen()
    {
        bool isOpen = false;
        // Open while the status is 0 and total recharge is at least WeChatPointAmount. Example:
        // with an amount of 30, a total of 30 opens it; a status of 1 closes it whatever the
        // total.
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WeChatScoreStatus) == 0 &&
            Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB) >=
            GlobalDao.GetGlobal().WeChatPointAmount)
        {
            isOpen = true;
        }

        return isOpen;
    }

    public bool CheckRedDot()
    {
        bool isShow = false;
        if (IsOpen() && !_isShowView)
        {
            isShow = true;
        }

        return isShow;
    }

    public void UpdateRedPoint()
    {
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.WeChatPointGift);
    }

    public void CheckView()
    {
        // Only the first call after Clear marks the view as seen and refreshes the red point.
        if (!_isShowView)
        {
            _isShowView = true;
            UpdateRedPoint();
        }

    }
    #endregion

    public void Clear()
    {
        //此功能专门赠送给新玩家看的，所以一场战斗结束即可消失
        _isShowView = false;
    }
}

/// <summary>
/// Implicit values run from 0 to 4. The hide states come after NeedDestroy, so numeric order is not
/// lifecycle order.
/// </summary>
public enum UIPanelState
{
    /// <summary>
    /// 资源加载中
    /// </summary>
    Loading,
    /// <summary>
    /// 资源加载完成
    /// </summary>
    Loaded,
    /// <summary>
    /// 需要销毁当前对象
    /// </summary>
    NeedDestroy,
    /// <summary>
    /// 资源加载中隐藏窗口
    /// </summary>
    LoadingHide,
    /// <summary>
    /// 资源加载完成隐藏窗口,不合并
    /// </summary>
    LoadedHide,
    Shown,
}

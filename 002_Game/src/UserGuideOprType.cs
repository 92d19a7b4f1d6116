public enum UserGuideOprType
{
    /// <summary>
    /// Values are explicit and contiguous from 0 to 16, so moving members or regions leaves the
    /// numbers unchanged.
    /// </summary>
    None = 0,
    /// <summary>
    /// 强点箭头
    /// </summary>
    ArrowForce = 1,
    /// <summary>
    /// 曲线箭头
    /// </summary>
    Arrow = 2,
    /// <summary>
    /// UI杂项引导者设备
    /// </summary>
    GuideChat = 3,
    /// <summary>
    /// 虚拟摇杆引导器
    /// </summary>
    GuideMove = 4,
    /// <summary>
    /// 等待解锁引导器
    /// </summary>
    WaitingUnLock = 5,
    /// <summary>
    /// 锁界面引导器
    /// </summary>
    WaitingLock = 6,

    #region 主场景的右上角的点击跳转
    /// <summary>
    /// 点击左上角菜单
    /// </summary>
    ClickTopMenu = 7,
    /// <summary>
    /// 右侧菜单
    /// </summary>
    ClickRightMenu = 8,
    /// <summary>
    /// 关闭所有窗口
    /// </summary>
    CloseAllWindow = 9,
    /// <summary>
    /// 显示评价
    /// </summary>
    ShowTaskPad = 10,
    /// <summary>
    /// 点击npc 打开交互菜单
    /// </summary>
    OnClickNpc = 11,
    #endregion
    #region 初始化
    /// <summary>
    /// 把气泡设置为关闭
    /// </summary>
    SetBlessClose = 12,
    /// <summary>
    /// 关闭界面
    /// </summary>
    ClosePanel = 13,
    /// <summary>
    /// 关闭引导、箭头等等
    /// </summary>
    ArrowClose = 14,
    #endregion

    #region 强制引导器
    /// <summary>
    /// 强制引导器
    /// </summary>
    ArrowForceById = 15,
    #endregion

    #region 事件
    /// <summary>
    /// This is the highest value, at 16; the next free number is 17.
    /// </summary>
    Event = 16,
    #endregion
}

using LGame;

/// <summary>
/// 生日奖励状态
/// </summary>
public enum AliceState
{
    /// <summary>
    /// 未完成
    /// </summary>
    UnFinish = 0,
    /// <summary>
    /// 可领取
    /// </summary>
    CanGet = 1,
    /// <summary>
    /// 已领取
    /// </summary>
    IsGet = 2,
}

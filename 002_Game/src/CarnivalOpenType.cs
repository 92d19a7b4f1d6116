using LGame;

public enum CarnivalOpenType
{
    /// <summary>
    /// None has no value given, so it is 0, just before Recharge = 1.
    /// </summary>
    None,
    /// <summary>
    /// 充值
    /// </summary>
    Recharge = 1,
    /// <summary>
    /// 消耗
    /// </summary>
    Consume = 2,
    /// <summary>
    /// 道具
    /// </summary>
    Item = 3
}

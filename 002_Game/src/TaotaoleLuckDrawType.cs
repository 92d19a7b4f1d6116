/// <summary>
/// 一次抽奖和多次抽奖枚举
/// </summary>
public enum TaotaoleLuckDrawType
{
    /// <summary>
    /// Each value equals its draw count, 1 or 10, rather than an index.
    /// </summary>
    One = 1,
    Ten = 10,
}

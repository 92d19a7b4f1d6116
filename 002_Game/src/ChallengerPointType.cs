using LGame;

/// <summary>
/// 挑战者复活点击类型
/// </summary>
public enum ChallengerPointType
{
    /// <summary>
    /// 安全区
    /// </summary>
    SafeRange   = 0,
    /// <summary>
    /// 随机出生点
    /// </summary>
    BirthRandom = 1,
    /// <summary>
    /// 原地复活
    /// </summary>
    Birth       = 2,
}

using LGame;

/// <summary>
/// 攻击模式
/// </summary>
public enum AttackMode
{
    /// <summary>
    /// 天下无敌
    /// </summary>
    Peace	= 0,
    /// <summary>
    /// 全体攻击
    /// </summary>
    All		= 1,
    /// <summary>
    /// 大开杀戒
    /// </summary>
    Hunt	= 2,
    /// <summary>
    /// 仁者无敌
    /// </summary>
    Guide	= 3,
    /// <summary>
    /// 任务模式
    /// </summary>
    Team    = 4,
    Monk = 5,
    Job = 6,
    Nation = 7,
    Kill = 8,
    Guild = 9,
}

using LGame;

/// <summary>
/// 挑战者武器排行榜显示类型（submodule=7时是挑战者专属排行榜）
/// </summary>
public enum ChallengerRankShowType
{
    /// <summary>
    /// 周榜
    /// </summary>
    Week     = 0,
    /// <summary>
    /// 击杀boss排行榜
    /// </summary>
    Team      = 1,
    /// <summary>
    /// 从boss处掉落的武器排行榜
    /// </summary>
    Player = 2,
}

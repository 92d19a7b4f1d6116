/// <summary>
/// 排行榜 id：RankingView 打开时请求 RANK_LEVEL 的榜，并把 RankingListDB 的 101 行当作当前榜
/// </summary>
public enum ENUM_RANK_ID
{
    RANK_LEVEL = 101,
}

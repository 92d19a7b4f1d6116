public enum DuplicateTiLiZhiRewardType
{
    TYPE_LIMIT_2 = 0,
}

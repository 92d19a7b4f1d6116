public enum ENUM_RANK_ID
{
    RANK_LEVEL = 0,
}

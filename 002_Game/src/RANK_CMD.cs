/// <summary>
/// Enum with one member, OPEN_FIRST, equal to zero.
/// </summary>
public enum RANK_CMD
{
    OPEN_FIRST = 0,
}

/// <summary>
/// Single member FUSHI at 0, equal to default(ENUM_RANK_SPECIALNAME).
/// </summary>
public enum ENUM_RANK_SPECIALNAME
{
    FUSHI = 0,
}

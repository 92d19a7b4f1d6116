/// <summary>
/// Role attribute codes, holding the single code SeasonHistoryScore.
/// </summary>
public enum RoleAttributeEnum
{
    /// <summary>
    /// At 0, this is also the value of an unset or default RoleAttributeEnum.
    /// </summary>
    SeasonHistoryScore = 0,
}

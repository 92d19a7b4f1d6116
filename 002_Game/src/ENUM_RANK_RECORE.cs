/// <summary>
/// One member at 0, so an unset value reads as RANK_JOB_WARRIOR.
/// </summary>
public enum ENUM_RANK_RECORE
{
    RANK_JOB_WARRIOR = 0,
}

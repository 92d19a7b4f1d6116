/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum ENUM_RANK_RECORE
{
    RANK_JOB_WARRIOR = 0,
}

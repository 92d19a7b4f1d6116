/// <summary>
/// One member, DUP_OPTTYPE_COLLECT at 0, equal to an unset value.
/// </summary>
public enum EDuplicateOptType
{
    DUP_OPTTYPE_COLLECT = 0,
}

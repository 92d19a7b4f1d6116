/// <summary>
/// One member at 0, so a default value already equals DupOpt_NewMapJump.
/// </summary>
public enum DuplicateOptType
{
    DupOpt_NewMapJump = 0,
}

/// <summary>
/// Auto-advance actions; None (0) is the default for unset fields.
/// </summary>
public enum AutoType
{
    None = 0,
    NextTalkText = 1,
    ClickCmd = 2,
}

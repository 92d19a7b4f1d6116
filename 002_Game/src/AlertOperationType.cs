/// <summary>
/// Alert result codes 0 to 3; CLOSE, being 0, is the default.
/// </summary>
public enum AlertOperationType
{
    CLOSE = 0,
    NO = 1,
    OK = 2,
    LINK = 3,
}

/// <summary>
/// Buff states numbered 0–5 in order; BUFF_NOFLY is 0, the default.
/// </summary>
public enum EnumBuffState
{
    BUFF_NOFLY = 0,
    BUFF_NORIDE = 1,
    BUFF_NOATTACK = 2,
    BUFF_NOCASTSKILL = 3,
    BUFF_HIDE = 4,
    BUFF_NOMOVE = 5,
}

/// <summary>
/// Menu states: Hide is 0, the default value, and Show is 1.
/// </summary>
public enum EMenuState
{
    Hide = 0,
    Show = 1,
}

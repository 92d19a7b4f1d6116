/// <summary>
/// Helmet display: Show is 0, so an unset value reads as Show.
/// </summary>
public enum HelmetShow
{
    Show = 0,
    Hide = 1,
}

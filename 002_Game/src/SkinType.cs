/// <summary>
/// Enumerates three skin codes from 1; default zero names no member.
/// </summary>
public enum SkinType
{
    Icon = 1,
    Frame = 2,
    Bubble = 3,
}

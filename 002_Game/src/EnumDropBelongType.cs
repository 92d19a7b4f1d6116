/// <summary>
/// Drop belong kinds numbered 0–2; Multi is 0, the default value.
/// </summary>
public enum EnumDropBelongType
{
    Multi = 0,
    LastHit = 1,
    Single = 2,
}

/// <summary>
/// Bag capacity states numbered 0–2, with Empty as the default value 0.
/// </summary>
public enum EnumBagCapacity
{
    Empty = 0,
    Overflow = 1,
    Overload = 2,
}

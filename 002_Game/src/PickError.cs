/// <summary>
/// Pick failure codes Far, LessBag and NeedBagSpace, numbered 0 to 2 in that order.
/// </summary>
public enum PickError
{
    Far = 0,
    LessBag = 1,
    NeedBagSpace = 2,
}

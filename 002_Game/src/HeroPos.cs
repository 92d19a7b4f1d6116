/// <summary>
/// Where the equipment a request names is, as the bagType argument: GoldEquipAwakenView sends 12 for
/// worn and 1 for the bag in the same argument, so JadePos (worn) is 12 and GoldPos (bag) is 1.
/// </summary>
public enum HeroPos
{
    GoldPos = 1,
    JadePos = 12,
}

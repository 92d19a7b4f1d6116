public static class EquipCore
{
    /// <summary>
    /// The Type of the refine rows in GoldEquipAttributeDatabaseDB, as ItemPropertyData's refine
    /// power reads them (awaken affixes are Type 1).
    /// </summary>
    public const int HeroSelf = 2;
}

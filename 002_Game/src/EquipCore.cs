public static class EquipCore
{
    public const int HeroSelf = 0;
}

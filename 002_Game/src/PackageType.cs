/// <summary>
/// The parcel numbers the item messages carry. ItemModule's handlers fix the bag (1) and the wing
/// parcel (17); no code, table or message fixes the others, so they take numbers that no handled
/// parcel uses (2 worn equipment, 3 storehouse, 7 wardrobe).
/// </summary>
public enum PackageType
{
    PACK_BAG = 1,
    PACK_INSCRIPTION = 8,
    PACK_WING_INFO = 17,
    PACK_MERIT_ARMOR = 9,
    PACK_EQUIPAPEX = 4,
    PACK_EQUIPIORNAMENT = 5,
    PACK_INHERTIE_GUARD = 6,
}

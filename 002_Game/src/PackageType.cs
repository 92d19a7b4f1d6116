/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum PackageType
{
    PACK_BAG = 0,
    PACK_INSCRIPTION = 1,
    PACK_WING_INFO = 2,
    PACK_MERIT_ARMOR = 3,
    PACK_EQUIPAPEX = 4,
    PACK_EQUIPIORNAMENT = 5,
    PACK_INHERTIE_GUARD = 6,
}

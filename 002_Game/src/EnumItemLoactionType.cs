/// <summary>
/// BadgeUp.BagType, echoed from the request: EquipSubDragonView sends 1 for an emblem in the bag and 2 for a worn
/// one (the one its level warning is for, as the reply's EQUIP branch unloads it).
/// </summary>
public enum EnumItemLoactionType
{
    BAG = 1,
    EQUIP = 2,
}

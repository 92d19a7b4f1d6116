/// <summary>
/// Equipment slot codes as tables and messages carry them. EquipModel shows slots 1-12 (the nine body
/// slots and the three accessories, in FragmentInlayModel's display order), the dragon claw stays out
/// of those twelve (13), and BagEquipInfo and CommonEquipCom read 14 as the ornament (WenShi) and 15 as
/// the guard. The gold and challenger equipment slots have no fixed codes in the code; they follow from
/// 16 in the order the code first uses them.
/// </summary>
public enum EnumEquipPos
{
    Helm = 1,
    Shoulder = 2,
    Shirt = 3,
    Chest = 4,
    Weapon = 5,
    Hand = 6,
    Belt = 7,
    Boots = 8,
    Pants = 9,
    Necklace = 10,
    Ring = 11,
    Ring2 = 12,
    DragonClaw = 13,
    WenShi = 14,
    Guard = 15,
    WEAPON = 16,
    SUIT = 17,
    MEDAL = 18,
    NECKLACE = 19,
    RING = 20,
    WRIST = 21,
    GLOVE = 22,
    BOOT = 23,
    SHOE_TRANS = 24,
    LEFT_WEAPON = 25,
    HELMET = 26,
    ARMOR = 27,
    RIGHT_WEAPON = 28,
    GLOVES = 29,
    CLOSH = 30,
}

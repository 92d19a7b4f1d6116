/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumEquipPos
{
    WEAPON = 0,
    SUIT = 1,
    MEDAL = 2,
    NECKLACE = 3,
    RING = 4,
    WRIST = 5,
    GLOVE = 6,
    BOOT = 7,
    SHOE_TRANS = 8,
    WenShi = 9,
    Guard = 10,
    Necklace = 11,
    Ring = 12,
    Ring2 = 13,
    DragonClaw = 14,
    Helm = 15,
    Shoulder = 16,
    Shirt = 17,
    Chest = 18,
    Weapon = 19,
    Hand = 20,
    Belt = 21,
    Boots = 22,
    Pants = 23,
    LEFT_WEAPON = 24,
    HELMET = 25,
    ARMOR = 26,
    RIGHT_WEAPON = 27,
    GLOVES = 28,
    CLOSH = 29,
}

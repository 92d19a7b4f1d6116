/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumItemKind
{
    DRUG = 0,
    EQUIP = 1,
    GOLD_EQUIP = 2,
    CHALLENGER_EQUIP = 3,
    PAY = 4,
    FUNCTION = 5,
    SKIN = 6,
    GIFTBAG = 7,
    CLOTHING = 8,
    RUNE = 9,
    FRAGMENT_INLAY = 10,
    DaLei_WingEquip = 11,
    DUP_TICKET = 12,
    PET = 13,
    DaLei_Wing = 14,
    PROP = 15,
    TITLE = 16,
}

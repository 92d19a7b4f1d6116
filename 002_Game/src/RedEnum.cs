/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key; BAG is the bag
/// button's key SkillModule registers (FunctionRedPointType.BagBtn).
/// </summary>
public static class RedEnum
{
    public const int EXCHANGE = 205;
    public const int BAG = (int)FunctionRedPointType.BagBtn;
    public const int DUNGEON = 207;
    public const int SHOP = 208;
    public const int ZHANDOULI = 209;
    public const int SHOP_SCORE = 210;
    public const int EquipFeedRed = 211;
    public const int EquipStrengthenRed = 212;
    public const int EquipAddBeiMeterial = 213;
    public const int EquipUpgrade = 214;
    public const int DragonEquip = 215;
}

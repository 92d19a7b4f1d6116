/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key; BAG is the bag
/// button's key SkillModule registers (FunctionRedPointType.BagBtn); the equipment keys are RedPointType's,
/// which EquipStrengthView's tabs bind (RedBindType); DragonEquip is the dragon claw key EquipStrengthModel registers.
/// </summary>
public static class RedEnum
{
    public const int EXCHANGE = 205;
    public const int BAG = (int)FunctionRedPointType.BagBtn;
    public const int DUNGEON = 207;
    public const int SHOP = 208;
    public const int ZHANDOULI = 209;
    public const int SHOP_SCORE = 210;
    public const int EquipFeedRed = (int)RedPointType.EquipFeed;
    public const int EquipStrengthenRed = (int)RedPointType.EquipStrength;
    public const int EquipAddBeiMeterial = (int)RedPointType.EquipAdd;
    public const int EquipUpgrade = (int)RedPointType.EquipUpgrade;
    public const int DragonEquip = RedTypes.DragonClaw;
}

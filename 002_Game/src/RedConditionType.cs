/// <summary>
/// Red-dot keys GoldEquipFeedView's tabs bind: the keys GoldEquipModel registers.
/// </summary>
public enum RedConditionType
{
    GoldEquipStrengthen = RedPointType.GoldEquipStrength,
    GoldEquipAwaken = RedPointType.GoldEquipAwaken,
    GoldEquipRefine = RedPointType.GoldEquipRefine,
    GoldEquipEvolve = RedPointType.GoldEquipEvolve,
}

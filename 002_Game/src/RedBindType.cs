/// <summary>
/// Red-dot keys EquipStrengthView's tabs bind: the keys EquipStrengthModule registers for each tab's
/// function (strength: EquipStrength, feed: EquipAdd, upgrade: EquipUpgrade).
/// </summary>
public enum RedBindType
{
    EquipAdd = RedPointType.EquipStrength,
    EquipResonance = RedPointType.EquipAdd,
    EquipWSAwake = RedPointType.EquipUpgrade,
}

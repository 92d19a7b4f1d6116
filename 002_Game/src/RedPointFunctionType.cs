/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key.
/// </summary>
public enum RedPointFunctionType
{
    ChallengerEquipmentIntensify = 238,
    ChallengerEquipmentAwaken = 239,
    ChallengerEquipRefine = 240,
    ChallengerEquipment_Upgrade = 241,
    ChallengerEquipmentSuit = 242,
}

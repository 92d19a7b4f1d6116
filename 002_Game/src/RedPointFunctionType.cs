/// <summary>
/// Red-dot keys ChallengerEquipFeedView's tabs and the suit button bind: the keys ChallengerEquipModel
/// registers (as GoldEquipListCom's suit button binds the gold awaken illusion key).
/// </summary>
public enum RedPointFunctionType
{
    ChallengerEquipmentIntensify = RedPointType.ChallengerEquipStrength,
    ChallengerEquipmentAwaken = RedPointType.ChallengerEquipAwaken,
    ChallengerEquipRefine = RedPointType.ChallengerEquipRefine,
    ChallengerEquipment_Upgrade = RedPointType.ChallengerEquipEvolve,
    ChallengerEquipmentSuit = RedPointType.ChallengerEquipAwakenIllusion,
}

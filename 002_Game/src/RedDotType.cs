/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key. Mail is the mail key
/// itself (RedPointType.Email), which EMailModule registers and MainView's mail button binds; the challenger
/// equipment keys are RedPointType's, which ChallengerEquipFeedView's tabs and BagEquipInfo bind (100–104); the hero's
/// level changes the evolve key (a grade's LvNeed), and NewSevenDayRecharge is the seven-day recharge key
/// RechargeActivityModel registers (its check asks SevenDayRechargeModel).
/// </summary>
public static class RedDotType
{
    public const int CHALLENGER_ENTRY = 185;
    public const int CHALLENGER_ENTRY_STRENGTH = (int)RedPointType.ChallengerEquipStrength;
    public const int CHALLENGER_ENTRY_AWAKEN = (int)RedPointType.ChallengerEquipAwaken;
    public const int CHALLENGER_ENTRY_ILLUSION = (int)RedPointType.ChallengerEquipAwakenIllusion;
    public const int CHALLENGER_ENTRY_REFINE = (int)RedPointType.ChallengerEquipRefine;
    public const int CHALLENGER_ENTRY_EVOLVE = (int)RedPointType.ChallengerEquipEvolve;
    public const int CHALLENGER_EQUIP_LEVEL = (int)RedPointType.ChallengerEquipEvolve;
    public const int Mail = (int)RedPointType.Email;
    public const int NewSevenDayRecharge = (int)ActivityRedType.SevenDayRecharge;
}

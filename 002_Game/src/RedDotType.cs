/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key. Mail is the mail key
/// itself (RedPointType.Email), which EMailModule registers and MainView's mail button binds.
/// </summary>
public static class RedDotType
{
    public const int CHALLENGER_ENTRY = 185;
    public const int CHALLENGER_ENTRY_STRENGTH = 186;
    public const int CHALLENGER_ENTRY_AWAKEN = 187;
    public const int CHALLENGER_ENTRY_ILLUSION = 188;
    public const int CHALLENGER_ENTRY_REFINE = 189;
    public const int CHALLENGER_ENTRY_EVOLVE = 190;
    public const int CHALLENGER_EQUIP_LEVEL = 191;
    public const int Mail = (int)RedPointType.Email;
    public const int NewSevenDayRecharge = 193;
}

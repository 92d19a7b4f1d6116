/// <summary>
/// The type part of ChallengerEquipAttrDbDao.ConvertId: refine rows are type 2 (awaken rows 1), as ItemPropertyData's
/// refine lookups pass it.
/// </summary>
public enum GenerateType
{
    Refine = 2,
}

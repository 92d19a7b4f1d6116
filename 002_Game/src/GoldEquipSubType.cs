/// <summary>
/// Sub types numbered 0–3 in declared order; Strengthen is 0, the default.
/// </summary>
public enum GoldEquipSubType
{
    Strengthen = 0,
    Refine = 1,
    Awaken = 2,
    Evolve = 3,
}

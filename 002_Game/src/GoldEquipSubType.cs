/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum GoldEquipSubType
{
    Strengthen = 0,
    Refine = 1,
    Awaken = 2,
    Evolve = 3,
}

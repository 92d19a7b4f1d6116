/// <summary>
/// Attribute groups numbered 0–3; Base is 0, the default value.
/// </summary>
public enum EAttrType
{
    Base = 0,
    Five = 1,
    Special = 2,
    Factions = 3,
}

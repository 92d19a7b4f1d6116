/// <summary>
/// Enumerates four codes 0 to 3, with None as the zero default.
/// </summary>
public enum SkillMakerType
{
    None = 0,
    round = 1,
    rectangle = 2,
    sector = 3,
}

/// <summary>
/// Enumerates six target selection codes 0 to 5; None is the default.
/// </summary>
public enum SkillSelectType
{
    None = 0,
    Owner = 1,
    Target = 2,
    Ground = 3,
    Master = 4,
    Follower = 5,
}

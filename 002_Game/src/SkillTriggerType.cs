/// <summary>
/// Two trigger codes, 1 and 2; a default zero matches neither member.
/// </summary>
public enum SkillTriggerType
{
    Active = 1,
    Passive = 2,
}

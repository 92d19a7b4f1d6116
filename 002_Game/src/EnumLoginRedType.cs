/// <summary>
/// Login red kinds numbered 0–3; BuyBuff is 0, the default value.
/// </summary>
public enum EnumLoginRedType
{
    BuyBuff = 0,
    CallACBoss = 1,
    LearnSkill = 2,
    EverySkillRed = 3,
}

/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumLoginRedType
{
    BuyBuff = 0,
    CallACBoss = 1,
    LearnSkill = 2,
    EverySkillRed = 3,
}

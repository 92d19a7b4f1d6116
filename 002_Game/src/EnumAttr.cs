/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumAttr
{
    MilitaryRankLv = 0,
    SkillExp = 1,
    CountSign = 2,
}

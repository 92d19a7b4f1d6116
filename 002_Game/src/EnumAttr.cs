public enum EnumAttr
{
    MilitaryRankLv = 0,
    SkillExp = 1,
    CountSign = 2,
}

public enum EnumAttr
{
    MilitaryRankLv = (int)PropCode.Attr_MilitaryRankLevel,
    SkillExp = (int)PropCode.Attr_PassiveSkillExp,
    CountSign = 2,
}

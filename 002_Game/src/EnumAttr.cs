/// <summary>
/// Attribute codes: two alias PropCode values, and CountSign is fixed at 2.
/// </summary>
public enum EnumAttr
{
    MilitaryRankLv = PropCode.Attr_MilitaryRankLevel,
    SkillExp = PropCode.Attr_PassiveSkillExp,
    CountSign = 2,
}

/// <summary>
/// ChatInfo.DupDirectType. SendChatMsg never sets it, so a plain chat line carries 0: None is 0. The
/// other two follow in the order the code first uses them.
/// </summary>
public enum EnumDupHornType
{
    DupHornType_None = 0,
    DupHornType_BelowAll = 1,
    DupHornType_TopBelowAll = 2,
}

/// <summary>
/// Property codes PropCode does not declare. The number continues the codes added after PropCode's
/// last member (400000 on), so it is a property code no other member uses.
/// </summary>
public enum EnumPropertyFont
{
    Attr_DrawCntLimit = 400069,
}

/// <summary>
/// Property codes the property listeners take as int. LEVEL is the level property, PropCode.Attr_Level.
/// </summary>
public static class EnumPropertyId
{
    public const int LEVEL = (int)PropCode.Attr_Level;
}

/// <summary>
/// Red-dot key of LibraActModel's free draw: the key LibraActView's first tab binds.
/// </summary>
public static class EnumLibraAct
{
    public const int Red = (int)RedPointType.LibraAct;
}

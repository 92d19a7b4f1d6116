/// <summary>
/// Single member Show at 0, equal to an unset EnumBuffShowType.
/// </summary>
public enum EnumBuffShowType
{
    Show = 0,
}

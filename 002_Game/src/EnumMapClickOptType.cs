/// <summary>
/// Map click options: Direct, not Defalult, holds 0, the default enum value.
/// </summary>
public enum EnumMapClickOptType
{
    Direct = 0,
    Defalult = 1,
    SharePos = 2,
}

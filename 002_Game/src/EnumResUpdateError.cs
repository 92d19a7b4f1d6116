/// <summary>
/// ERROR_4 holds the value 0, so it equals an unset EnumResUpdateError.
/// </summary>
public enum EnumResUpdateError
{
    ERROR_4 = 0,
}

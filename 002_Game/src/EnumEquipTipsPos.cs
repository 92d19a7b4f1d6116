/// <summary>
/// Tip sides: Left is 0, the default value, and Right is 1.
/// </summary>
public enum EnumEquipTipsPos
{
    Left = 0,
    Right = 1,
}

/// <summary>
/// Dungeon end choices numbered 0–2; Exit is 0, the default value.
/// </summary>
public enum EnumDungeonEndType
{
    Exit = 0,
    ExitOrNext = 1,
    ExitOrAgain = 2,
}

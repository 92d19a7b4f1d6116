/// <summary>
/// Dungeon states numbered 0–4; Init is 4, numbered after the two Over states.
/// </summary>
public enum EnumDungeonState
{
    None = 0,
    Battle = 1,
    OverWin = 2,
    OverLose = 3,
    Init = 4,
}

/// <summary>
/// Sub types numbered 0–5; EnumDungeonType.Epic takes EpicDungeon's value, 2.
/// </summary>
public enum EnumDungeonSubType
{
    None = 0,
    Easy = 1,
    EpicDungeon = 2,
    Normal = 3,
    Difficult = 4,
    Tower = 5,
}

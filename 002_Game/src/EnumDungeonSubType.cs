/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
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

/// <summary>
/// Dungeon sub types beyond EnumDungeonSubType that DungeonModel.GetDungeonType is compared with.
/// </summary>
public enum EmDuplicateType
{
    SeasonDuplicate = 6,
}

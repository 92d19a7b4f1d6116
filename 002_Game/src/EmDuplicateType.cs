/// <summary>
/// Dungeon sub types beyond EnumDungeonSubType that DungeonModel.GetDungeonType is compared with. No code,
/// table or message in the tree fixes the number; it follows EnumDungeonSubType's last (0 there is no dungeon).
/// </summary>
public enum EmDuplicateType
{
    SeasonDuplicate = 6,
}

/// <summary>
/// Bundles a dungeon detail type with its metadata as one parameter.
/// </summary>
public class ParamGDDetail
{
    public DungeonDetailType detailType;

    public IMeta meta;
}

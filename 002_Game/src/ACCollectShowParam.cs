/// <summary>
/// Value bundle of chapter, item id and collect type; copied on assignment.
/// </summary>
public struct ACCollectShowParam
{
    public int chapter;
    public int itemId;
    public ACTargetType collectType;
}

/// <summary>
/// DIAMOND takes the numeric value of Constant.ItemId.Diamond, so casts match that id.
/// </summary>
public enum AttributeEnum
{
    DIAMOND = Constant.ItemId.Diamond,
}


/// <summary>
/// 龙爪突破所需的一项材料：道具ID、数量、等级
/// </summary>
public class DragonClawBreakItem
{
    /// <summary>
    /// Plain auto-properties with no checks; a new instance starts with all three at 0.
    /// </summary>
    public int ItemID { get; set; }
    public int Count { get; set; }
    public int Level { get; set; }
}

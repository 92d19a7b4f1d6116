/// <summary>
/// Red-dot keys of the tower box DungeonModel registers: the box upgrade (TowerView's box level button)
/// and the box half full (TowerView's quick finish button).
/// </summary>
public static class OperationActivityRedPoint
{
    public const int TowerBoxUpLevel = (int)RedPointType.TowerCanLvUp;
    public const int TowerBoxFull = (int)RedPointType.TowerCanQuickFinish;
}

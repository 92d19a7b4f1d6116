/// <summary>
/// Shares the settlement OptType with NetCmd.DuplicationSettlementType (0-2), so it takes the next
/// value after those.
/// </summary>
public enum DungeonType
{
    DungeonUpdateInfo = 3,
}

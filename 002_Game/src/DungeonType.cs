/// <summary>
/// No code, table or message in the tree fixes these numbers. DungeonUpdateInfo is a case of the same
/// switch on DuplicationSettlement.OptType as NetCmd.DuplicationSettlementType (0..2), so it takes the
/// next free value.
/// </summary>
public enum DungeonType
{
    DungeonUpdateInfo = 3,
}

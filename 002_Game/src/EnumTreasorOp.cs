/// <summary>
/// Workshop operations as TreasureBoxModule.ReqTreasureWorkShopOpt numbers them (1开始 3加速 ...).
/// </summary>
public static class EnumTreasorOp
{
    public const int Speed = 3;
    public const int InsertItem = 1;
    public const int OpenBoxOk = 2;
}

/// <summary>
/// Workshop ops the box tab sends. LingQu is 7 (刷新状态 of ReqTreasureWorkShopOpt's list): the tab sends it unasked
/// when a loading box's countdown ends and for each finished slot it shows, and the module shows no tip for 7.
/// </summary>
public static class TreasurOp
{
    public const int LingQu = 7;
    public const int Cancel = 1;
    public const int OpenNow = 2;
    public const int Open = 3;
}

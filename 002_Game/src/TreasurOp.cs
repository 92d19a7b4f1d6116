public static class TreasurOp
{
    public const int LingQu = 0;
    public const int Cancel = 1;
    public const int OpenNow = 2;
    public const int Open = 3;
}

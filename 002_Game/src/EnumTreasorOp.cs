public static class EnumTreasorOp
{
    public const int Speed = 0;
    public const int InsertItem = 1;
    public const int OpenBoxOk = 2;
}

/// <summary>
/// A single int constant, GlobalConvey, equal to zero.
/// </summary>
public static class TransmitProto
{
    public const int GlobalConvey = 0;
}

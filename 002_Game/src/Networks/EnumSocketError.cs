/*
 * Socket result codes: NORMAL is 0, and the errors run from -1 to -4.
 */
namespace Networks
{
    public enum EnumSocketError
    {
        NORMAL = 0,
        ERROR_1 = -1,
        ERROR_2 = -2,
        ERROR_3 = -3,
        ERROR_4 = -4
    }
}

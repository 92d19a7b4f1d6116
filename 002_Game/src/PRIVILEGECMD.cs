/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum PRIVILEGECMD
{
    STATE_NOT_GOT_AWARD = 0,
    STATE_LIMIT = 1,
    STATE_HAS_BEEN_GOT = 2,
    NOT_HAVE_RED = 3,
    HAVE_RED = 4,
    HAVE_BEEN_BUY_OR_BUY_ACROSS = 5,
    CANT_BUY = 6,
    CAN_BUY = 7,
}

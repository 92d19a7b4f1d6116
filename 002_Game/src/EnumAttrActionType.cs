/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumAttrActionType
{
    None = 0,
    Collect = 1,
    OpendDoor = 2,
    CloseDoor = 3,
    FishThrow = 4,
    FishSuccess = 5,
    STATE_CHANGED_IDLE = 6,
}

/// <summary>
/// Action types numbered 0–6; None (0) is what an unset value reads as.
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

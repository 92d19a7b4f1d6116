/// <summary>
/// Single member DoorClosed at 0, so an unset state reads as DoorClosed.
/// </summary>
public enum EnumTerriWarDoorState
{
    DoorClosed = 0,
}

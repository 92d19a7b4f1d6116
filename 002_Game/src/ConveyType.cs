/// <summary>
/// Convey type enum with a single member, WorldMap, equal to 0.
/// </summary>
public enum ConveyType
{
    WorldMap = 0,
}
